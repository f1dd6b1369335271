/*
 * Builds a new Model, or refills an existing one, from a model descriptor. Valorize pushes the
 * model onto the context, fills it, marks it root-updated and pops it again. Filling runs in three
 * phases. First every root configuration, then every root group, is valorized on a ThreadPool work
 * item that has its own cloned context. Each phase waits for all its work items in descriptor
 * order before the next phase begins, so results are added in descriptor order whatever order they
 * finish in. Files are valorized last, one after another, and a name and version pair already on
 * the model is skipped.
 */
using System.Collections.Generic;

using ParametersManager.Descriptors;

using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Descriptors.File;
using ParametersManager.Descriptors.Model;

using ParametersManager.Valorizations;

using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;

using ParametersManager.Valorizations.Model;

using System.Threading; 

namespace ParametersManager.Valorizators
{
    /// <summary>
    /// Root valorizator: the base is built with a null root, and each Valorize call sets the root
    /// to this instance.
    /// </summary>
    internal sealed class ModelValorizator : Valorizator
    {
        #region Constructeur

        public ModelValorizator(IValorizationContext myValorizationContext) : base(myValorizationContext, null)
		{
		}

		#endregion

        public Model Valorize(IModelDescriptor modelDescriptor)
        {
            // Shortcut that always creates a new model, stamped with the PMId of the context's
            // ParametersManager.
            return Valorize(null, modelDescriptor, valorizationContext.ParametersManager.PMId);
        }

        public Model Valorize(Model existingModel, IModelDescriptor modelDescriptor, string pmId)
        {
            return Valorize(existingModel, modelDescriptor, pmId, false);
        }

        /// <summary>
        /// With an existing model, that model is refilled and keeps its ids. Otherwise a new model
        /// takes the descriptor's id, the given pmId, and its own id as its valorized model id. A
        /// null descriptor returns null and leaves isRootValorized false.
        /// </summary>
        public Model Valorize(Model existingModel, IModelDescriptor modelDescriptor, string pmId, bool deviceParametersModel)
        {
            // Set before any work starts, so the group work items and the file valorizator created
            // in Fill receive this instance as their root.
            rootValorizator = this;
            Model model = null;
            // Reset at the start so the flag reads true only after a fill has completed and the
            // model has been popped.
            isRootValorized = false;
            if (modelDescriptor != null)
            {
                if (existingModel != null)
                {
                    model = existingModel;
                }
                else
                {
                    model = new Model(modelDescriptor.Id, modelDescriptor);
                    model.PMId = pmId;
                    model.ChangeValorizedModelId(model.Id);
                }
                // Push and pop bracket Fill, so the model is the context's current model while
                // configurations, groups and files are valorized.
                Context.PushModel(model);

                Fill(model, modelDescriptor, deviceParametersModel);
                model.IsRootUpdated = true;
                
                Context.PopModel();
                isRootValorized = true;
            }

            return model;
        }

        /// <summary>
        /// WaitCallback target that runs on a pool thread; Start passes the work item itself as the
        /// state object, which is why the cast holds.
        /// </summary>
        private void ConfigValorizator(object param)
        {
            ConfigValorizatorThread threadValorizator = (ConfigValorizatorThread)param;
            threadValorizator.Valorize();
        }

        private void GroupValorizator(object param)
        {
            GroupValorizatorThread threadValorizator = (GroupValorizatorThread)param;
            threadValorizator.Valorize();
        }

        private void Fill(Model model, IModelDescriptor modelDescriptor, bool deviceParameterModel)
        {
            if (model != null)
            {
                // Runs before any configuration or group is valorized.
                model.UpdateDataTypes();
            }

            //Configuration management
            IList<IConfigurationDescriptor> configurationDescriptors = modelDescriptor.GetRootConfigurationDescriptors();

            int count = configurationDescriptors.Count;
            // ***** MULTI THREAD CONFIGURATION *****
            List<ConfigValorizatorThread> threadConfigValorizatorList = new List<ConfigValorizatorThread>();
            IConfigurationDescriptor configDescriptor;
            for (int i = 0; i < count; ++i)
            {
                configDescriptor = configurationDescriptors[i];
                // Looked up by descriptor id so that a refill reuses the configuration already
                // present; this is null for a configuration not yet on the model.
                Configuration existingConfiguration = (Configuration)Context.Model.GetConfiguration(configDescriptor.Id);
                
                ConfigValorizatorThread thread_valorizator = new ConfigValorizatorThread(ConfigValorizator, existingConfiguration, configDescriptor, Context, this, deviceParameterModel);
                threadConfigValorizatorList.Add(thread_valorizator);
                // Each work item is queued at once, so all root configurations can be valorized at
                // the same time.
                thread_valorizator.Start();
            }
            foreach (ConfigValorizatorThread threadValorizator in threadConfigValorizatorList)
            {
                // Joining in list order means configurations are added in descriptor order; the
                // group phase starts only after every configuration has been joined and added.
                threadValorizator.Join();
                model.AddConfiguration(threadValorizator.ValorizedSet);
            }

            //Group management

            IList<IGroupDescriptor> groupDescriptors = modelDescriptor.GetRootGroupDescriptors();
            int groupDescriptorCount = groupDescriptors.Count;


            // ***** MULTI THREAD GROUP *****
            List<GroupValorizatorThread> threadGroupValorizatorList = new List<GroupValorizatorThread>();
            IGroupDescriptor groupDescriptor;
            for (int i = 0; i < groupDescriptorCount; i++)
            {
                groupDescriptor = groupDescriptors[i];
                // An existing group of the same id is passed on for reuse; otherwise it is null
                // and a new group is built.
                Group existingGroup = (Group)model.GetGroup(groupDescriptor.Id);
                
                GroupValorizatorThread thread_valorizator = new GroupValorizatorThread(GroupValorizator, existingGroup, groupDescriptor, Context, rootValorizator);
                threadGroupValorizatorList.Add(thread_valorizator);
                thread_valorizator.Start();
            }
            foreach (GroupValorizatorThread threadValorizator in threadGroupValorizatorList)
            {
                threadValorizator.Join();
                // Same ordering rule as for configurations: each group is added in descriptor
                // order after its work item signals.
                model.AddGroup(threadValorizator.ValorizedSet);
            }

            //File management
			FillFiles(modelDescriptor.GetFileDescriptors(), model);
		}

        /// <summary>
        /// One FileValorizator serves every descriptor. Each file is fully valorized before the
        /// duplicate check, and the first file with a given name and version wins. For example,
        /// with descriptors (a, 1), (a, 1) and (a, 2), only the first (a, 1) and the (a, 2) file
        /// are added, and files already on the model are kept.
        /// </summary>
        private void FillFiles(IList<IFileDescriptor> descriptors, Model model)
        {
            FileValorizator fileValorizator = new FileValorizator(Context, rootValorizator);
            Valorizations.Files.File file = null;

            string fileName, fileVersion;

			foreach (IFileDescriptor fileDescriptor in descriptors)
			{
                file = fileValorizator.Valorize(fileDescriptor);
                
                fileName = file.GetName();
                fileVersion = file.GetVersion();

                if (!model.FileExists(fileName, fileVersion))
                {
                    model.AddFile(file);
                }
            }
        }

        // ***** MULTI THREAD CONFIGURATION *****
        internal abstract class ValorizatorThread<TSet, TSetDescriptor, TSetValorizator>
            where TSet : class
            where TSetDescriptor : class
            where TSetValorizator : class
        {
            #region Constructor

            /// <summary>
            /// The context and root arguments are not stored here; subclass constructors use them
            /// to build SetValorizator. ValorizedSet stays null until Valorize runs.
            /// </summary>
            protected ValorizatorThread(WaitCallback start, TSet existingConfiguration, TSetDescriptor configurationDescriptor, IValorizationContext context, Valorizator rootValorizator)
            {
                this.Thread = start;
                this.ExistingSet = existingConfiguration;
                this.SetDescriptor = configurationDescriptor;
                ValorizedSet = default(TSet);

                // Starts unsignaled, so Join blocks until Valorize signals. Because the event is
                // auto-reset, one signal releases only one Join.
                WorkFinished = new AutoResetEvent(false);
            }

            #endregion

            /// <summary>
            /// Holds the pool callback, not a System.Threading.Thread object.
            /// </summary>
            private WaitCallback Thread
            {
                get;
                set;
            }

            private AutoResetEvent WorkFinished
            {
                get;
                set;
            }

            protected TSet ExistingSet
            {
                get;
                private set;
            }

            protected TSetDescriptor SetDescriptor
            {
                get;
                private set;
            }

            protected TSetValorizator SetValorizator
            {
                get;
                set;
            }

            protected Valorizator RootValorizator
            {
                get;
                set;
            }

            public TSet ValorizedSet
            {
                get;
                set;
            }

            public void Start()
            {
                // Passing this as the state object is what lets the callbacks in ModelValorizator
                // cast the parameter back to the work item type.
                ThreadPool.QueueUserWorkItem(Thread, this);
            }

            public virtual void Valorize()
            {
                // Overrides assign ValorizedSet first and then call this, so the result is already
                // set when Join returns.
                WorkFinished.Set();
            }

            public void Join()
            {
                WorkFinished.WaitOne();
            }

        }

        internal class ConfigValorizatorThread : ValorizatorThread<Configuration, IConfigurationDescriptor, ConfigurationValorizator>
        {
            public ConfigValorizatorThread(WaitCallback start, Configuration existingConfiguration, IConfigurationDescriptor configurationDescriptor, IValorizationContext context, Valorizator rootValorizator, bool deviceParameterModel)
                :
                base(start, existingConfiguration, configurationDescriptor, context, rootValorizator)
            {
                // Each work item gets its own context from Clone rather than the shared one; the
                // flag tells the valorizator whether this is a device parameters model.
                SetValorizator = new ConfigurationValorizator(context.Clone(), rootValorizator, deviceParameterModel);
            }

            public override void Valorize()
            {
                // ExistingSet may be null, in which case the configuration valorizator receives
                // null for the existing configuration.
                ValorizedSet = SetValorizator.Valorize(ExistingSet, SetDescriptor);
                base.Valorize();
            }
        }

        internal class GroupValorizatorThread : ValorizatorThread<Group, IGroupDescriptor, GroupValorizator>
        {
            public GroupValorizatorThread(WaitCallback start, Group existingGroup, IGroupDescriptor groupDescriptor, IValorizationContext context, Valorizator rootValorizator)
                : base(start, existingGroup, groupDescriptor, context, rootValorizator)
            {
                // Like configurations, each group valorizator works on its own cloned context.
                SetValorizator = new GroupValorizator(context.Clone(), rootValorizator);
            }

            public override void Valorize()
            {
                ValorizedSet = SetValorizator.Valorize(ExistingSet, SetDescriptor);
                base.Valorize();
            }
        }
    }
}

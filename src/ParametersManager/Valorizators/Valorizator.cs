/*
 * Holds the shared state of a valorization pass and the base behavior of its valorizers.
 * Valorizator takes a context and a root valorizator, copies the context's managers and owner into
 * two link-tool providers, and hands one of them to the external link manager
 * BuildExternalLinkManager picks for a link type. ValorizationContext records where a traversal
 * stands with one stack per level; callers push on entering a descriptor, pop in reverse on
 * leaving, and the getters report the innermost entry. Clone lets a separate context continue from
 * the same position.
 */
namespace ParametersManager.Valorizators
{
    using System;
    using System.Collections.Generic;
    using ArchitectureLayer.Architecture;
    using ArchitectureLayer.Informations;
    using ArchitectureLayer.Services;
    using Architecture;
    using Descriptors.Configurations;
    using Descriptors.File;
    using Descriptors.Groups;
    using Descriptors.Attributes;
    using Descriptors.Parameters;
    using Descriptors.Properties;
    using Descriptors.RemoteAccess;
    using Valorizations.Model;
    using Valorizations.Parameters;
    using Valorizations.RemoteAccess;

    /// <summary>
    /// Base class that stores the context and root valorizator for derived valorizers and builds
    /// external link managers from the two tool providers it owns.
    /// </summary>
    internal class Valorizator : IValorizator
    {
        #region Class ExternalPublicLinkToolsProviderClass implementation

        /// <summary>
        /// Tool set handed to ExternalLinkManagerPublic; it carries only the informations manager,
        /// assigned by the Valorizator constructor.
        /// </summary>
        protected class ExternalPublicLinkToolsProviderClass :
            ExternalLinkManagerPublic.ILinkToolsProvider
        {
            #region private properties

            #region fields

            private IInformationsManager informationsManager;

            #endregion

            #endregion

            #region public properties

            #region Properties

            public IInformationsManager InformationsManager
            {
                get { return this.informationsManager; }
                set { this.informationsManager = value; }
            }

            #endregion

            #endregion

            #region Constructor

            public ExternalPublicLinkToolsProviderClass()
            {
            }

            #endregion
        }

        #endregion

        #region Class ExternalRemoteLinkToolsProviderClass implementation

        /// <summary>
        /// Tool set handed to ExternalLinkManagerRemote: the informations manager, the architecture
        /// element owning the links, and the source of domain-changed notifications, all assigned
        /// by the Valorizator constructor.
        /// </summary>
        protected class ExternalRemoteLinkToolsProviderClass :
            ExternalLinkManagerRemote.ILinkToolsProvider
        {
            #region private properties

            #region fields

            private IInformationsManager informationsManager;
            private IArchitectureElement linkOwner;
            private IExternalLinkDomainChangedManager externalLinkDomainChangedManager;

            #endregion

            #endregion

            #region public properties

            #region Properties

            public IExternalLinkDomainChangedManager ExternalLinkDomainChangedManager
            {
                get { return this.externalLinkDomainChangedManager; }
                set { this.externalLinkDomainChangedManager = value; }
            }

            public IArchitectureElement LinkOwner
            {
                get { return this.linkOwner; }
                set { this.linkOwner = value; }
            }

            public IInformationsManager InformationsManager
            {
                get { return this.informationsManager; }
                set { this.informationsManager = value; }
            }

            #endregion

            #region methods

            #region Events

            /// <summary>
            /// Add and remove forward to ExternalLinkDomainChangedManager without storing handlers
            /// here, so that manager must be set before the first subscription; with a null manager
            /// the accessor throws NullReferenceException.
            /// </summary>
            public event ExternalLinkManagerRemote.DomainChangedHandler DomainChangedEvent
            {
                add { this.externalLinkDomainChangedManager.DomainChangedEvent += value; }
                remove { this.externalLinkDomainChangedManager.DomainChangedEvent -= value; }
            }

            #endregion

            #endregion

            #endregion

            #region Constructor

            public ExternalRemoteLinkToolsProviderClass()
            {
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// The constructor reads this context immediately to configure the providers, so it must
        /// not be null.
        /// </summary>
        protected readonly IValorizationContext valorizationContext;
        protected const string _DebugErrorMsgUnexpectedNullParameter =
            "{0}-{1} : the parameter \"{2}\" can not be null.";
        protected const string _DebugErrorMsgUnexpectedExternalLinkType =
            "{0}-{1} : can not manage the external link type \"{2}\".";
        protected const string _FunctionNameValorizator = "Valorizator";
        protected const string _FunctionNameBuildExternalLinkManager = "BuildExternalLinkManager";
        protected const string _ParameterNameMyValorizationContext = "myValorizationContext";
        protected const string _ParameterNameLinkData = "linkData";

        /// <summary>
        /// PropertyValorizator passes this to the descriptor of each property it fills.
        /// </summary>
        protected Valorizator rootValorizator;

        protected bool isRootValorized;

        /// <summary>
        /// Created per instance in field initializers, which run before the constructor body, so
        /// the constructor can assign their properties straight away.
        /// </summary>
        private readonly ExternalPublicLinkToolsProviderClass externalPublicLinkToolsProvider =
            new ExternalPublicLinkToolsProviderClass();

        private readonly ExternalRemoteLinkToolsProviderClass externalRemoteLinkToolsProvider =
            new ExternalRemoteLinkToolsProviderClass();

        /// <summary>
        /// Managers and owner are copied from the context into the providers once; replacing them
        /// on the context afterwards does not reach providers already configured here.
        /// </summary>
        protected Valorizator(IValorizationContext myValorizationContext, Valorizator myRootValorizator)
        {
            this.valorizationContext = myValorizationContext;
            this.rootValorizator = myRootValorizator;

            this.ExternalPublicLinkToolsProvider.InformationsManager =
                this.valorizationContext.InformationsManager;

            this.ExternalRemoteLinkToolsProvider.InformationsManager =
                this.valorizationContext.InformationsManager;

            this.ExternalRemoteLinkToolsProvider.LinkOwner = this.valorizationContext.ArchitectureOwner;

            this.ExternalRemoteLinkToolsProvider.ExternalLinkDomainChangedManager =
                this.valorizationContext.ExternalLinkDomainChangedManager;
        }

        #region public properties

        public IValorizationContext Context { get { return this.valorizationContext; } }

        public bool IsRootValorized { get { return this.isRootValorized; } }

        public IServicesManager ServicesManager { get { return this.Context.ServicesManager; } }

        #endregion

        #region private properties

        /// <summary>
        /// Chooses the manager from linkData.Type and casts linkData to the matching subclass, so a
        /// Public or Remote type on an object of another class throws InvalidCastException.
        /// LinkType.None, and any value no case covers, returns null; a null linkData throws when
        /// Type is read.
        /// </summary>
        protected IExternalLinkManager BuildExternalLinkManager(
            ExternalLinkData linkData)
        {
            IExternalLinkManager externalLinkManager = null;

            switch (linkData.Type)
            {
                // Every public manager built by this valorizator shares the one provider instance,
                // and likewise for remote managers below.
                case ExternalLinkData.LinkType.Public:
                    {
                        externalLinkManager =
                            new ExternalLinkManagerPublic(
                                this.ExternalPublicLinkToolsProvider,
                                (ExternalLinkDataPublic)linkData);
                        break;
                    }

                case ExternalLinkData.LinkType.Remote:
                    {
                        externalLinkManager =
                            new ExternalLinkManagerRemote(
                                this.ExternalRemoteLinkToolsProvider,
                                (ExternalLinkDataRemote)linkData);
                        break;
                    }

                case ExternalLinkData.LinkType.None:
                    {
                        break;
                    }
            }

            return externalLinkManager;
        }
        protected ExternalPublicLinkToolsProviderClass ExternalPublicLinkToolsProvider
        {
            get { return this.externalPublicLinkToolsProvider; }
        }

        protected ExternalRemoteLinkToolsProviderClass ExternalRemoteLinkToolsProvider
        {
            get { return this.externalRemoteLinkToolsProvider; }
        }

        #endregion

        #region Subclasses

        #region Class ValorizationContext implementation

        /// <summary>
        /// Defines the valorization context
        /// </summary>
        public class ValorizationContext : IValorizationContext
        {
            #region fields

            /// <summary>
            /// One stack per traversal level; each getter below peeks its stack and so throws
            /// InvalidOperationException when nothing has been pushed at that level.
            /// </summary>
            private readonly Stack<IAttributeDescriptor> attributesStack = new Stack<IAttributeDescriptor>();

            private readonly Stack<IConfigurationDescriptor> configurationsStack =
                new Stack<IConfigurationDescriptor>();

            private readonly Stack<IGroupDescriptor> groupsStack = new Stack<IGroupDescriptor>();
            /// <summary>
            /// Holds configurations and groups interleaved in push order, so Set is whichever of
            /// the two was entered last.
            /// </summary>
            private readonly Stack<IAttributeSetDescriptor> setsStack = new Stack<IAttributeSetDescriptor>();
            private readonly Stack<Model> modelsStack = new Stack<Model>();
            /// <summary>
            /// Counts PushModel calls that were not stacked, so PopModel can undo them without
            /// popping the stacked model.
            /// </summary>
            private int skippedModelPushes;
            private readonly Stack<IParameterDescriptor> parametersStack = new Stack<IParameterDescriptor>();
            private readonly Stack<IAttributeDescriptor> propertiesStack = new Stack<IAttributeDescriptor>();

            #endregion

            #region Constructor

            /// <summary>
            /// Only the file converter and parameter types managers are fixed here; the other
            /// managers and the owner are assigned through setters, and every stack starts empty.
            /// </summary>
            public ValorizationContext(FileConverterManager fileEncoder, ParameterTypesManager parameterTypesManager)
            {
                this.fileEncoderManager = fileEncoder;
                this.parameterTypesManager = parameterTypesManager;
            }
            #endregion

            #region properties

            #region Properties

            public IParametersManagerPort ParametersManager
            {
                get { return this.parametersManager; }
                set { this.parametersManager = value; }
            }

            public IInformationsManager InformationsManager
            {
                get { return this.informationsManager; }
                set { this.informationsManager = value; }
            }

            public IServicesManager ServicesManager
            {
                get { return this.servicesManager; }
                set { this.servicesManager = value; }
            }

            public IArchitectureElement ArchitectureOwner
            {
                get { return this.architectureOwner; }
                set { this.architectureOwner = value; }
            }

            public IExternalLinkDomainChangedManager ExternalLinkDomainChangedManager
            {
                get { return this.externalLinkDomainChangedManager; }
                set { this.externalLinkDomainChangedManager = value; }
            }

            #endregion

            #region Model

            /// <summary>
            /// Peek throws InvalidOperationException when no model has been pushed.
            /// </summary>
            public Model Model { get { return (this.modelsStack == null) ? null : this.modelsStack.Peek(); } }

            /// <summary>
            /// A push is stored unless exactly one model is on the stack, in which case it is only
            /// counted. Trace: PushModel(A) stores A; PushModel(B) and PushModel(C) find Count 1
            /// and raise skippedModelPushes to 2, so Model stays A; two PopModel calls bring the
            /// counter back to 0 and a third pops A.
            /// </summary>
            public void PushModel(Model model)
            {
                if (this.modelsStack.Count != 1) // Don't stack first model as it is the same that the one set by valorizator's owner
                {
                    this.modelsStack.Push(model);
                }
                else
                {
                    this.skippedModelPushes++;
                }
            }

            /// <summary>
            /// Counted pushes are consumed before the stack is touched, so pops must mirror pushes
            /// one for one; a pop with no count and an empty stack throws
            /// InvalidOperationException.
            /// </summary>
            public void PopModel()
            {
                if (this.skippedModelPushes > 0)
                {
                    this.skippedModelPushes--;
                }
                else
                {
                    this.modelsStack.Pop();
                }
            }

            #endregion

            #region Configuration

            public IConfigurationDescriptor Configuration { get { return this.configurationsStack.Peek(); } }

            /// <summary>
            /// The configuration also goes onto the set stack, so configurations and groups must be
            /// popped in reverse order of their pushes, or the set stack loses the wrong entry.
            /// </summary>
            public void PushConfiguration(IConfigurationDescriptor configuration)
            {
                this.configurationsStack.Push(configuration);
                this.setsStack.Push(configuration);
            }

            public void PopConfiguration()
            {
                this.configurationsStack.Pop();
                this.setsStack.Pop();
            }

            #endregion

            #region Group

            /// <summary>
            /// Group push and pop keep the set stack in step the same way: PushConfiguration(C)
            /// then PushGroup(G) gives Set G, and PopGroup restores Set C.
            /// </summary>
            public IGroupDescriptor Group { get { return this.groupsStack.Peek(); } }

            public void PushGroup(IGroupDescriptor group)
            {
                this.groupsStack.Push(group);
                this.setsStack.Push(group);
            }

            public void PopGroup()
            {
                this.groupsStack.Pop();
                this.setsStack.Pop();
            }

            #endregion

            #region Set

            /// <summary>
            /// Has no push method of its own; it reflects only configuration and group pushes.
            /// </summary>
            public IAttributeSetDescriptor Set { get { return this.setsStack.Peek(); } }

            #endregion

            #region Parameter

            public IParameterDescriptor Parameter { get { return this.parametersStack.Peek(); } }

            public void PushParameter(IParameterDescriptor parameter)
            {
                this.parametersStack.Push(parameter);
            }

            public void PopParameter()
            {
                this.parametersStack.Pop();
            }

            #endregion

            #region Attribute

            /// <summary>
            /// The parameter, attribute and property stacks are independent of each other and of
            /// the set stack; nothing ties their depths together.
            /// </summary>
            public IAttributeDescriptor Attribute { get { return this.attributesStack.Peek(); } }

            public void PushAttribute(IAttributeDescriptor attribute)
            {
                this.attributesStack.Push(attribute);
            }

            public void PopAttribute()
            {
                this.attributesStack.Pop();
            }

            #endregion

            #region Property

            /// <summary>
            /// PropertyValorizator pushes the descriptor around each fill, so while a fill runs
            /// this is the property being filled.
            /// </summary>
            public IAttributeDescriptor Property { get { return this.propertiesStack.Peek(); } }

            #region Events

            /// <summary>
            /// Forwards to the assigned ExternalLinkDomainChangedManager as the remote tool
            /// provider does, so that manager must also be set before subscribing here.
            /// </summary>
            public event ExternalLinkManagerRemote.DomainChangedHandler externalLinkDomainChangedEvent
            {
                add { this.externalLinkDomainChangedManager.DomainChangedEvent += value; }
                remove { this.externalLinkDomainChangedManager.DomainChangedEvent -= value; }
            }

            #endregion

            public void PushProperty(IAttributeDescriptor property)
            {
                this.propertiesStack.Push(property);
            }

            public void PopProperty()
            {
                this.propertiesStack.Pop();
            }

            #endregion

            /// <summary>
            /// Produces a context at the same traversal position; the clone's stacks are new Stack
            /// objects, so pushing or popping on one context leaves the other's depths unchanged.
            /// </summary>
            public IValorizationContext Clone()
            {
                int i = 0;
                ValorizationContext clone = new ValorizationContext
                    (
                    this.fileEncoderManager,
                    this.parameterTypesManager);

                // ToArray lists a stack from top to bottom, so pushing from the last element back
                // rebuilds the same order: X at the bottom and Y on top gives [Y, X], X is pushed
                // first, and Y ends on top again.
                IAttributeDescriptor[] attributeStackContent = this.attributesStack.ToArray();
                for (i = attributeStackContent.Length - 1; i >= 0; i--)
                {
                    clone.attributesStack.Push(attributeStackContent[i]);
                }

                IConfigurationDescriptor[] configurationStackContent = this.configurationsStack.ToArray();
                for (i = configurationStackContent.Length - 1; i >= 0; i--)
                {
                    clone.configurationsStack.Push(configurationStackContent[i]);
                }

                IGroupDescriptor[] groupStackContent = this.groupsStack.ToArray();
                for (i = groupStackContent.Length - 1; i >= 0; i--)
                {
                    clone.groupsStack.Push(groupStackContent[i]);
                }

                IAttributeSetDescriptor[] setStackContent = this.setsStack.ToArray();
                for (i = setStackContent.Length - 1; i >= 0; i--)
                {
                    clone.setsStack.Push(setStackContent[i]);
                }

                Model[] modelStackContent = this.modelsStack.ToArray();
                for (i = modelStackContent.Length - 1; i >= 0; i--)
                {
                    clone.modelsStack.Push(modelStackContent[i]);
                }

                IParameterDescriptor[] parameterStackContent = this.parametersStack.ToArray();
                for (i = parameterStackContent.Length - 1; i >= 0; i--)
                {
                    clone.parametersStack.Push(parameterStackContent[i]);
                }

                IAttributeDescriptor[] propertyStackContent = this.propertiesStack.ToArray();
                for (i = propertyStackContent.Length - 1; i >= 0; i--)
                {
                    clone.propertiesStack.Push(propertyStackContent[i]);
                }

                clone.parametersManager = this.parametersManager;
                clone.informationsManager = this.informationsManager;
                clone.servicesManager = this.servicesManager;

                clone.architectureOwner = this.architectureOwner;
                clone.externalLinkDomainChangedManager = this.externalLinkDomainChangedManager;
                // The flags go through their setters and the managers straight into fields; both
                // paths only store the value.
                clone.ValorizeWithAllProperties = this.valorizeWithAllProperties;
                clone.WithoutEncoder = this.withoutEncoder;
                // Copying the counter keeps the clone's PopModel calls matched to model pushes
                // made before cloning.
                clone.skippedModelPushes = this.skippedModelPushes;

                return clone;
            }
            #endregion

            #region privates properties

            #region fields

            private IParametersManagerPort parametersManager;
            private IInformationsManager informationsManager;
            private IServicesManager servicesManager;
            private IArchitectureElement architectureOwner;
            private IExternalLinkDomainChangedManager externalLinkDomainChangedManager;
            /// <summary>
            /// Fixed for the lifetime of the context and handed to every clone through its
            /// constructor.
            /// </summary>
            private readonly FileConverterManager fileEncoderManager;
            private readonly ParameterTypesManager parameterTypesManager;

            #endregion

            #endregion

            #region public properties

            #region Properties

            public FileConverterManager FileConverterManager { get { return this.fileEncoderManager; } }

            public ParameterTypesManager ParameterTypesManager { get { return this.parameterTypesManager; } }

            #endregion

            #endregion

            #region Private attributes

            /// <summary>
            /// Both flags are plain switches stored for readers of the context; Clone carries them
            /// over.
            /// </summary>
            private bool withoutEncoder;
            private bool valorizeWithAllProperties;

            #endregion

            #region Public  property

            #region Properties

            public bool WithoutEncoder
            {
                get { return this.withoutEncoder; }
                set { this.withoutEncoder = value; }
            }

            public bool ValorizeWithAllProperties
            {
                get { return this.valorizeWithAllProperties; }
                set { this.valorizeWithAllProperties = value; }
            }

            #endregion

            #endregion
        }

        #endregion

        #endregion

        #region Interfaces

        /// <summary>
        /// Valorizers read the context through this; managers and owner are read-only here while
        /// the two flags stay writable, and each Push must be paired with its Pop in reverse order.
        /// </summary>
        public interface IValorizationContext
        {
            IParametersManagerPort ParametersManager { get; }
            IInformationsManager InformationsManager { get; }
            IServicesManager ServicesManager { get; }
            IArchitectureElement ArchitectureOwner { get; }

            Model Model { get; }
            IConfigurationDescriptor Configuration { get; }
            IGroupDescriptor Group { get; }
            IParameterDescriptor Parameter { get; }
            IAttributeDescriptor Attribute { get; }
            IAttributeDescriptor Property { get; }

            IExternalLinkDomainChangedManager ExternalLinkDomainChangedManager { get; }

            IAttributeSetDescriptor Set { get; }

            void PushModel(Model model);

            void PopModel();

            void PushConfiguration(IConfigurationDescriptor configuration);
            void PopConfiguration();

            void PushGroup(IGroupDescriptor group);
            void PopGroup();

            void PushParameter(IParameterDescriptor parameter);
            void PopParameter();

            void PushAttribute(IAttributeDescriptor attribute);
            void PopAttribute();

            void PushProperty(IAttributeDescriptor property);
            void PopProperty();

            /// <summary>
            /// Expected to return a context at the same position whose stacks are independent of
            /// the original, as ValorizationContext.Clone does.
            /// </summary>
            IValorizationContext Clone();

            FileConverterManager FileConverterManager { get; }
            ParameterTypesManager ParameterTypesManager { get; }

            bool WithoutEncoder { get; set; }
            bool ValorizeWithAllProperties { get; set; }
        }

        /// <summary>
        /// Single event to which both ExternalRemoteLinkToolsProviderClass and ValorizationContext
        /// forward their subscriptions.
        /// </summary>
        public interface IExternalLinkDomainChangedManager
        {
            event ExternalLinkManagerRemote.DomainChangedHandler DomainChangedEvent;
        }

        #endregion
    }
}

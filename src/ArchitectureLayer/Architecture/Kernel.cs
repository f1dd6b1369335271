/*
 * Acts as the kernel's entry point and ties together a states manager, a message executor, a
 * product database accessor and the modules, services and informations managers. The constructor
 * creates the first three and subscribes to the start and stop events; the other managers exist
 * only after DoInitialize has run through Initialize or InitializeFromData. DoInitialize reads
 * kernel.config and kernel.context from the bin folder, may add a debug module, and then either
 * loads stored data or initializes the loaded elements. Most entry points ask statesManager
 * whether the function may run, and several raise a request condition for the duration of the
 * work. The release path stops the executor, releases the managers and then calls Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.States;
using ArchitectureLayer.Languages;
using ArchitectureLayer.Informations;
using ArchitectureLayer.Services;

using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;

using ProductDatabaseAccess;

using CommonTools;
using CommonTools.IO;
using ArchitectureLayer.Messages;

namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Kernel companion class.
    /// Entry class for the kernel library
    /// </summary>
    public sealed class Kernel : IKernel, IArchiLayer, IDisposable
    {
        /// <inheritdoc/>
        public string DomainId { get { return modulesManager.Id; } }
        
        /// <inheritdoc/>
        public string SystemTag { get { return systemTag; } }

        /// <summary>
        /// Null until DoInitialize finds a non-empty moduleIdUpdateRequired attribute on the
        /// StaticTopology node of kernel.config; after that it holds the parsed value.
        /// </summary>
        public bool? ModuleIdUpdateRequired { get { return moduleIdUpdateRequired; } }

        /// <inheritdoc/>
        public DtmMode DtmMode { get; set; }
        /// <inheritdoc/>
        public bool IsControlInterface { get; set; }
        /// <inheritdoc/>
        public bool IsControlInterfacePlus { get; set; }
        /// <inheritdoc/>
        public bool IsCetFrame { get; set; }

        /// <inheritdoc/>
        public bool ValidateModification(KernelInterfaces.Techno.TypeOfDatasetChange typeOfDatasetChange)
        {
            // The default is true, so a change is accepted when there is no change, when
            // ParametersManagerServices is not registered, or when the service does not return a
            // boolean as its first item.
            bool ret = true;

            if (typeOfDatasetChange != TypeOfDatasetChange.NoChange &&
                servicesManager.SynchronousServiceRegistered("ParametersManagerServices"))
            {
                // The service receives the request kind followed by the change type, and its first
                // returned item, if it is a boolean, is taken as the verdict.
                object[] parameters = new object[2] { ParametersManager.Services.PMServicesType.ValidateModification, typeOfDatasetChange };
                object[] serviceRes = servicesManager.ExecuteInternalService("ParametersManagerServices", parameters);
                if (serviceRes != null && serviceRes.Length > 0 && serviceRes[0] is bool)
                {
                    ret = (bool)serviceRes[0];
                }
            }

            return ret;
        }

        /// <inheritdoc/>
        public KernelInterfaces.Architecture.UserLevel UserLevel { get; set; }
        /// <inheritdoc/>
        public bool AllowModification { get; set; }

        /// <inheritdoc/>
        public IMessageExecutor MessageExecutor { get { return kernelMessagesExecutor; } }

        #region Internal components

        /// <summary>
        /// Elements provider
        /// </summary>
        public readonly ElementsProvider.ElementsProvider elementsProvider = new ElementsProvider.ElementsProvider();
        /// <summary>
        /// Statistics for this kernel instance
        /// </summary>
        private TimeSpan totalDuration = TimeSpan.Zero;

        /// <summary>
        /// Elements provider
        /// </summary>
        public ElementsProvider.ElementsProvider ElementsProvider { get { return elementsProvider; } }
        #endregion

        /// <summary>
        /// Default constructor
        /// Initialize internal components.
        /// </summary>
        public Kernel()
        {
            // These three objects exist before any initialization, so state checks and message
            // handling work even if DoInitialize never runs; the modules, services and
            // informations managers are created only in DoInitialize.
            ps3DataBase = new ProductDatabaseAccess.ProductDataBaseAccess();

            statesManager = new StatesManager();
            kernelMessagesExecutor = new MessageExecutor();
            kernelMessagesExecutor.Start();

            // The states manager raises these events when the architecture starts or stops, and
            // both handlers use the managers built in DoInitialize.
            statesManager.StartingArchitecture += new IStartingHandler(this.StatesManager_StartingArchitecture);
            statesManager.StoppingArchitecture += new IStoppingHandler(this.StatesManager_StoppingArchitecture);
        }

        /// <inheritdoc/>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Subscribed only while the architecture is started, because the starting handler adds
            // it and the stopping handler and Dispose remove it; the message lists nested
            // exceptions innermost first.
            servicesManager.NotifyError(ErrorLevel.FatalError, GetExceptionMessage((Exception)(e.ExceptionObject)));
        }

        #region KernelInterfaces.Architecture.IArchiLayer members

        /// <inheritdoc/>
        bool IArchiLayer.Initialize(
            ITechnoLayer technoLayer, 
            IRemoteInformationProvider remoteInfoProvider, 
            string appId,
            CommonTools.IO.IFilesManager filesManager)
        {
            // Stays false when the state machine refuses the call.
            bool result = false;

            if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_Initialize))
            {
                // The INITIALIZATION_REQUESTED condition is raised only while DoInitialize runs;
                // unlike InitializeFromData, translations are activated and the condition is
                // lowered whatever DoInitialize returned.
                statesManager.ChangeCondition(Conditions.INITIALIZATION_REQUESTED, true);
                result = DoInitialize(technoLayer, remoteInfoProvider, null, appId, filesManager);
                ActivateTranslations();
                try
                {
                    // Exceptions from lowering the condition or from loading the predefined
                    // topology are discarded, so the result reflects DoInitialize alone.
                    statesManager.ChangeCondition(Conditions.INITIALIZATION_REQUESTED, false);
                    //allow modules to load their predefined topology
                    LoadPredefinedTopology();
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <inheritdoc/>
        bool IArchiLayer.InitializeFromData(
            ITechnoLayer technoLayer, 
            IRemoteInformationProvider remoteInfoProvider, 
            string storedData, 
            string appId, 
            IFilesManager filesManager)
        {
            bool result = false;

            if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_Initialize))
            {
                statesManager.ChangeCondition(Conditions.INITIALIZATION_REQUESTED, true);
                // A non-null storedData makes DoInitialize load it through LoadTopology; if the
                // result is false, the condition stays raised and translations and the predefined
                // topology are skipped.
                result = DoInitialize(technoLayer, remoteInfoProvider, storedData, appId, filesManager);
                if (result)
                {
                    ActivateTranslations();
                    statesManager.ChangeCondition(Conditions.INITIALIZATION_REQUESTED, false);
                    //allow modules to load their predefined topology
                    LoadPredefinedTopology();
                }
            }
            return result;
        }

        private void ActivateTranslations()
        {
            // Translations are activated only when exactly one languages manager is registered;
            // with zero or several, none is activated.
            IList<ILanguagesManager> all = elementsProvider.GetElements<ILanguagesManager>();
            if (all.Count == 1)
                all[0].Activate();
        }

        /// <inheritdoc/>
        void IArchiLayer.PrepareToRelease()
        {
           if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_PrepareToRelease))
            {
                // The executor is stopped first so that no queued kernel message runs while the
                // managers are being released.
                kernelMessagesExecutor.Stop();
                statesManager.ChangeCondition(Conditions.RELEASE_REQUESTED, true);
                DoPrepareToRelease();
                statesManager.ChangeCondition(Conditions.RELEASE_REQUESTED, false);
                // Dispose then releases the states manager and drops every remaining reference,
                // which ends this instance's useful life.
                Dispose();
            }
        }

        /// <inheritdoc/>
        string IArchiLayer.GetDataToSave()
        {
            // Stays empty when the state machine refuses the call, when the save is not permitted,
            // or when DoSave fails.
            string data = string.Empty;

            if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_GetDataToSave))
            {
                // first we ask the application if we have right to save
                // we ask the application because the application is saving atomic operation uisng its own mecanism
                // => we must not give the possibility for user to stop a save during this ate operation....
                object[] CheckPermissionResult = servicesManager.ExecuteInternalService("CheckOperationAllowed", new object[] { Kernel.SaveRequest });
                // Saving goes ahead only when CheckOperationAllowed returns a non-empty array
                // whose first item is true; a null or empty result skips the save.
                if( (CheckPermissionResult!=null) && (CheckPermissionResult.Length>0) && ((bool)(CheckPermissionResult[0])== true ))
                {
                    // SAVE_REQUESTED is raised around DoSave, which waits for the SAVING state
                    // before it serializes anything.
                    statesManager.ChangeCondition(Conditions.SAVE_REQUESTED, true);
                    data = DoSave();
                    statesManager.ChangeCondition(Conditions.SAVE_REQUESTED, false);
                }
                else
                {
                    data = "";
                }
            }

            return data;
        }

        /// <inheritdoc/>
        bool IArchiLayer.SetDataToLoad(string dataToLoad)
        {
            bool result = false;

            if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_SetDataToLoad))
            {
                try
                {
                    // Any exception, such as one from malformed XML in LoadTopology, is reported
                    // as a fatal error and leaves the result false.
                    result = LoadTopology(dataToLoad);
                }
                catch (Exception e)
                {
                    servicesManager.NotifyError(ErrorLevel.FatalError, _EXCEPTION_INITIALIZING.Replace(@"%1", GetExceptionMessage(e)));
                }
            }

            return result;
        }

        /// <inheritdoc/>
        void IArchiLayer.SetSystemTag(string systemTag)
        {
            // Stored with no state check and returned by SystemTag.
            this.systemTag = systemTag;
        }

        /// <inheritdoc/>
        IInformationsProvider IArchiLayer.GetInformationProvider()
        {
            IInformationsProvider returnedObject = null;

            if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_GetInformationProvider))
            {
                // Null is returned whenever the state machine refuses, so callers must handle
                // null.
                returnedObject = informationsManager;
            }

            return returnedObject;
        }

        /// <inheritdoc/>
        IInternalServicesProvider IArchiLayer.GetServiceProvider()
        {
            IInternalServicesProvider returnedObject = null;
            if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_GetServiceProvider))
            {
                returnedObject = servicesManager;
            }

            return returnedObject;
        }

        /// <inheritdoc/>
        IAKUIMessaging IArchiLayer.GetUIMessengerProvider()
        {
            IAKUIMessaging returnedObject = null;

			if (statesManager.FunctionCanBeLaunched(Functions.ArchiLayer_GetServiceProvider))
            {
                // The GetUIMessenger service is expected to return a success flag followed by the
                // messenger; the messenger is taken only when there are at least two items and the
                // first is true.
                object[] retour = servicesManager.ExecuteInternalService("GetUIMessenger", new object[0]);
                if ((retour != null) && (retour.Length > 1) && (bool)(retour[0]))
                    returnedObject = (IAKUIMessaging)retour[1];
            }

            return returnedObject;
        }
        #endregion
        #region ArchitectureLayer.Kernel members
        /// <inheritdoc/>
        IModulesManager IKernel.ModulesManager { get { return modulesManager; } }
        /// <inheritdoc/>
        IInformationsManager IKernel.InformationsManager { get { return informationsManager; } }
        /// <inheritdoc/>
        IServicesManager IKernel.ServicesManager { get { return servicesManager; } }
        /// <inheritdoc/>
        IStatesManager IKernel.StatesManager { get { return statesManager; } }
        /// <inheritdoc/>
        IFilesManager IKernel.FilesManager { get { return _filesManager; } }
        /// <inheritdoc/>
        string IKernel.GetFullAbsoluteDataPath(IArchitectureElement archiElement, string dataRelativePath)
        {
            // With no element, the relative path goes directly under the data folder; otherwise
            // the element's DataFolderRelativePath is inserted. For example, data folder C:\D,
            // element folder Mod and path a.xml give C:\D\Mod\a.xml.
            string returnedValue = null;
            if (archiElement == null)
            {
                returnedValue = System.IO.Path.Combine(_filesManager.DataFolderAbsolutePath, dataRelativePath);
            }
            else
            {
                returnedValue = System.IO.Path.Combine(_filesManager.DataFolderAbsolutePath, archiElement.DataFolderRelativePath);
                returnedValue = System.IO.Path.Combine(returnedValue, dataRelativePath);
            }

            return returnedValue;
        }

        /// <inheritdoc/>
        string IKernel.GetFullAbsoluteBitmapsPath(string bitmapRelativePath)
        {
            string returnedValue = null;
            if (bitmapRelativePath != null)
            {
                // Plain concatenation: for example, "img\x.png" gives the bitmaps folder, a
                // separator and "img\x.png", while a null path returns the bitmaps folder itself.
                returnedValue = _filesManager.BitmapsFolderAbsolutePath + System.IO.Path.DirectorySeparatorChar.ToString() + bitmapRelativePath; ;
            }
            else
            {
                returnedValue = _filesManager.BitmapsFolderAbsolutePath;
            }

            return returnedValue;
        }
        /// <inheritdoc/>
        string IKernel.GetFullAbsoluteBinPath(string binRelativePath)
        {
            return _filesManager.BinFolderAbsolutePath + System.IO.Path.DirectorySeparatorChar.ToString() + binRelativePath;
        }

        /// <inheritdoc/>
        string IKernel.GetProgramDataFolderPath(string relativePath)
        {
            // Builds common application data, a fixed vendor folder, applicationId and
            // relativePath, joined by separators; applicationId is assigned only by DoInitialize.
            string dataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + System.IO.Path.DirectorySeparatorChar.ToString() + "Zallanex Electric" +
                System.IO.Path.DirectorySeparatorChar.ToString() + applicationId + System.IO.Path.DirectorySeparatorChar.ToString() + relativePath;
            // Only the parent directory of the result is created, so the last segment of
            // relativePath is treated as a file name, not as a folder.
            string path = Path.GetDirectoryName(dataPath);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return dataPath;
        }
       
        public string ReadPS3DBValue(string relativePath)
        {
            // The value becomes null when the database reports a failed read, which lets callers
            // tell a failed read from an empty value.
            string res = "";
            string fullPath = CreatePathInPs3Db(relativePath);
            if (!ps3DataBase.ReadPropertyValue(fullPath, ref res))
            {
                res = null;
            }

            return res;
        }

        /// <summary>
        /// Reads the given path as it is, with no application prefix added.
        /// </summary>
        public string ReadPS3DBValueFromRoot(string path)
        {
            string res = "";
            if (!ps3DataBase.ReadPropertyValue(path, ref res))
            {
                res = null;
            }

            return res;
        }

        /// <summary>
        /// Writes under the same application-specific prefix that the reads use and returns the
        /// database's success flag.
        /// </summary>
        public bool WritePS3DBValue(string relativePath, string propertyValue)
        {
            string fullPath = CreatePathInPs3Db(relativePath);
            return ps3DataBase.WritePropertyValue(fullPath, propertyValue);
        }

        public Dictionary<string, string> GetPS3DBSubProperties(string propertyName)
        {
            string fullPath = CreatePathInPs3Db(propertyName);
            return ps3DataBase.GetSubProperties(fullPath);
        }

        public List<string> GetPS3DBSubPropertiesKeys(string propertyName)
        {
            string fullPath = CreatePathInPs3Db(propertyName);
            return ps3DataBase.GetSubPropertiesKeys(fullPath);
        }

        /// <summary>
        /// For example, applicationId "App" and relativePath "Settings\Lang" give
        /// Components\Dtms\App\Settings\Lang.
        /// </summary>
        private string CreatePathInPs3Db(string relativePath)
        {
            StringBuilder path = new StringBuilder();
            path.Append(@"Components\Dtms\");
            path.Append(applicationId);
            path.Append(@"\");
            path.Append(relativePath);

            return path.ToString();
        }

        #endregion
        #region Application management

        /// <summary>
        /// Both files are read from the bin folder during DoInitialize: the configuration first,
        /// then the context.
        /// </summary>
        private const string _KERNEL_CONFIGURATION_FILE_ID = @"kernel.config";
        private const string _KERNEL_CONTEXT_FILE_ID = @"kernel.context";

        /// <summary>
        /// The %1 placeholder in these messages is replaced with the text from GetExceptionMessage.
        /// </summary>
        private const string _EXCEPTION_INITIALIZING = @"Kernel error while initializing : %1";
        private const string _EXCEPTION_PREPARINGTORELEASE = @"Kernel error while preparing to release : %1";
        private const string _EXCEPTION_SAVING = @"Kernel error while saving : %1";
        /// <summary>
        /// Sent to the CheckOperationAllowed service by GetDataToSave to ask whether a save may
        /// start.
        /// </summary>
        public const string SaveRequest = "SaveRequest";

        /// <summary>
        /// Architecture static + dynamic creation.
        /// </summary>
        /// <returns>true if success</returns>
        bool DoInitialize(
            ITechnoLayer technoLayer, 
            IRemoteInformationProvider remoteInfoProvider, 
            string storedData, 
            string appId, 
            IFilesManager filesManager)
        {
            // Used at the end to add this run's elapsed time to totalDuration.
            DateTime dateTimeStart = DateTime.Now;

            bool result = true;

            try
            {
                // The "as" cast gives null for any files manager that is not a FilesManager.
                _filesManager = filesManager as FilesManager;
                //create internal managers 
                modulesManager = new ModulesManager(this);
                // Each manager receives this kernel and is initialized in the same order it was
                // created: modules, services, informations.
                servicesManager = new ServicesManager(this, technoLayer);
                informationsManager = new InformationsManager(this, remoteInfoProvider);

                //initialize all parts
                modulesManager.Initialize();
                servicesManager.Initialize();
                informationsManager.Initialize();

                //load plugin list and initial static topology
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                if (_filesManager != null)
                    xmlDocument.Load(_filesManager.BinFolderAbsolutePath + System.IO.Path.DirectorySeparatorChar.ToString() + _KERNEL_CONFIGURATION_FILE_ID);
                System.Xml.XmlNode StaticTopologyNode = xmlDocument.SelectSingleNode("StaticTopology");

                // GetNamespaceOfPrefix returns the namespace URI declared for xmlns:appId, or an
                // empty string when there is none, in which case the appId argument is used.
                applicationId = StaticTopologyNode.GetNamespaceOfPrefix("appId");

                if (string.IsNullOrEmpty(applicationId))
                    applicationId = appId;

                if (StaticTopologyNode.Attributes != null)
                {
                    System.Xml.XmlAttribute attribute = StaticTopologyNode.Attributes["moduleIdUpdateRequired"];
                    if (attribute != null && !string.IsNullOrEmpty(attribute.Value))
                    {
                        // TryParse sets its output to false when parsing fails, so an unparsable
                        // value such as "yes" gives false; "True" and "true" both give true.
                        bool convertedValue = true;
                        Boolean.TryParse(attribute.Value, out convertedValue);
                        moduleIdUpdateRequired = convertedValue;
                    }
                }

                // The static topology is loaded before the context because the context applies to
                // the modules declared here.
                modulesManager.LoadModulesTopology(xmlDocument);

                //read modules and interfaces context to be loaded later, when modules are initialized 
                System.Xml.XmlDocument xmlContextDocument = new System.Xml.XmlDocument();

                xmlContextDocument.Load(_filesManager.BinFolderAbsolutePath + System.IO.Path.DirectorySeparatorChar.ToString() + _KERNEL_CONTEXT_FILE_ID);

                // The modules manager keeps this context until the architecture elements are
                // initialized.
                modulesManager.LoadModulesContext(xmlContextDocument);

                //try to check if we should activate module debug
                if (result)
                {
                    // Both paths are absolute and rooted in the data folder.
                    string debugAssemblyRelativePath = System.IO.Path.Combine(_filesManager.DataFolderAbsolutePath, "data/DebugModule/debug.config");
                    string debugContextRelativePath = System.IO.Path.Combine(_filesManager.DataFolderAbsolutePath, "data/DebugModule/debug.context");

                    bool buildDebugModule = false;
                    // With a zipped data folder, existence is checked through the files manager;
                    // otherwise it is checked on disk. Both files are needed to build the debug
                    // module.
                    if (_filesManager.DataFolderZipped)
                    {
                        buildDebugModule = _filesManager.IsFileExist(debugAssemblyRelativePath) &&  _filesManager.IsFileExist(debugContextRelativePath); 
                    }
                    else
                    {
                        buildDebugModule = File.Exists(debugAssemblyRelativePath) && File.Exists(debugContextRelativePath);
                    }

                    if (buildDebugModule)
                    {
                        string debugModuleConfigString = _filesManager.BuildStringReader(debugAssemblyRelativePath);

                        string debugModuleContextString = _filesManager.BuildStringReader(debugContextRelativePath);

                        // The {DomainId} token in the debug context is replaced with the modules
                        // manager's Id before the dynamic module is loaded.
                        debugModuleContextString = debugModuleContextString.Replace("{DomainId}", DomainId);

                        modulesManager.LoadDynamicModulesTopology(debugModuleConfigString,debugModuleContextString, true);
                    }

                    // LoadTopology also calls InitializeLoadedArchitectureElements, so either
                    // branch initializes the loaded elements once.
                    if (storedData != null)
                        result = LoadTopology(storedData);
                    else
                        modulesManager.InitializeLoadedArchitectureElements();
               }
            }
            catch (Exception e)
            {
                // An exception at any step is reported as a fatal error and turns the result
                // false, but the managers are still registered afterwards.
                servicesManager.NotifyError(ErrorLevel.FatalError, _EXCEPTION_INITIALIZING.Replace(@"%1", GetExceptionMessage(e)));
                result = false;
            }

            // Registers the managers under the names ServiceManager and InformationsManager so
            // that other elements can find them through elementsProvider; UnregisterManagers
            // removes the same names.
            RegisterManagers();

            TimeSpan executionDuration = DateTime.Now - dateTimeStart;
            totalDuration += executionDuration;

            return result;
        }	
		
		/// <summary>
		/// Returns what LoadModulesData reports; a null storedData returns false, but the elements
		/// are still initialized.
		/// </summary>
		bool LoadTopology(string storedData)
        {
            bool result = false;

            if (storedData != null)
            {
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(storedData);

                result = modulesManager.LoadModulesData(xmlDocument);
            }

            //execute the first OnPropertyChanged 
            modulesManager.InitializeLoadedArchitectureElements();

            return result;
        }

        private void LoadPredefinedTopology()
        {
            // The element key is the domain Id followed by a fixed suffix separated by '#'. The
            // method is invoked by reflection under the exact name shown, must be declared on the
            // element's own runtime type, public or not, and takes no arguments.
            object systemDeviceElement = elementsProvider.GetElement(modulesManager.Id + @"#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
            if (systemDeviceElement != null)
            {
                systemDeviceElement.GetType().InvokeMember("LoadPredefinedTopolgy",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | 
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.DeclaredOnly,
            null, systemDeviceElement, null);
            }
        }

        /// <summary>
        /// Recursion puts the innermost exception first, then each outer one, each as a newline,
        /// its message, a newline and its stack trace. For example, A wrapping B gives B's message
        /// and trace, followed by A's. A null exception gives an empty string.
        /// </summary>
        private string GetExceptionMessage(Exception exception)
        {
            string returnedValue = string.Empty;

            if (exception != null)
            {
                if (exception.InnerException != null)
                {
                    returnedValue += GetExceptionMessage(exception.InnerException);
                }
                returnedValue += Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace;

            }
            
            return returnedValue;
        }

        private void RegisterManagers()
        {
            elementsProvider.RegisterElement("ServiceManager", servicesManager);
            elementsProvider.RegisterElement("InformationsManager", informationsManager);
        }

        private void UnregisterManagers()
        {
            elementsProvider.UnregisterElement("ServiceManager");
            elementsProvider.UnregisterElement("InformationsManager");
        }
        #endregion
        #region Internal methods
        /// <summary>
        /// Preparing architecture for releasing resources
        /// </summary>
        private void DoPrepareToRelease()
        {
            // Modules are unloaded only if the RELEASING state is reached; the services,
            // informations and modules managers are released in that order in both cases.
            try
            {
                if (statesManager.WaitForState(States.States.RELEASING))
                {
                    modulesManager.UnloadModules();
                }

                servicesManager.Release();
                informationsManager.Release();
                modulesManager.Release();

                // Unregistering happens after release and before the fields are cleared, while the
                // names still refer to the managers.
                UnregisterManagers();

                servicesManager = null;
                informationsManager = null;
                modulesManager = null;
                _filesManager = null;
            }
            catch (Exception e)
            {
                servicesManager.NotifyError(ErrorLevel.FatalError, _EXCEPTION_PREPARINGTORELEASE.Replace(@"%1", GetExceptionMessage(e)));
            }
        }

        /// <summary>
        /// Get topology data (dynamic only)
        /// </summary>
        /// <returns>xml data to save</returns>
        private string DoSave()
        {
            // Stays empty when the SAVING state is not reached or when serialization throws.
            string returnedValue = string.Empty;

            try
            {
                if (statesManager.WaitForState(States.States.SAVING))
                {
                    // Only the InnerXml of the document produced by SaveModulesData is returned.
                    returnedValue = modulesManager.SaveModulesData().InnerXml;
                }
            }
            catch (Exception e)
            {
                servicesManager.NotifyError(ErrorLevel.FatalError, _EXCEPTION_SAVING.Replace(@"%1", GetExceptionMessage(e)));
            }

            return returnedValue;
        }

        #endregion
        #region States management

		/// <summary>
		/// Starts empty and changes only through SetSystemTag.
		/// </summary>
		private string systemTag = String.Empty;
        private bool? moduleIdUpdateRequired;
        
        /// <summary>
        /// Stopping reverses the start order: notifications and exchanges are disabled before the
        /// modules are stopped, and then the exception handler is detached.
        /// </summary>
        private void StatesManager_StoppingArchitecture()
        {
            informationsManager.AllowNotifications(false);
            servicesManager.AllowTKExchanges(false);
            modulesManager.StopAllModules();

            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <inheritdoc/>
        public event ArchitectureUpdatedHandler ArchitectureUpdated;

        private void StatesManager_StartingArchitecture()
        {
            // Modules are started before notifications and exchanges are enabled, so they are
            // running before any notification or exchange can reach them.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // start the modules (before enabling notifications and data exchange)
            modulesManager.StartAllModules();

            // allow for notifications
            informationsManager.AllowNotifications(true);
            servicesManager.AllowTKExchanges(true);
        }

        /// <inheritdoc/>
        public void NotifyArchitectureUpdated()
        {
            // Nothing happens when there are no subscribers; the event is raised only when a
            // caller invokes this method.
            if (ArchitectureUpdated != null)
                ArchitectureUpdated();
        }

        

        #endregion
        #region IDisposable members
        /// <inheritdoc/>
        public void Dispose()
        {
            // statesManager is null after the first Dispose, so a second call only reassigns null
            // references.
            if (statesManager!=null)
            {
                statesManager.Release();
                // Delegate removal matches on target and method, so this new delegate removes the
                // handler added when the architecture started.
                AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                statesManager.StartingArchitecture -= new IStartingHandler(this.StatesManager_StartingArchitecture);
                statesManager.StoppingArchitecture -= new IStoppingHandler(this.StatesManager_StoppingArchitecture);
            }
            
            statesManager = null;
            servicesManager = null;
            informationsManager = null;
            modulesManager = null;
            _filesManager = null;
            kernelMessagesExecutor = null;
            ps3DataBase = null;
        }
        #endregion
        #region Internal members
        /// <summary>
        /// Internal managers
        /// </summary>
        private StatesManager statesManager;
        private Services.ServicesManager servicesManager;
        private Informations.InformationsManager informationsManager;
        private ModulesManager modulesManager;
        private FilesManager _filesManager;
        private MessageExecutor kernelMessagesExecutor;
        /// <summary>
        /// Assigned in DoInitialize from kernel.config or the appId argument, and used to build
        /// both the program-data path and the product database paths.
        /// </summary>
        private ProductDataBaseAccess ps3DataBase;

        /// <summary>
        /// API Domain Id
        /// </summary>
        private string applicationId;
        #endregion
    }
}

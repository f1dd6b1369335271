using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.FM.Architecture;
using GUIManager.Architecture;
using ParametersManager.Architecture;
using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.Properties;
using ScopeGUI.Services;
using ScopeGUI.tools;
using System.IO;
using System.Diagnostics;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations;
using ScopeCommon;
using System.Text;
using System.Globalization;

namespace ScopeGUI
{
    /// <summary>
    /// Port to allow the ScopeGUIBrick to receive the device ParametersManager information. 
    /// </summary>
    public class DevicesPMPort : FunctionalPort, IDevicesPMPort
    {        
        private ScopeGUIBrick scopeGUIBrick;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicesPMPort"/> class.
        /// </summary>
        /// <param name="owner">Owner of the port.</param>
        public DevicesPMPort(IArchitectureElement owner) : base(owner)
        {
            scopeGUIBrick = (ScopeGUIBrick)owner;
        }

        /// <summary>
        /// Initializes the ParametersManager with the one use by the devices
        /// </summary>
        /// <param name="devicesPM">devices tree element</param>
        public void SetDevicesPM(ScopeGUI.tools.ITreeElement devicesPM)
        {
            scopeGUIBrick.SetDevicesPM(devicesPM);
        }

        /// <summary>
        /// UnSet the ParametersManager with the one use by the devices
        /// </summary>
        public void UnSetDevicesPM()
        {
            scopeGUIBrick.UnSetDevicesPM();
        }
        
        /// <summary>
        /// Method called when the port is release
        /// </summary>
        override protected void DoRelease()
        {
        }
    }
    
    /// <summary>
    /// ScopeGUIBrick is the brick class for Scope HMI
    /// </summary>
    public class ScopeGUIBrick : Brick
    {
        /// <summary>
        /// The device interface on the Parameters manager
        /// </summary>
        public ITreeElement devicesTreeParametersManagerPort;

        bool allowModification= true;

        #region private declarations
        
        /// <summary>
        /// Scope Services
        /// </summary>
        private ServiceManager serviceManager;
        
        /// <summary>
        /// GUI Manager for loading GUI elements
        /// </summary>
        private GUIManagerPort guiManager;

        /// <summary>
        /// Brick is already started
        /// </summary>
        private bool brickIsAlreadyStarted = false;

        /// <summary>
        /// Scope Controller
        /// </summary>
        private ScopeController scopeController;

        /// <summary>
        /// Scope Parameter service interface
        /// </summary>
        private IScopeConfiguration scopeParameterService;

        /// <summary>
        /// device parameter Service
        /// </summary>
        private IDeviceParameterService deviceParameterService;

        /// <summary>
        /// Message if not a valid context
        /// </summary>
        protected const string ErrorMsgNotAValidBrickContext = "{0}-{1} : the context for this brick is not valid.";

        /// <summary>
        /// Function name called on context loads
        /// </summary>
        protected const string FunctionNameOnLoadContext = "OnLoadContext";

        /// <summary>
        /// Devices ParametersManager device port name
        /// </summary>
        private const string _DEVICES_PM_PORT_NAME = "DevicesPMPort";

        /// <summary>
        /// Scope ParametersManager Port name
        /// </summary>
        private const string _SCOPE_PM_PORT = "ScopePMPort";

        /// <summary>
        /// Scope Controller
        /// </summary>
        private const string _ScopeController = "ScopeController";

        /// <summary>
        /// port name of the function manager port
        /// </summary>
        private const string _FunctionsManagerPortName = "FunctionsManager";

        /// <summary>
        /// Scope ParametersManager Port
        /// </summary>
        [ProvidedPort(_DEVICES_PM_PORT_NAME)]
        public IDevicesPMPort devicesPMPort;

        /// <summary>
        /// Scope ParametersManager Port
        /// </summary>
        [ConsumedPort(_SCOPE_PM_PORT, InitializationRequired.No)]
        public IParametersManagerPort scopeParametersManagerPort;

        /// <summary>
        /// The function manager port.
        /// </summary>
        [ConsumedPort(_FunctionsManagerPortName, InitializationRequired.No)]
        public IFunctionsProvider functionManager;

        /// <summary>
        /// Allow modification attribute of the device module
        /// </summary>
        private IAttribute allowModificationAttr;

        /// <summary>
        /// Oscilloscope Data PM file Path
        /// </summary>
        private string oscilloscopeDataPMFilePath;

        /// <summary>
        /// true when oscilloscope PM load is done
        /// </summary>
        private bool oscilloscopeDataPMLoaded;

        /// <summary>
        /// implement scope services interface
        /// </summary>
        private IScopeServices scopeServices;

        /// <summary>
        /// The functions of the scope screen run as services: open and save a configuration, import and export traces, comment a trace.
        /// </summary>
        [ProvidedService]
        private ScopeFunctionService openConfigurationService, saveConfigurationService, importService, exportService, addTraceCommentService;

        /// <summary>
        /// The scope's functions: selecting the fast or slow scope opens the scope screen (views of the same ids), the others are the services above.
        /// </summary>
        private static readonly string[] ScopeFunctions = { "ScopeFastService", "ScopeSlowService", "ScopeOpenConfigurationService", "ScopeSaveConfigurationService", "ScopeImportService", "ScopeExportService", "ScopeAddTraceCommentService" };

        /// <summary>
        /// The widgets of the scope screen, shown while the function of their id is checked (not listed to the frame).
        /// </summary>
        private static readonly string[] ScopeWidgetFunctions = { "ScopeChannelService", "ScopeTriggerService", "ScopeParameterSettingsService", "ScopeCaptureDataService" };
        #endregion

        #region public Property
        /// <summary>
        /// Gets a value indicating whether the Brick was started successfully.
        /// </summary>
        /// <value><c>true</c> if brickIsAlreadyStarted; otherwise, <c>false</c>.</value>
        public bool BrickIsAlreadyStarted
        {
            get { return brickIsAlreadyStarted; }
        }

        /// <summary>
        /// Gets the service manager
        /// </summary>
        public ServiceManager ServicesManager
        {
            get { return serviceManager; }
        }

        /// <summary>
        /// the function manager.
        /// </summary>
        public IFunctionsProvider FunctionManager
        {
            get { return functionManager; }
        }

        /// <summary>
        /// GetController
        /// </summary>
        public ScopeController Controller
        {
            get { return scopeController; }
        }

        /// <summary>
        /// Gets the scope configuration.
        /// </summary>
        public IScopeConfiguration ScopeConfiguration
        {
            get { return scopeParameterService; }
        }
        #endregion

        #region Brick Override
        /// <summary>
        /// Loadings the specified doc.
        /// </summary>
        /// <param name="doc">The doc.</param>
        protected override void Loading(XmlDocument doc)
        {
            devicesPMPort = new DevicesPMPort(this);
            openConfigurationService = new ScopeFunctionService("ScopeOpenConfigurationService", this, c => c.OpenScopeConfiguration());
            saveConfigurationService = new ScopeFunctionService("ScopeSaveConfigurationService", this, c => c.SaveScopeConfiguration());
            importService = new ScopeFunctionService("ScopeImportService", this, c => c.ImportScopeTraces());
            exportService = new ScopeFunctionService("ScopeExportService", this, c => c.ExportScopeTraces());
            addTraceCommentService = new ScopeFunctionService("ScopeAddTraceCommentService", this, c => { c.AddTraceComment(); return true; });
        }

        /// <summary>
        /// Tells the Brick to initializes itself.
        /// </summary>
        protected override void Initializing()
        {
            // search for the Gui Manager that is present at domain level (ReflectorHmi).            
            IList<GUIManager.Architecture.GUIManagerBrick> guiManagerBrickFounded = kernel.ElementsProvider.GetElements<GUIManager.Architecture.GUIManagerBrick>();
            if (guiManagerBrickFounded != null && guiManagerBrickFounded.Count > 0)
            {
                GUIManager.Architecture.GUIManagerBrick guiManagerBrick = guiManagerBrickFounded[0];
                this.guiManager = guiManagerBrick.guiManagerPort;
            }

            // load oscilloscope PM Data
            LoadOscilloscopeDataPM();
        }

        private void LoadOscilloscopeDataPM()
        {
            if (!string.IsNullOrEmpty(oscilloscopeDataPMFilePath) && this.scopeParametersManagerPort != null && devicesTreeParametersManagerPort != null)
            {
                string deviceId = devicesTreeParametersManagerPort.BrickId;
                this.scopeParametersManagerPort.LoadModelFromResource(deviceId, this.oscilloscopeDataPMFilePath, null);
                oscilloscopeDataPMLoaded = true;
            }
        }

        /// <summary>
        ///  Loading Data loading
        /// </summary>
        /// <param name="dataElement">Data Element</param>	
        protected override void LoadingData(XmlElement dataElement)
        {
            ReloadCompleteScopeHmi();
        }

        /// <summary>
        /// Tells the Brick to release itself.
        /// </summary>
        protected override void Releasing()
        {
            if (deviceParameterService != null)
            {
                deviceParameterService.OnChanged -= deviceParameterService_OnChanged;
            }

            if (allowModificationAttr != null)
            {
                allowModificationAttr.ValueChanged -= OnAllowModificationAttr_ValueChanged;
            }

            scopeController = null;
            scopeParameterService = null;
            deviceParameterService = null;
            devicesTreeParametersManagerPort = null;
            serviceManager = null;
        }

        /// <summary>
        /// Tells the Brick to save its data.
        /// </summary>
        /// <param name="savedDataElement">The saving data , <c>null</c> if there is nothing to save.</param>
        protected override void Saving(XmlElement savedDataElement)
        {
        }

        /// <summary>
        /// Tells the Brick that a port has been released.
        /// </summary>
        /// <param name="consumedPortId">The id of the consumed port that have been released.</param>
        /// <param name="releasingFunctionalPort">The providedPort that is releasing.</param>
        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        /// <summary>
        /// Tells the Brick it should stop providing its ProvidedPorts to the ConsumerBricks BEFORE its children are released
        /// </summary>
        public override void BeforeRelease()
        {
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public override void Start()
        {
            Stopwatch saveTime = new Stopwatch();
            saveTime.Start();
            if (!BrickIsAlreadyStarted)
            {
                if (devicesTreeParametersManagerPort == null)
                {
                    throw new NullReferenceException(Resources.Exception_DevicePMNull);
                }

                if (scopeParametersManagerPort == null)
                {
                    throw new NullReferenceException(Resources.Exception_ScopePMNull);
                }

                if (!oscilloscopeDataPMLoaded)
                {
                    LoadOscilloscopeDataPM();
                }

                // register all services (into one)
                serviceManager = new ServiceManager();
                // register scope parameter manager service
                ScopeParameterManagerService scopeParameterManagerService = new ScopeParameterManagerService(kernel);
                serviceManager.RegisterService<ScopeParameterManagerService>(scopeParameterManagerService);

                DeviceScopeAttributeMapping scopAtrMapping = new DeviceScopeAttributeMapping(this);
                serviceManager.RegisterService<DeviceScopeAttributeMapping>(scopAtrMapping);

                deviceParameterService = new DeviceParameterService(devicesTreeParametersManagerPort, serviceManager);
                deviceParameterService.OnChanged += deviceParameterService_OnChanged;
                // register global parameters services
                serviceManager.RegisterService<IDeviceParameterService>(deviceParameterService);

                // register all scope services
                scopeServices = new ScopeServices(this);
                serviceManager.RegisterService<IScopeServices>(scopeServices);               

                string deviceModulePMId = kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
                ParametersManagerBrick dataModulePM = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceModulePMId);
                if (dataModulePM != null)
                {
                    allowModificationAttr = dataModulePM.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AllowModification") as IAttribute;

                    if (allowModificationAttr != null)
                    {
                        allowModification = allowModificationAttr.AsBoolean();
                        allowModificationAttr.ValueChanged += OnAllowModificationAttr_ValueChanged;
                    }
                }

                // scope configuration
                scopeParameterService = new ScopeConfiguration(scopeParametersManagerPort, kernel.GetFullAbsoluteDataPath(null, string.Empty), serviceManager, kernel);
                // register scope services
                serviceManager.RegisterService<IScopeConfiguration>(scopeParameterService);
                scopeParameterService.LoadModel();
                // construct controller
                scopeController = new ScopeController(this,serviceManager);
                // set parameter dtm_id, usedD_evices
                if (deviceParameterService.DeviceModels.Count > 0)
                {
                    // the first device is selected
                    scopeParameterService.DtmId = deviceParameterService.DeviceModels[0].DeviceName;
                    StringBuilder strbuilder = new StringBuilder();
                    LoadUsedDeviceName(deviceParameterService.DeviceModels[0], strbuilder);
                    if (strbuilder.Length > 0)
                    {
                        strbuilder.Remove(strbuilder.Length - 1, 1);
                        scopeParameterService.UsedDevices = strbuilder.ToString();
                    }
                }

                brickIsAlreadyStarted = true;
                System.Diagnostics.Debug.WriteLine("Scope brick Starting time = " + saveTime.ElapsedMilliseconds.ToString());
                RegisterScopeFunctions();
                // manage the function status
                ManageScopeMenu();                
            }
        }

        private void RegisterScopeFunctions()
        {
            IList<FunctionsManagerBrick> functionsManagers = kernel.ElementsProvider.GetElements<FunctionsManagerBrick>();
            if (functionsManagers.Count == 0)
            {
                return;
            }

            string functionBlockId = deviceParameterService.OwnerId + "Functions";
            foreach (string functionId in ScopeFunctions)
            {
                functionsManagers[0].RegisterFunctionService(functionBlockId, functionId, functionId);
            }

            foreach (string functionId in ScopeWidgetFunctions)
            {
                functionsManagers[0].RegisterFunctionService(functionBlockId, functionId, functionId);
                functionsManagers[0].ChangeFunctionState(functionBlockId, functionId, "Status.hidden", "true");
                functionsManagers[0].ChangeFunctionState(functionBlockId, functionId, "Status.checked", "true");
            }
        }

        private void OnAllowModificationAttr_ValueChanged(object sender, IAttribute attribute)
        {
            allowModification = attribute.AsBoolean();
            if (functionManager != null)
            {
                ManageMenu();
            }
        }

        /// <summary>
        /// Reload Scope Hmi
        /// </summary>
        public void ReloadScopeHmi()
        {
            if (scopeController != null)
            {
                scopeParameterService.ReLoadModel();
                deviceParameterService.SetActiveScope(scopeParameterService.ActiveScopeType);
                // manage the function status
                ManageScopeMenu();
                scopeController.ReloadScopeHmi();
            }
        }

        /// <summary>
        /// Reload Scope Hmi
        /// </summary>
        public void ReloadCompleteScopeHmi()
        {
            if (scopeController != null)
            {
                scopeParameterService.ReLoadModel(true);
                deviceParameterService.SetActiveScope(scopeParameterService.ActiveScopeType);
                // manage the function status
                ManageScopeMenu();
                scopeController.ReloadScopeHmi();
            }
        }

        private void deviceParameterService_OnChanged(object sender)
        {
            ManageScopeMenu();            
        }

        private void ManageScopeMenu()
        {
            if (deviceParameterService.DeviceModels.Count > 0)
            {
                DeviceModel dModel = deviceParameterService.DeviceModels[0] as DeviceModel;
                if (dModel != null && dModel.ModelLoaded && dModel.DeviceName == deviceParameterService.OwnerId
                    && this.functionManager != null)
                {
                    // this.functionManager enable/disable menu item by changing the status of menu item
                    string functionBlockId = deviceParameterService.OwnerId + "Functions";
                    functionManager.ChangeFunctionState(functionBlockId, "ScopeFastService", "Status.enabled", (deviceParameterService.FastScopeCapabilities.ScopeTypeSupported && allowModification).ToString(CultureInfo.InvariantCulture));
                    functionManager.ChangeFunctionState(functionBlockId, "ScopeSlowService", "Status.enabled", (deviceParameterService.SlowScopeCapabilities.ScopeTypeSupported && allowModification).ToString(CultureInfo.InvariantCulture));

                    // Manage current scope type
                    ScopeType scopeType = deviceParameterService.ActiveScopeCapabilities.ScopeType;
                    if (scopeType == ScopeType.Slow)
                    {
                        // Slow scope
                        functionManager.ChangeFunctionState(functionBlockId, "ScopeSlowService", "Status.checked", "true");
                        functionManager.ChangeFunctionState(functionBlockId, "ScopeFastService", "Status.checked", "false");
                    }
                    else if (scopeType == ScopeType.Fast)
                    {
                        // Fast Scope
                        functionManager.ChangeFunctionState(functionBlockId, "ScopeSlowService", "Status.checked", "false");
                        functionManager.ChangeFunctionState(functionBlockId, "ScopeFastService", "Status.checked", "true");
                    }

                    ManageMenu();
                }
            }
        }

        public void ManageMenu()
        {
            string blockId = deviceParameterService.OwnerId + "Functions";
            functionManager.ChangeFunctionState(blockId, "ScopeFastService", "Status.enabled", (((ScopeConfiguration.Acquisition.ScopeStateCurrent == ScopeCommon.ScopeStates.Unknown || ScopeConfiguration.Acquisition.ScopeStateCurrent == ScopeCommon.ScopeStates.Ready)
                                                                                               && deviceParameterService.FastScopeCapabilities.ScopeTypeSupported && allowModification).ToString(CultureInfo.InvariantCulture)));

            functionManager.ChangeFunctionState(blockId, "ScopeSlowService", "Status.enabled", (((ScopeConfiguration.Acquisition.ScopeStateCurrent == ScopeCommon.ScopeStates.Unknown || ScopeConfiguration.Acquisition.ScopeStateCurrent == ScopeCommon.ScopeStates.Ready)
                                                                                              && deviceParameterService.SlowScopeCapabilities.ScopeTypeSupported && allowModification).ToString(CultureInfo.InvariantCulture)));

            functionManager.ChangeFunctionState(blockId, "ScopeOpenConfigurationService", "Status.enabled", ((scopeServices.ConfigureEnable && allowModification).ToString(CultureInfo.InvariantCulture)));

            functionManager.ChangeFunctionState(blockId, "ScopeSaveConfigurationService", "Status.enabled", ((scopeServices.ConfigureEnable && allowModification).ToString(CultureInfo.InvariantCulture)));

            functionManager.ChangeFunctionState(blockId, "ScopeImportService", "Status.enabled", ((scopeServices.ConfigureEnable && allowModification).ToString(CultureInfo.InvariantCulture)));

            functionManager.ChangeFunctionState(blockId, "ScopeExportService", "Status.enabled", ((scopeServices.ConfigureEnable && allowModification).ToString(CultureInfo.InvariantCulture)));

            functionManager.ChangeFunctionState(blockId, "ScopeAddTraceCommentService", "Status.enabled", ((scopeServices.ConfigureEnable && allowModification).ToString(CultureInfo.InvariantCulture)));
        }

        private void LoadUsedDeviceName(IDeviceModel iDeviceModel, StringBuilder sb)
        {
            sb.Append(iDeviceModel.DeviceName);
            sb.Append(",");
            foreach (IDeviceModel child in iDeviceModel.DeviceModels)
            {
                LoadUsedDeviceName(child, sb);
            }
        }

        /// <summary>
        /// Tells the Brick to stop. This Brick is going to give away all its provided Ports so that other bricks keep providing other functionalities.
        /// </summary>
        public override void Stop()
        { 
        }

        /// <summary>
        /// the 'consumable port' method called on initializing the ParametersManager
        /// </summary>
        protected override void OnLoadContext(XmlElement elementContext)
        {
            if (elementContext != null && elementContext.HasChildNodes)
            {
                for (int i = 0; i < elementContext.ChildNodes.Count; i++)
                {
                    if (elementContext.ChildNodes[i].Name == "ModelFilePath")
                    {
                        if (elementContext.ChildNodes[i].Attributes == null || elementContext.ChildNodes[i].Attributes.Count != 1)
                        {
                            break;
                        }
                        string modelFilePath = elementContext.ChildNodes[i].Attributes[0].Value;
                        string resolvedModelFilePath = Path.Combine(Path.Combine(kernel.FilesManager.DataFolderAbsolutePath, this.DataFolderRelativePath), modelFilePath);

                        bool exist;
                        // property DataFolderZipped access files in zip if true, in folder otherwise
                        if (base.Kernel.FilesManager.DataFolderZipped)
                        {
                            exist = kernel.FilesManager.IsFileExist(resolvedModelFilePath);
                        }
                        else
                        {
                            exist = File.Exists(resolvedModelFilePath);
                        }

                        if (!exist)
                        {
                            break;
                        }

                        this.oscilloscopeDataPMFilePath = resolvedModelFilePath;
                        return; // stop dataFile research

                    }
                }
            }
        }

        /// <summary>
        /// callback method called on port initializing.
        /// </summary>
        /// <param name="consumedPortId">The consumed port id.</param>
        /// <param name="initializedFunctionalPort">The initialized functional port.</param>
        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }

        /// <summary>
        /// Provides the Port to get Device's ParametersManager information
        /// </summary>
        /// <param name="devicesPM">devices tree element</param>
        internal void SetDevicesPM(ITreeElement devicesPM)
        {
            // set PM only once
            if (devicesTreeParametersManagerPort == null)
            {
                devicesTreeParametersManagerPort = devicesPM;
            }
        }

        /// <summary>
        /// Removes the Port to get Device's ParametersManager information
        /// </summary>
        internal void UnSetDevicesPM()
        {
            devicesTreeParametersManagerPort = null;
        }

        /// <summary>
        /// event raised when the domain component list hsa changes.
        /// </summary>
        /// <param name="domainId">current domain id.</param>
        /// <param name="addedInformations">added informations.</param>
        /// <param name="removedInformations">removed informations.</param>
        protected override void DomainInformationsListChanged(string domainId, System.Collections.Generic.List<string> addedInformations, System.Collections.Generic.List<string> removedInformations)
        {
        }

        /// <summary>
        /// event called when a new domain is added at domain level.
        /// </summary>
        /// <param name="addedRemoteDomainId">The added remote domain id.</param>
        /// <param name="addedRemoteDomainInformationsList">The added remote domain informations list.</param>
        protected override void RemoteDomainAdded(string addedRemoteDomainId, System.Collections.Generic.List<string> addedRemoteDomainInformationsList)
        {
        }

        /// <summary>
        /// event called when a remote domains are removed from this domain.
        /// </summary>
        /// <param name="removedRemoteDomainId"></param>
        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }
        #endregion
    }
}

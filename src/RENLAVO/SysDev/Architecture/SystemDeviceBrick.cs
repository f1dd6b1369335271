/*
 * Acts as the root "System" device brick. It builds its provided services and ports, loads the
 * Environment and Topology parameter models and their dependency files, and registers its
 * functions and GUI panels with the function and GUI managers. Topology edits flow through three
 * Topology configurations, System_Temp, System_New and System_Current: dialog or wizard edits land
 * in Temp, are copied to New, and UpdateTopology compares New with Current to find which device
 * and additional modules to load or unload through the kernel's modules manager. The newly loaded
 * bricks are then linked into the device tree, fed saved module data and initialized, and New is
 * copied back into Current. Saved data is kept compressed between LoadingData and the first
 * topology update, and DoSave writes the Topology model data plus one element per loaded device
 * and additional module.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

#region ProjectReferenceDependencies

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Tools;
using ArchitectureLayer.Services;
using ArchitectureLayer.Informations;

using Tools;
using CommonTools;
using CommonTools.IO;

using KernelInterfaces.Architecture;

using GroupHierarchyTools;
using GroupHierarchyTools.Architecture;

using GUIManager.Architecture;

using GUILibraryInterfaces;

using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Tools;
using CD.PrintManager.Tools;

using CommonDomain.WizardManager.Services;

using ScopeGUI.Architecture;




using RENLAVO.SysDev.System;
using RENLAVO.SysDev.Scope;

#endregion

namespace RENLAVO.SysDev.Architecture
{
    #region SystemDeviceBrick

    public class SystemDeviceBrick : DeviceBrick, ISystemDevice, IInformationSubscriber, IAsynchronousServiceLauncher, CommonDomain.WizardManager.Architecture.IWizardProvider
    {
        #region Data

        /// <summary>
        /// Holds what OnLoadContext reads from the context's TopologyFiles node until LoadPMAndDE
        /// consumes it. Because this is a struct, Init must be called on the field itself; calling
        /// it on a copy would leave the field's lists null.
        /// </summary>
        protected struct TopologyFiles
        {
            /// <summary>
            /// Full paths of the dependency files found in the DEFolder, passed one by one to the
            /// dependencies engine in LoadPMAndDE and then set to null.
            /// </summary>
            public IList<string> dependenciesFiles;

            /// <summary>
            /// Buffer contenant le fichier XML object data 
            /// </summary>
            public IList<string> pmDataBuffers;

            /// <summary>
            /// Initialisation
            /// </summary>
            public void Init()
            {
                pmDataBuffers = new List<string>();
                dependenciesFiles = new List<string>();
            }
        }
        /// <summary>
        /// Created and initialized in the constructor; both lists are consumed once by LoadPMAndDE,
        /// which clears them and sets them to null afterwards.
        /// </summary>
        private SystemDeviceBrick.TopologyFiles topologyFiles;

        /// <summary>
        /// Each ProvidedService field below is null until Loading creates it with this brick as its
        /// owner; the field itself is only assigned here and in Loading.
        /// </summary>
        [ProvidedService]
        private EnablePrivateDialogService enablePrivateDialogService;
        [ProvidedService]
        private GetDeviceInfoService getDeviceInfoServiceService;
        [ProvidedService]
        private GetFunctionsListService getFunctionsListService;
        [ProvidedService]
        private GetHelpInfoService getHelpInfoService;
        [ProvidedService]
        private GetServiceIdService getServiceIdService;
        [ProvidedService]
        private GetSupportedDataVersionService getSupportedDataVersionService;
        [ProvidedService]
        private GetSupportedDevicesService getSupportedDevicesService;
        [ProvidedService]
        private GetSupportedLanguagesService getSupportedLanguagesService;
        [ProvidedService]
        private GetSupportedProtocolsService getSupportedProtocolsService;
        [ProvidedService]
        private InvokeFunctionExecutionService invokeFunctionExecutionService;

        /// <summary>
        /// Optional port: it may not be initialized when the brick starts, yet UpdateTopology calls
        /// Activate on it after every topology update to reload the translations.
        /// </summary>
        [ConsumedPort("LanguagesManager", InitializationRequired.No)]
        public ArchitectureLayer.Languages.ILanguagesManager languagesManager;

        /// <summary>
        /// Additional modules registered through RegisterAdditionalModule, keyed by
        /// AdditionalModuleId; LinkDevices, UpdateModulesFromSavedData and DoSave look them up by
        /// the "|ADD#" paths built by _BuilAddModulePath.
        /// </summary>
        protected Dictionary<string, IAdditionalModule> loadedAdditionalModules;
        /// <summary>
        /// Device bricks registered through RegisterDevice, keyed by DeviceId. LinkDevices and
        /// UpdateModulesFromSavedData look them up by the topology path built by _BuildDevicePath,
        /// so a brick is only linked when its DeviceId equals that path.
        /// </summary>
        protected Dictionary<string, IDeviceBrick> loadedDeviceBricks;

        [ProvidedService]
        private PrepareToReleaseCurrentProtocolService prepareToReleaseCurrentProtocolService;
        [ProvidedService]
        private ReleaseCurrentProtocolService releaseCurrentProtocolService;
        [ProvidedService]
        private SetCurrentLanguageService setCurrentLanguageService;
        [ProvidedService]
        private SetCurrentProtocolService setCurrentProtocolService;
        [ProvidedService]
        private OnConnectionAbortedService onConnectionAbortedService;
        [ProvidedService]
        private SetDeviceInfoService setDeviceInfoService;
        [ProvidedService]
        private SetSystemGuiLabelService setSystemGuiLabelService;
        [ProvidedService]
        private SetUserInfoService setUserInfoService;
        [ProvidedService]
        private UploadService uploadService;
        [ProvidedService]
        private UploadServiceAsync uploadServiceAsync;
        [ProvidedService]
        private PrepareToReleaseCurrentProtocolAsync prepareToReleaseCurrentProtocolAsync;
        [ProvidedService]
        private DownloadService downloadService;
        [ProvidedService]
        private DownloadServiceAsync downloadServiceAsync;
        [ProvidedService]
        private ConnectService connectService;
        [ProvidedService]
        private PauseConnectService pauseConnect;
        [ProvidedService]
        private ContinueConnectService continueConnect;
        [ProvidedService]
        private RefreshConfiguration refreshConfiguration;
        [ProvidedService]
        private RemoveProjectCompare _removeProjectCompare;
        [ProvidedService]
        private DisconnectService disconnectService;
        [ProvidedService]
        private GetUserConnectionInfoService getUserConnectionInfo;
        [ProvidedService]
        private SetUserConnectionInfoService setUserConnectionInfo;
        [ProvidedService]
        private IdentifyService identifyService;
        [ProvidedService]
        private RENLAVO.SysDev.System.CompareInstanceData compareInstanceDataService;
        [ProvidedService]
        private RENLAVO.SysDev.System.GetInstanceData getInstanceDataService;
        [ProvidedService]
        private CheckIsServiceAuthorized checkIsServiceAuthorizedService;
        [ProvidedService]
        private EditTopologyService editTopologyService;
        [ProvidedService]
        private GetUIMessengerService getUIMessengerService;
        [ProvidedService]
        private IsProcessDataModified isProcessDataModified;
        [ProvidedService]
        private NotifyCommunicationTimeoutService notifyComTimeoutService;

        /// <summary>
        /// Created first in Loading, before any of the services, with this brick as its owner.
        /// </summary>
        [ProvidedPort("SystemDevicePort")]
        public SystemDevicePort systemDevicePort;

        [ProvidedService]
        private GetDtmTag getDtmTag;
        [ProvidedService]
        private SetDtmTag setDtmTag;
        [ProvidedService]
        private RENLAVO.SysDev.System.OnLockDataSet onLockDataSet;
        [ProvidedService]
        private GetCetControlInterfaceDescription getCetControlInterfaceDescription;
        [ProvidedService]
        private GetCetControlDtmProfile getCetControlDtmProfile;
        [ProvidedService]
        private RENLAVO.SysDev.System.SetFrameCallbackService setFrameCallbackService;

        /// <summary>
        /// Set to true by UpdateTopology once a topology update has actually added modules. It
        /// decides whether saved data is applied there and whether OnPostLoadData still has to
        /// start the topology creation.
        /// </summary>
        private bool isTopologyInitialized;

        /// <summary>
        /// Created in Loading next to the services, with this brick as its owner.
        /// </summary>
        [ProvidedInformation]
        private PartialTransferInfo partialTransferAllowed;

        /// <summary>
        /// True only while UpdateTopology runs; it is cleared before the Configuration function is
        /// re-enabled and the device view is told about the topology change.
        /// </summary>
        private bool updateTopologyInProgress;

        /// <summary>
        /// Composite format with three placeholders, filled in GetFactorySettings with the brick's
        /// type full name, the function name and the schema path, for the validation handler to
        /// report.
        /// </summary>
        private const string _ErrorMsgInvalidReturnedFactorySettingsXmlDocument = "{0}-{1} : the returned xml document xml is not valid according to the \"{2}\" schema.";
        private const string _ErrorMsgInvalidReturnedMacroConfigurationsXmlDocument = "{0}-{1} : the returned xml document xml is not valid according to the \"{2}\" schema.";
        private const string _EDITING_MODE = "EDITING_MODE";

        /// <summary>
        /// Cached on first use by RetrieveTopologyConfigurations as the System_Current, System_Temp
        /// and System_New configurations of the Topology model, and used by the ModelCopier calls
        /// in PrepareForEditTopology and ApplyTopology.
        /// </summary>
        private IConfiguration topologyCurrentConfiguration;
        private IConfiguration topologyTemporaryConfiguration;
        private IConfiguration topologyNewConfiguration;

        /// <summary>
        /// Id of the consumed port that the conversion module's parameters manager port is linked
        /// to in CreateDeviceConversionModuleDocument.
        /// </summary>
        private const string _DEVICE_CONVERSION_PM_PORT_NAME = "DeviceConversionPMPort";
        /// <summary>
        /// Module id used both to load the conversion module and to unload it in
        /// UnloadConversionModule.
        /// </summary>
        private const string _DEVICE_CONVERSION_MODULE_ID = "DeviceConversionModule";

        /// <summary>
        /// Optional consumed port, linked only once LoadConversionModule has added the conversion
        /// module with its link to this port.
        /// </summary>
        [ConsumedPort(_DEVICE_CONVERSION_PM_PORT_NAME, InitializationRequired.No)]
        public IParametersManagerPort deviceConversionPMPort;

        private const string _WIZARDMANAGER_PORT_NAME = "WizardManagerPort";

        /// <summary>
        /// Optional wizard manager port; when it is null InitializeWizards skips registering the
        /// wizard function, and PortInitialized initializes the wizard service again once the port
        /// arrives.
        /// </summary>
        [ConsumedPort(_WIZARDMANAGER_PORT_NAME, InitializationRequired.No)]
        public CommonDomain.WizardManager.Architecture.IWizardManager wizardManagerPort;

        [ProvidedService]
        private SystemStartAcquisition systemStartAcquisition;
        [ProvidedService]
        private SystemStopAcquisition systemStopAcquisition;
        [ProvidedService]
        private SystemConfigureScope systemConfigureScope;
        [ProvidedService]
        private SystemGetScopeData systemGetScopeData;
        [ProvidedService]
        private SystemForceTriggerStart systemForceTriggerStart;
        [ProvidedService]
        private SystemForceTriggerStop systemForceTriggerStop;
        [ProvidedService]
        private ScopeSynchroService scopeSynchroService;
        [ProvidedService]
        private GetImportExportFormat getImportExportFormat;
        [ProvidedService]
        private Import import;
        [ProvidedService]
        private Export export;
        [ProvidedService]
        private CommandPanelDisplayService commandPanelDisplayService;
        [ProvidedService]
        private SystemGetTopologyTableToPrint systemGetTopologyTableToPrint;
        [ProvidedService]
        private ExportLoaderData exportLoaderData;
        [ProvidedService]
        private ImportLoaderData importLoaderData;
        [ProvidedService]
        private ImportPS2Data importPS2Data;
        [ProvidedService]
        private ExportGraphicalTerminalData exportGraphicalTerminalData;
        [ProvidedService]
        private ImportGraphicalTerminalData importGraphicalTerminalData;
        [ProvidedService]
        private ImportConversionData importConversionData;

        /// <summary>
        /// Attribute at DATASET_STATE_PATH, fetched in LoadEnvironmentPM; DoSave sets it to
        /// NO_DEVICE_STATUS after the data has been written.
        /// </summary>
        private IAttribute dataSetState;
        private IAttribute controlParamAttr;

        /// <summary>
        /// Numeric values written into Environment model attributes; DoSave uses NO_DEVICE_STATUS
        /// for the data set state.
        /// </summary>
        private const ushort NO_DEVICE_STATUS = 0;
        private const ushort NO_DEVICE = 0;
        private const ushort DEVICE = 1;
        private const ushort NO_DATASET_MODIFIED = 0;
        private const ushort VALID_MODIFIED = 1;
        /// <summary>
        /// Element path into the Environment model, read in LoadEnvironmentPM; the last node
        /// carries a ".Value" suffix, unlike controlParametersPath below.
        /// </summary>
        private const string DATASET_STATE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DeviceConfigurationStatus|ATB#DataSetState.Value";
        /// <summary>
        /// Path of the ControlParameters attribute; a non-empty value switches the kernel's
        /// IsControlInterfacePlus flag on at the end of UpdateTopology.
        /// </summary>
        private const string controlParametersPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters";

        [ProvidedService]
        private SystemParametersManagerServices parametersManagerServices;
        [ProvidedService]
        private SystemTopologyService topologyService;
        [ProvidedService]
        private HeartBeatService heartBeatService;
        [ProvidedService]
        private WizardRegistrationService wizardService;
        [ProvidedService]
        private OnlineCompare onlineCompareService;
        [ProvidedService]
        private ManageItemListService manageItemListService;
        [ProvidedService]
        private GoOnlineService goOnlineService;

        /// <summary>
        /// Backs TopologyCreated. FdtDtmContextTopologyCreated sets it to true only when sub
        /// devices exist, and returns early once it is true, so that setup runs at most once after
        /// a topology exists.
        /// </summary>
        private bool topologyCreated;
        /// <summary>
        /// Mirrors whether the synchronized attribute equals the "Yes" id; it is kept up to date by
        /// OnSynchronizationChanged.
        /// </summary>
        private bool isInSynchroMode;
        /// <summary>
        /// Set once LoadPredefinedTopolgy has applied the predefined topology file, so that file is
        /// applied at most once.
        /// </summary>
        private bool predefinedTopoLoaded;
        /// <summary>
        /// Saved data as compressed XML text; SavedData compresses on set and decompresses on get.
        /// </summary>
        private string zipppedSavedData;
        /// <summary>
        /// Synchronized enum attribute of the Environment model; OnSynchronizationChanged is
        /// attached to it in LoadEnvironmentPM and detached in Releasing.
        /// </summary>
        private IAttribute isSynchroMode;
        private IAttribute userLevelAtt;
        private IAttribute allowModificationAttr;
        /// <summary>
        /// True only while languagesManager.Activate runs in UpdateTopology; it is exposed through
        /// IsLoadingTranslations.
        /// </summary>
        private bool m_isLoadingTranslations;
        /// <summary>
        /// Keeps the temporary saved-modules file open with FileShare.None after a mode change; it
        /// is closed before the file is reloaded or deleted.
        /// </summary>
        private FileStream tempfileStream;
        /// <summary>
        /// Set by LoadingData when saved data arrives, which stops LoadPredefinedTopolgy from
        /// replacing a loaded project's topology with the predefined one.
        /// </summary>
        private bool systemDeviceWasLoaded;

        private string printableHierarchyFilePath = string.Empty;
        /// <summary>
        /// Command panel GUI id to absolute configuration file path, filled by OnLoadContext and
        /// walked when the panels are initialized and released.
        /// </summary>
        protected IDictionary<string, string> commandPanelFilePaths = new Dictionary<string, string>();
        private string tempFilePath = string.Empty;

        /// <summary>
        /// Set by a caller before UpdateTopology to make it save and reload every module's data
        /// across the update; UpdateTopology resets it to false at its end.
        /// </summary>
        public bool ModeChangingBetweenStandardAndExpert { get; set; }

        /// <summary>
        /// Each get decompresses and parses a fresh XmlDocument, so changes made to the returned
        /// element are not kept; assign the element back to store them.
        /// </summary>
        protected XmlElement SavedData
        {
            get
            {
                if (this.zipppedSavedData != null)
                {
                    XmlDocument savedDataDocument = new XmlDocument();
                    savedDataDocument.InnerXml = CommonTools.IO.FilesManager.Decompress(this.zipppedSavedData);
                    return savedDataDocument.DocumentElement;
                }
                return null;
            }
            set
            {
                // Storing null discards the saved data, which UpdateTopology and Releasing use to
                // free it once it has been applied.
                this.zipppedSavedData = value != null ? CommonTools.IO.FilesManager.Compress(value.OuterXml) : null;
            }
        }

        #endregion

        /// <summary>
        /// Constructeur
        /// </summary>
        public SystemDeviceBrick()
            : base()
        {
            // Marks this brick as the system device for the DeviceBrick base class before anything
            // else runs.
            this.isSystemDevice = true;
            this.isTopologyInitialized = false;

            // Both registries start empty; the loaded bricks fill them through RegisterDevice and
            // RegisterAdditionalModule when the topology's dynamic modules are loaded.
            this.loadedDeviceBricks = new Dictionary<string,IDeviceBrick>();
            this.loadedAdditionalModules = new Dictionary<string, IAdditionalModule>();

            this.topologyFiles = new SystemDeviceBrick.TopologyFiles();
            // Must follow the assignment above: Init is run on the stored field so both lists
            // exist before OnLoadContext adds to them.
            this.topologyFiles.Init();

            // Registers GetTopologyDataToPrint as the "Topology" print data provider, so printing
            // can ask this brick for its topology table.
            MyDatasToPrintProvider.RegisterProvider(
                "Topology",
                new CD.PrintManager.Tools.DataToPrintProvider.GetDataToPrintFunction(
                    this.GetTopologyDataToPrint));

            // No predefined topology has been applied yet; LoadPredefinedTopolgy checks this flag.
            this.predefinedTopoLoaded = false;
        }

        #region Initialization

        /// <summary>
        /// Loads the device
        /// </summary>
        /// <param name="architectureElementConfiguration">l'xml document qui contient la configuration passée par le kernel</param>
        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
			base.Loading(architectureElementConfiguration); //Obligatoire pour le Librarian
        
            #region Initialization

            // The id "System" is also the prefix of the function group: deviceId + "Functions"
            // gives "SystemFunctions", the group name that SwitchSynchronization and
            // FDTCurrentSyncDtmChanged pass to ChangeFunctionState.
            this.deviceId = "System";

            //on creer le OwnerUI
            this.ownerUI = new OwnerUI(this, this.deviceId);

            // Créer les services et les ports
            this.systemDevicePort = new SystemDevicePort(this);

            // Every service is constructed with this brick as its owner; the fields must exist
            // before Initializing reads ids such as connectService.Id when it registers functions.
            this.getDeviceInfoServiceService = new GetDeviceInfoService(this);
            this.getFunctionsListService = new GetFunctionsListService(this);
            this.getHelpInfoService = new GetHelpInfoService(this);
            this.getServiceIdService = new GetServiceIdService(this);
            this.getSupportedDataVersionService = new GetSupportedDataVersionService(this);
            this.getSupportedDevicesService = new GetSupportedDevicesService(this);
            this.getSupportedLanguagesService = new GetSupportedLanguagesService(this);
            this.setCurrentLanguageService = new SetCurrentLanguageService(this);
            this.getSupportedProtocolsService = new GetSupportedProtocolsService(this);
            this.invokeFunctionExecutionService = new InvokeFunctionExecutionService(this);
            this.prepareToReleaseCurrentProtocolService = new PrepareToReleaseCurrentProtocolService(this);
            this.enablePrivateDialogService = new EnablePrivateDialogService(this);
            this.releaseCurrentProtocolService = new ReleaseCurrentProtocolService(this);
            this.setCurrentProtocolService = new SetCurrentProtocolService(this);
            this.onConnectionAbortedService = new OnConnectionAbortedService(this);
            this.setDeviceInfoService = new SetDeviceInfoService(this);
            this.setSystemGuiLabelService = new SetSystemGuiLabelService(this);
            this.identifyService = new IdentifyService(this);
            this.setUserInfoService = new SetUserInfoService(this);
            this.uploadService = new UploadService(this);
            this.uploadServiceAsync = new UploadServiceAsync(this);
            this.prepareToReleaseCurrentProtocolAsync = new PrepareToReleaseCurrentProtocolAsync(this);
            this.refreshConfiguration = new RefreshConfiguration(this);
            this._removeProjectCompare = new RemoveProjectCompare(this);
            this.pauseConnect = new PauseConnectService(this);
            this.continueConnect = new ContinueConnectService(this);
            this.downloadService = new DownloadService(this);
            this.downloadServiceAsync = new DownloadServiceAsync(this);
            this.systemGetTopologyTableToPrint = new SystemGetTopologyTableToPrint(this);


            // The partial transfer information object is created with the services, with this
            // brick as its owner.
            this.partialTransferAllowed = new PartialTransferInfo(this);

            this.connectService = new ConnectService(this);
            this.disconnectService = new DisconnectService(this);
            this.getUserConnectionInfo = new GetUserConnectionInfoService(this);
            this.setUserConnectionInfo = new SetUserConnectionInfoService(this);

            this.getImportExportFormat = new GetImportExportFormat(this);
            this.import = new Import(this);
            this.export = new Export(this);
            this.exportLoaderData = new ExportLoaderData(this);
            this.importLoaderData = new ImportLoaderData(this);
            this.importPS2Data = new ImportPS2Data(this);
            this.exportGraphicalTerminalData = new ExportGraphicalTerminalData(this);
            this.importGraphicalTerminalData = new ImportGraphicalTerminalData(this);
            this.importConversionData = new ImportConversionData(this);

            this.commandPanelDisplayService = new CommandPanelDisplayService(this);

            this.systemStartAcquisition = new SystemStartAcquisition(this);
            this.systemStopAcquisition = new SystemStopAcquisition(this);
            this.systemConfigureScope = new SystemConfigureScope(this);
            this.systemGetScopeData = new SystemGetScopeData(this);
            this.systemForceTriggerStart = new SystemForceTriggerStart(this);
            this.systemForceTriggerStop = new SystemForceTriggerStop(this);

            this.scopeSynchroService = new ScopeSynchroService(this);

            this.parametersManagerServices = new SystemParametersManagerServices(this);
            this.topologyService = new SystemTopologyService(this);
            this.heartBeatService = new HeartBeatService(this);
            this.manageItemListService = new ManageItemListService(this);
            this.goOnlineService = new GoOnlineService(this);

            this.wizardService = new WizardRegistrationService(this);

            this.compareInstanceDataService = new RENLAVO.SysDev.System.CompareInstanceData(this);
            this.getInstanceDataService = new RENLAVO.SysDev.System.GetInstanceData(this);
            this.getUIMessengerService = new GetUIMessengerService(this);
            this.isProcessDataModified = new IsProcessDataModified(this);
            this.onlineCompareService = new OnlineCompare(this);
            this.notifyComTimeoutService = new NotifyCommunicationTimeoutService(this);
            this.checkIsServiceAuthorizedService = new CheckIsServiceAuthorized(this);
            this.editTopologyService = new EditTopologyService(this);
            this.getDtmTag = new GetDtmTag(this);
            this.setDtmTag = new SetDtmTag(this);
            this.onLockDataSet = new RENLAVO.SysDev.System.OnLockDataSet(this);
            this.getCetControlInterfaceDescription = new GetCetControlInterfaceDescription(this);
            this.getCetControlDtmProfile = new GetCetControlDtmProfile(this);
            this.setFrameCallbackService = new RENLAVO.SysDev.System.SetFrameCallbackService(this);
            #endregion
        }

        #region LoadContext

        /// <summary>
        /// Reads the context element after the base class: the PM folder's file contents, the DE
        /// folder's file paths, the printable hierarchy file and the command panel files. Each data
        /// folder may be a plain directory or an entry inside a zipped data folder.
        /// </summary>
        protected override void OnLoadContext(XmlElement elementContext)
        {
            base.OnLoadContext(elementContext);

            // With no context element only the base handling runs, so the topology lists, the
            // print path and the command panel map stay empty.
            if (elementContext == null)
            {
                return;
            }

            IDictionary<string, IList<string>> attributes;

            XmlNode topologyFilesNode = elementContext.SelectSingleNode("TopologyFiles");

            //PM
            attributes = Utilities._GetXmlNodeAttributesValues(topologyFilesNode, "PMFolder", new string[] { "folder" });
            // Only the first PMFolder folder attribute is read; an empty list skips the PM buffers
            // completely.
            if (attributes["folder"].Count > 0)
            {
                string folder = attributes["folder"][0];

                string absolutePath = null;
                bool bIspathExist = false;
                // In a zipped data folder the existence check is done on the zip file instead of
                // the directory.
                if (this.kernel != null && this.kernel.FilesManager.DataFolderZipped)
                {
                    string dirPath = this.kernel.GetFullAbsoluteDataPath(null, folder);
                    // Cuts the path just after the first "data" and turns it into the zip file
                    // name: "C:\App\data\Topology\PM" becomes "C:\App\data", then
                    // "C:\App\data.zip".
                    bIspathExist = File.Exists(dirPath.Remove(dirPath.IndexOf("data") + 4).Replace(@"data", "data.zip"));
                }
                else
                {
                    absolutePath = this.kernel.GetFullAbsoluteDataPath(null, folder);
                    bIspathExist = Directory.Exists(absolutePath);
                }

                #region (!) beware of GetFiles which doesn't guarantee the order of the files between 2 systems

                if (bIspathExist)
                {
                    // The zipped and plain branches return different kinds of file list, but both
                    // are combined with absolutePath below.
                    string[] files = null;
                    if (this.kernel != null && this.kernel.FilesManager.DataFolderZipped)
                    {
                        absolutePath = this.kernel.GetFullAbsoluteDataPath(null, folder);
                        files = this.kernel.FilesManager.GetAbsoulteDataPathFromZip(absolutePath);
                    }
                    else
                    {
                        // Directory.GetFiles returns full paths, and Path.Combine returns its
                        // second argument unchanged when that argument is rooted, so fileName is
                        // then simply the file's path.
                        files = Directory.GetFiles(absolutePath);
                    }
                    foreach (string file in files)
                    {
                        string fileName = Path.Combine(absolutePath, file);
                        string stringBuffer = string.Empty;

                        if (this.kernel != null)
                        {
                            // The buffer holds the file's text as returned by the files manager;
                            // with no kernel an empty string is added, so each listed file gives
                            // exactly one buffer entry.
                            stringBuffer = this.kernel.FilesManager.BuildStringReader(fileName);
                        }

                        this.topologyFiles.pmDataBuffers.Add(stringBuffer);
                    }
                }

                #endregion
            }

            //DE
            attributes = Utilities._GetXmlNodeAttributesValues(topologyFilesNode, "DEFolder", new string[] { "folder" });
            // The DEFolder is handled the same way as the PMFolder, except that only file paths
            // are kept; the dependencies engine loads them later in LoadPMAndDE.
            if (attributes["folder"].Count > 0)
            {
                string folder = attributes["folder"][0];
                string absolutePath = null;
                bool bIspathExist = false;
                if (this.kernel != null && this.kernel.FilesManager.DataFolderZipped)
                {
                    string dirPath = this.kernel.GetFullAbsoluteDataPath(null, folder);
                    bIspathExist = File.Exists(dirPath.Remove(dirPath.IndexOf("data") + 4).Replace(@"data", "data.zip"));
                }
                else
                {
                    absolutePath = this.kernel.GetFullAbsoluteDataPath(null, folder);
                    bIspathExist = Directory.Exists(absolutePath);
                }
                #region (!) beware of GetFiles which doesn't guarantee the order of the files between 2 systems

                if (bIspathExist)
                {
                    string[] files = null;
                    if (this.kernel != null && this.kernel.FilesManager.DataFolderZipped)
                    {
                        absolutePath = this.kernel.GetFullAbsoluteDataPath(null, folder);
                        files = this.kernel.FilesManager.GetAbsoulteDataPathFromZip(absolutePath);
                    }
                    else
                    {
                        files = Directory.GetFiles(absolutePath);
                    }
                    foreach (string file in files)
                    {
                        string fileName = Path.Combine(absolutePath, file);

                        // The paths are stored in list order; the dependencies engine loads them
                        // in this same order.
                        this.topologyFiles.dependenciesFiles.Add(fileName);
                    }
                }

                #endregion
            }

            //PrintableHierarchy
            XmlElement printableHierarchyFileUI = elementContext.SelectSingleNode("PrintableHierarchyFile") as XmlElement;
            // Resolved against this brick's data folder; LoadDataInLinkedBricks hands the path to
            // the print manager. It stays empty when the element is absent.
            if (printableHierarchyFileUI != null)
                this.printableHierarchyFilePath = this.kernel.GetFullAbsoluteDataPath(this, printableHierarchyFileUI.GetAttribute("file"));

            //CommandPanels
            XmlNode commandPanelFilesNode = elementContext.SelectSingleNode(_CommandPanelFilesXmlNodePath) as XmlElement;
            // Only a CommandPanelFiles node with children is read; without it just the main
            // command panel is set up in InitializeCommandPanels.
            if ((commandPanelFilesNode != null) && commandPanelFilesNode.HasChildNodes)
            {
                attributes = Utilities._GetXmlNodeAttributesValues(
                    commandPanelFilesNode,
                    _CommandPanelFileXmlNodeName,
                    new string[] { _CommandPanelGuiIdXmlAttributeName, _CommandPanelFilePathXmlAttributeName });

                // The guiId list sets the loop count, and the configurationFilePath list is
                // indexed in parallel, so both attributes are expected on every CommandPanelFile
                // entry.
                int count = attributes[_CommandPanelGuiIdXmlAttributeName].Count;
                for (int index = 0; index < count; ++index)
                {
                    // Dictionary.Add throws on a duplicate guiId, so each command panel id may
                    // appear only once in the context.
                    this.commandPanelFilePaths.Add(
                        attributes[_CommandPanelGuiIdXmlAttributeName][index],
                        this.kernel.GetFullAbsoluteDataPath(this, attributes[_CommandPanelFilePathXmlAttributeName][index]));
                }
            }
        }

        #endregion

        #region Initializing

        /// <summary>
        /// Order matters: the GUI views must be loaded before functional properties are set on
        /// their panels, and the functions must be registered before the device view and command
        /// panels that display them are initialized.
        /// </summary>
        protected override void Initializing()
        {
            base.Initializing();

            // The GUI manager gets the help port and the Environment parameters manager before any
            // view is loaded.
            this.guiManager.SetHelpManagerPort(this.helpManagerPort);

            this.guiManager.SetExtraDataParametersManager(this.extraDataParametersManager);

            // The panels and views of the device (dialog boxes and views become graphical services of their id).
            this.guiManager.LoadGraphicalViews(this.ownerUI, File.ReadAllText(this.kernel.GetFullAbsoluteDataPath(null, "data/GUIManager/GUIViews.xml")));

            this.RetrieveTopologyFiles();
            this.RegisterToAttributesChanges();

            // Runs after the context is loaded, so printableHierarchyFilePath is already resolved
            // when it reaches the print manager.
            this.LoadDataInLinkedBricks();

            this.RegisterCreateTopologyServices();
            this.RegisterUpdateToplogyServices();
            this.RegisterFactorySettings();
            this.RegisterMacroConfigurations();
            this.RegisterUCServices();
            this.RegisterRefreshConfigurationService();
            this.RegisterSelectPrintableData();
            this.RegisterIdentifyInformationService();

            // Each of these calls depends on functions registered just above, for example
            // CommandPanelDisplay and the wizard set.
            this.InitializeDeviceView(this.ownerUI);
            this.InitializeIdentificationPanel(this.ownerUI);
            this.InitializeCommandPanels(this.ownerUI);
            this.InitializeDevicePMTree();

            // Decides scopeSupported from the Environment model; the PM tree is set before it.
            this.InitializeScope();

            this.InitializeWizards();

            // The remove-project-compare function and the Configuration and Observe entries are
            // registered last, after the panels that host them exist.
            this.RegisterRemoveProjectCompareService();
            this.RegisterDeviceViewFunctions();
        }

        #region Private Method

        /// <summary>
        /// Hands this brick to the parameter list and fault panels as their SYSTEM_DEVICE_BRICK
        /// functional property.
        /// </summary>
        private void InitializeParametersList()
        {
            this.guiManager.SetFunctionalProperty(OwnerUI, ParameterListPanelId, "SYSTEM_DEVICE_BRICK", this);
            this.guiManager.SetFunctionalProperty(OwnerUI, FaultPanelId, "SYSTEM_DEVICE_BRICK", this);
        }

        /// <summary>
        /// Gives the device view panel, its status bar and the toolbar the attributes, managers and
        /// file paths they read, then lets the base class build the view once all of them are in
        /// place.
        /// </summary>
        protected override void InitializeDeviceView(OwnerUI ownerUI)
        {
            // Adding the DeviceViewPanel --ShowHide
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceViewPanel", "ShowHideIdentificationArea", this.showHideIdentificationArea);
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceViewPanel", IS_PS3_FDT_INFORMATION_ID_NAME, this.isPS3Fdt);
            // The function manager given here is the same one the registration methods fill, so
            // the view shows those functions.
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceViewPanel", "FunctionManager", this.functionManager);

            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceViewPanel", "SYSTEM_DEVICE", this);
            // --

            // Adding the DeviceViewPanel.StatusBarPanel functional properties
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceView.StatusBarPanel", "ENVIRONMENT_PM", this.extraDataParametersManager);
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceView.StatusBarPanel", "KERNEL", this.kernel);
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceView.StatusBarPanel", "DEPENDENCIES_ENGINE", this.dependenciesEngine);
            // The status bar's dependency file is resolved in this brick's own data folder.
            this.guiManager.SetFunctionalProperty(ownerUI, "DeviceView.StatusBarPanel", "DEPENDENCIES_FILE", this.kernel.GetFullAbsoluteDataPath(this, "DeviceStatusBar.GUI.DE.xml"));
            // --

            // Adding Toolbar global functional property
            this.guiManager.SetFunctionalProperty(ownerUI, TOOLBAR_PANEL_ID,
            "ABSOLUTE_BIN_PATH", this.Kernel.GetFullAbsoluteBinPath("."));

            // The toolbar gets the Environment parameters manager by its PMId rather than by
            // reference.
            this.guiManager.SetFunctionalProperty(ownerUI, TOOLBAR_PANEL_ID,
                "EXTRADATA_PM_ID", this.ExtraDataParametersManager.PMId);
            // -- 

            // Initialisation du commandPanelDisplayService.
            this.commandPanelDisplayService.Initialize(null, this.functionManager.functionsProvider);

            // Service command panel display.
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "CommandPanelDisplay",
                "CommandPanelDisplay");

            // Initializing the device view
            base.InitializeDeviceView(ownerUI);
        }

        /// <summary>
        /// Gives the topology tab of the device view the function manager; subclasses may override
        /// this to add more.
        /// </summary>
        protected virtual void InitializeIdentificationPanel(OwnerUI deviceViewOwnerUI)
        {
            this.guiManager.SetFunctionalProperty(
                deviceViewOwnerUI,
                _IdentificationPanelGuiId,
                _IdentificationPanelFunctionsManagerGuiPropertyId,
                this.FunctionManager);
        }

        /// <summary>
        /// The main command panel gets its owner, an INITIALIZE command with no argument and the
        /// function manager. Every other panel in commandPanelFilePaths gets the owner and
        /// INITIALIZE, and each listed panel, the main one included when listed, then gets
        /// CONFIGURE with its file path.
        /// </summary>
        protected virtual void InitializeCommandPanels(OwnerUI commandPanelOwnerUI)
        {
            // To satisfy the main command panel requirements we must pass an initialize command the factory
            // to create the functions panel and also the services manager.

            // Main command panel. 
            this.guiManager.SetFunctionalProperty(
                commandPanelOwnerUI,
                _MainCommandPanelGuiId,
                _CommandPanelArchitectureElementOwnerFunctionalPropertyId,
                this);

            // The INITIALIZE command is sent with a null value.
            this.guiManager.SetFunctionalProperty(
                commandPanelOwnerUI,
                _MainCommandPanelGuiId,
                _CommandPanelInitializeCommandFunctionalPropertyId,
                null);

            this.guiManager.SetFunctionalProperty(
                commandPanelOwnerUI,
                _MainCommandPanelGuiId,
                _CommandPanelFunctionsManagerFunctionalPropertyId,
                this.FunctionManager);

            // Others command panels.
            foreach (KeyValuePair<string, string> commandPanelFilePathsItem in this.commandPanelFilePaths)
            {
                // Main command panel is already initialized.
                if (!commandPanelFilePathsItem.Key.Equals(_MainCommandPanelGuiId))
                {
                    this.guiManager.SetFunctionalProperty(
                        commandPanelOwnerUI,
                        commandPanelFilePathsItem.Key,
                        _CommandPanelArchitectureElementOwnerFunctionalPropertyId,
                        this);

                    this.guiManager.SetFunctionalProperty(
                        commandPanelOwnerUI,
                        commandPanelFilePathsItem.Key,
                        _CommandPanelInitializeCommandFunctionalPropertyId,
                        null);
                }

                // Configure the created; configuration file is "xml regroupper".
                this.guiManager.SetFunctionalProperty(
                    commandPanelOwnerUI,
                    commandPanelFilePathsItem.Key,
                    _CommandPanelConfigureCommandFunctionalPropertyId,
                    commandPanelFilePathsItem.Value);
            }
        }

        /// <summary>
        /// The wizard service is initialized even when the port is null; the wizard function is
        /// registered only when the port already exists at this point.
        /// </summary>
        protected virtual void InitializeWizards()
        {
            this.wizardService.Initialize(this.wizardManagerPort);

            // The function opening the wizard pane, which shows the wizard set registered on it.
            if (this.wizardManagerPort != null)
            {
                this.functionManager.RegisterFunctionService(this.deviceId + "Functions", this.WizardSetId, _WizardPanelGuiId);
            }
        }

        /// <summary>
        /// The help and wizard managers' ports are not required before the system device initializes: the system device registers
        /// its help and its wizard set once they are initialized (with the parameters managers holding their models).
        /// </summary>
        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
            base.PortInitialized(consumedPortId, initializedFunctionalPort);
            if (consumedPortId == "HelpManager")
            {
                // The DTM's help: its help model (the topic of each display id) and its help menu (the help file of each display id).
                this.helpManagerPort.RegisterHelp(this,
                    File.ReadAllText(this.kernel.GetFullAbsoluteDataPath(this, "Help.PM.xml")),
                    File.ReadAllText(this.kernel.GetFullAbsoluteDataPath(this, "HelpMenu.xml")));
            }
            else if (consumedPortId == _WIZARDMANAGER_PORT_NAME)
            {
                // Initializes the wizard service again now that the wizard manager port is
                // available.
                this.wizardService.Initialize(this.wizardManagerPort);
            }
        }

        #region IWizardProvider

        /// <summary>
        /// The system device's wizard: the creation of the topology (a configuration of the wizard manager's model).
        /// </summary>
        public string WizardSetId
        {
            // Also used as the function id registered in InitializeWizards, binding this id to the
            // wizard panel.
            get { return "CreateTopologyWizard"; }
        }

        /// <summary>
        /// The wizard starts the topology's edition, in creation mode; it finishes once the drive is chosen.
        /// </summary>
        public void OnBeforeAction(global::System.ComponentModel.CancelEventArgs cancelArgs, CommonDomain.WizardManager.Common.ACTIONTYPE actionType, string pageId, params object[] userData)
        {
            // Init opens the edit in creation mode, so Temp is not overwritten from Current and
            // the wizard pages edit Temp as it stands.
            if (actionType == CommonDomain.WizardManager.Common.ACTIONTYPE.Init)
            {
                this.PrepareForEditTopology(true);
            }
            else if (actionType == CommonDomain.WizardManager.Common.ACTIONTYPE.Finish)
            {
                // As the topology dialog's OK, Finish is refused until the drive is chosen (Topology_OK_Button_State).
                cancelArgs.Cancel = this.ExtraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value").AsString() != bool.TrueString;
            }
        }

        /// <summary>
        /// Finish applies the topology the wizard's pages edited, the island and its avatars configured as the topology dialog's
        /// OK marks them (054 IslandTopologyPanel.ClickingButtonOK); Cancel leaves the current topology as it was.
        /// </summary>
        public object[] OnAfterAction(CommonDomain.WizardManager.Common.ACTIONTYPE actionType, string pageId, params object[] userData)
        {
            // Only Finish has an effect here; every other action type returns userData unchanged.
            if (actionType == CommonDomain.WizardManager.Common.ACTIONTYPE.Finish)
            {
                const string states = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#";
                // The three states are set before ApplyTopology, so the topology update sees the
                // island and avatars as configured.
                this.ExtraDataParametersManager.GetAttribute(states + "DTM_STATE").ChangeFrom(this, "ISLAND_AVATAR_CONFIGURED", true);
                this.ExtraDataParametersManager.GetAttribute(states + "ISLAND_CONFIGURED").ChangeFrom(this, true, true);
                this.ExtraDataParametersManager.GetAttribute(states + "AVATAR_CONFIGURED").ChangeFrom(this, true, true);
                // Copies Temp to New, updates the modules and copies New to Current, as
                // ApplyTopology describes.
                this.ApplyTopology(true);
            }
            return userData;
        }

        #endregion

        /// <summary>
        /// Registers the edit topology dialog under "SystemFunctions" and gives it the Topology
        /// parameters manager, this brick and the mode "Update"; the observer user level disables
        /// this function.
        /// </summary>
        private void RegisterUpdateToplogyServices()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "EditTopologyDialog",
                "EditTopologyDialogService");

            // Functional properties for the dialog.
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "EditTopologyDialog",
                "TOPOLOGY_PM", this.parametersManager);
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "EditTopologyDialog",
                "SYSTEM_DEVICE", this);

            // Update mode.
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "EditTopologyDialog",
                "MODE", "Update");
        }

        /// <summary>
        /// Same wiring as the update dialog, but with mode "Create"; FdtDtmContextTopologyCreated
        /// hides this function once a topology exists.
        /// </summary>
        private void RegisterCreateTopologyServices()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "CreateTopologyDialog",
                "CreateTopologyDialog");

            // Functional properties for the dialog.
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "CreateTopologyDialog",
                "TOPOLOGY_PM", this.parametersManager);
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "CreateTopologyDialog",
                "SYSTEM_DEVICE", this);

            // Creation mode.
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "CreateTopologyDialog",
                "MODE", "Create");
        }

        private void RegisterIdentifyInformationService()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "IdentifyInformation",
                "IdentifyInformation");
        }

        /// <summary>
        /// The dialog receives this brick as SYSTEM_DEVICE, through which it can reach
        /// GetFactorySettings and ApplyFactorySettings.
        /// </summary>
        private void RegisterFactorySettings()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "SetFactorySettings",
                "SetFactorySettingsScreen");

            // This functional property will be used to get back the device factory setting dialog that will call upon user action.
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "SetFactorySettingsScreen", "SYSTEM_DEVICE", this);
        }

        /// <summary>
        /// Same pattern as the factory settings, for the macro configurations dialog.
        /// </summary>
        private void RegisterMacroConfigurations()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "SetMacroConfigurations",
                "SetMacroConfigurationsScreen");

            // This functional property will be used to get back the device macro configurations dialog that will call upon user action.
            this.guiManager.SetFunctionalProperty(this.OwnerUI, "SetMacroConfigurationsScreen", "SYSTEM_DEVICE", this);
        }

        /// <summary>
        /// The function id and the GUI id are both the service's Id.
        /// </summary>
        private void RegisterRefreshConfigurationService()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.refreshConfiguration.Id,
                this.refreshConfiguration.Id);
        }
        private void RegisterRemoveProjectCompareService()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this._removeProjectCompare.Id,
                this._removeProjectCompare.Id);
        }

        private void RegisterDeviceViewFunctions()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "Configuration",
                "DeviceViewPanel");

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "Observe",
                "DeviceViewPanel");
        }

        private void RegisterSelectPrintableData()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                "SelectPrintableData",
                "SelectPrintableData");
        }

        /// <summary>
        /// Connect, disconnect and identify are registered with their service ids in the
        /// "SystemFunctions" group.
        /// </summary>
        private void RegisterUCServices()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.connectService.Id,
                this.connectService.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.disconnectService.Id,
                this.disconnectService.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.identifyService.Id,
                this.identifyService.Id);
        }

        /// <summary>
        /// Registers the import and export services, including the loader, PS2 and conversion data
        /// variants, each under its own Id.
        /// </summary>
        private void InitializeImportExportServices()
        {
            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.import.Id,
                this.import.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.export.Id,
                this.export.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.importLoaderData.Id,
                this.importLoaderData.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.exportLoaderData.Id,
                this.exportLoaderData.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.importPS2Data.Id,
                this.importPS2Data.Id);

            this.functionManager.RegisterFunctionService(
                this.deviceId + "Functions",
                this.importConversionData.Id,
                this.importConversionData.Id);
        }

        /// <summary>
        /// Adds this brick's parameters manager to the device PM tree when one exists, then calls
        /// SetDevicesPM.
        /// </summary>
        private void InitializeDevicePMTree()
        {
            if (this.parametersManager != null)
            {
                string path = string.Empty;

                // The tree path is "<slot>,<deviceId>": with SlotId null it is ",System"; with
                // SlotId "3" it is "3,System".
                if (this.SlotId != null)
                {
                    path += this.SlotId;
                }

                path += ",";
                path += this.deviceId;

                this.devicePMTree.SetElement(path, this.deviceId, this.parametersManager);
                this.SetDevicesPM();
            }
        }

        /// <summary>
        /// scopeSupported becomes true only when the Environment manager has a ScopeDataPM model
        /// with a ScopeConfig configuration; otherwise it is left as it was.
        /// </summary>
        protected override void InitializeScope()
        {
            if (this.ExtraDataParametersManager != null)
            {
                IModel scopeDataModel = this.ExtraDataParametersManager.GetModel("ScopeDataPM");
                if(scopeDataModel != null)
                {
                    IConfiguration scopeDataConfiguration = scopeDataModel.GetConfiguration("ScopeConfig");
                    if (scopeDataConfiguration != null)
                    {
                        this.scopeSupported = true;
                    }
                }
            }
        }

        #endregion
        #endregion

        #endregion

        #region Releasing

        /// <summary>
        /// Drops the saved data, closes and deletes the temporary mode-change file, detaches the
        /// three attribute handlers added in LoadEnvironmentPM, and releases the panels before the
        /// base class.
        /// </summary>
        protected override void Releasing()
        {
            this.SavedData = null;

            // The stream is closed first because it was opened with FileShare.None; File.Delete
            // would fail while it is still open.
            if (File.Exists(this.tempFilePath))
            {
                if (this.tempfileStream != null)
                {
                    this.tempfileStream.Close();
                    this.tempfileStream = null;
                }
                File.Delete(this.tempFilePath);
            }

            // Each handler is detached only when its attribute was found, matching the attach done
            // in LoadEnvironmentPM.
            if (this.isSynchroMode != null)
                this.isSynchroMode.ValueChanged -= OnSynchronizationChanged;

            if(this.userLevelAtt != null)
                this.userLevelAtt.ValueChanged -= userLevelAtt_ValueChanged;

            if (this.allowModificationAttr != null)
                this.allowModificationAttr.ValueChanged -= OnAllowModificationChanged;

            // Release the command panels.
            this.ReleaseCommandPanels();

            // Release the identification panel.
            this.ReleaseIdentificationPanel();

            base.Releasing();
        }

        #endregion

        #region CheckConsistencyAlgorythm

        /// <summary>
        /// Reads the "ComponentsDatas" value, runs the consistency checker on it and builds an RTF
        /// report shown in a modal dialog. Codes below 100 are fatal errors that prohibit every
        /// function and make the method return false; higher codes are warnings. It returns true at
        /// once in the IsPS3FDT case.
        /// </summary>
        public bool CheckConsistencyAlgorythm()
        {
            bool errorPresent = false, xmlError = false;
            String attributePath;
            IAttribute errorMsg;

            StringBuilder ErrorMsgContent = new StringBuilder();
            // RTF header with a Courier New font and a two-entry color table; below, \cf2 selects
            // the second entry for errors and \cf1 the first for warnings.
            ErrorMsgContent.AppendLine("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Courier New;}}\\fs20\n");
            ErrorMsgContent.AppendLine("{\\colortbl;\n \\red255\\green158\\blue61;\n \\red255\\green0\\blue0;}");

			if (this.IsPS3FDT())
            {
                return true;
            }
            
            // A null value is reported as Error 000 with the EC_000 message; a value that fails to
            // parse is reported the same way below.
            string objectData = this.kernel.ReadPS3DBValueFromRoot("ComponentsDatas");
            if (objectData == null)
            {
                #region Error 000, can not read PS3 db

                attributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConsistencyErrorMessages|ATB#EC_000";
                errorMsg = this.extraDataParametersManager.GetAttribute(attributePath);

                ErrorMsgContent.AppendLine("{\\pard \\cf2 \\b Error 000 :\\b0  \\par}");
                ErrorMsgContent.AppendLine(errorMsg.AsString());
                ErrorMsgContent.Append("}");

                errorPresent = true;
                xmlError = true;
                #endregion
            }

            // Created even on error so the checks below can share one flow; it is only loaded when
            // no error has been found yet.
            Consistency.XmlDocumentCom document = new Consistency.XmlDocumentCom();
            if (errorPresent == false)
            {
                try
                {
                    document.LoadXml(objectData);
                }
                catch (Exception)
                {
                    #region Error 000, can not read PS3 db

                    attributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConsistencyErrorMessages|ATB#EC_000";
                    errorMsg = this.extraDataParametersManager.GetAttribute(attributePath);

                    ErrorMsgContent.AppendLine("{\\pard \\cf2 \\b Error 000 :\\b0  \\par}");
                    ErrorMsgContent.AppendLine(errorMsg.AsString());
                    ErrorMsgContent.Append("}");

                    errorPresent = true;
                    xmlError = true;
                    #endregion
                }
            }
            // errors.hasErrors covers warnings too, so a warnings-only run shows the dialog but
            // keeps errorPresent false and returns true.
            if (errorPresent == false)
            {
                Consistency.ConsistencyChecker checker = new Consistency.ConsistencyChecker();
                Consistency.ErrorList errors = checker.CheckConsistency(document);

                if (errors.hasErrors)
                {
                    xmlError = true;
                    XmlDocument errorsXml = new XmlDocument();
                    errors.DumpToXml(errorsXml);

                    foreach (XmlNode node in errorsXml.DocumentElement.GetElementsByTagName("Error"))
                    {
                        string errorHeader;
                        // The code is parsed as an integer: "42" gives a fatal error that sets
                        // errorPresent, "105" gives a warning. A code that is not numeric makes
                        // int.Parse throw.
                        if (int.Parse(node.Attributes["code"].Value) < 100)
                        {
                            errorPresent = true;
                            errorHeader = "{\\pard \\cf2 \\b Error " + node.Attributes["code"].Value + " :\\b0  \\par}";
                        }
                        else
                        {
                            errorHeader = "{\\pard \\cf1 \\b Warning " + node.Attributes["code"].Value + " :\\b0  \\par}";
                        }

                        // Each code's message template comes from the Environment attribute
                        // EC_<code>, for example ATB#EC_42.
                        attributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConsistencyErrorMessages|ATB#EC_" + node.Attributes["code"].Value;
                        errorMsg = this.extraDataParametersManager.GetAttribute(attributePath);

                        ErrorMsgContent.AppendLine(errorHeader);
                        ErrorMsgContent.AppendLine("{\\pard ");

                        XmlNodeList args = node.ChildNodes;
                        // The message is formatted with the argument values taken from the error's
                        // child nodes; with two or three arguments they are wrapped in RTF bold.
                        // Four or more arguments match no case and append no message text.
                        switch (args.Count)
                        {
                            case 0:
                                ErrorMsgContent.Append(errorMsg.AsString());
                                break;
                            case 1:
                                ErrorMsgContent.Append(string.Format(errorMsg.AsString(), args[0].Attributes["value"].Value));
                                break;
                            case 2:
                                ErrorMsgContent.Append(string.Format(errorMsg.AsString(),
                                    "\\b " + args[0].Attributes["value"].Value + " \\b0",
                                    "\\b " + args[1].Attributes["value"].Value + " \\b0"));
                                break;
                            case 3:
                                ErrorMsgContent.Append(string.Format(errorMsg.AsString(),
                                    "\\b " + args[0].Attributes["value"].Value + " \\b0",
                                    "\\b " + args[1].Attributes["value"].Value + " \\b0",
                                    "\\b " + args[2].Attributes["value"].Value + " \\b0"));
                                break;
                        }
                        ErrorMsgContent.Append(" \\par}");
                        ErrorMsgContent.AppendLine("{\\pard  \\par}");
                    }
                    ErrorMsgContent.Append("}");
                }
            }
            // The full RTF is stored in the ConsistencyError attribute before the modal dialog
            // opens, so it stays there after the dialog closes.
            if (xmlError)
            {
                attributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConsistencyErrorMessages|ATB#ConsistencyError";
                errorMsg = this.extraDataParametersManager.GetAttribute(attributePath);
                errorMsg.ChangeFromString(this, ErrorMsgContent.ToString());

                // A bare Form is sized to the error panel and shown modally; the call blocks until
                // the user closes it.
                Form errorPopup = new Form();
                Panels.ErrorDialogPanel myErrorPopup = new Panels.ErrorDialogPanel(ErrorMsgContent.ToString(), errorPopup);
                myErrorPopup.Dock = DockStyle.Fill;
                errorPopup.Size = myErrorPopup.Size;
                errorPopup.Controls.Add(myErrorPopup);

                errorPopup.ShowDialog();
            }
            // if fatal error, we lock all the functions
            if (errorPresent)
            {
                // Only fatal errors, those with a code below 100 or Error 000, lock all functions.
                this.functionManager.ProhibitAllFunctions();
            }
            return (!errorPresent);
        }

        /// <summary>
        /// False when the kernel has no informations manager; otherwise it reads the isPS3Fdt
        /// attribute fetched in LoadEnvironmentPM.
        /// </summary>
        public bool IsPS3FDT()
        {
            if (this.kernel.InformationsManager == null)
            {
                return false;
            }

            return isPS3Fdt.AsBoolean();
        }

        #endregion

        #region private

        #region GUI data

        /// <summary>
        /// After the base release it removes the tabs' attribute provider for this device,
        /// unregisters this owner UI from the GUI manager and removes the "SystemFunctions"
        /// toolbar.
        /// </summary>
        protected override void ReleaseDeviceView()
        {
            base.ReleaseDeviceView();

            // Removing the GUI on the tabs.
            this.Kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.RemoveAttributeProvider", new object[] { this.deviceId, parametersManager });

            this.guiManager.SetFunctionalProperty("UNREGISTER_CLIENT#" + this.deviceId, new object[] { this.ownerUI.UIOwnerId });

            // Removing Toolbar global functional property
            this.guiManager.SetFunctionalProperty(OwnerUI, TOOLBAR_PANEL_ID,
                "REMOVE_TOOLBAR",
                this.deviceId + "Functions");
            // --
        }

        /// <summary>
        /// Has no steps in this class; subclasses that add to the identification panel release it
        /// here.
        /// </summary>
        protected virtual void ReleaseIdentificationPanel()
        {
        }

        /// <summary>
        /// Secondary panels get RELEASE first, and the main panel is released last.
        /// </summary>
        protected virtual void ReleaseCommandPanels()
        {
            // Others command panels.
            foreach (KeyValuePair<string, string> commandPanelFilePathsItem in this.commandPanelFilePaths)
            {
                // Main command panel will be released after since it is the one that holds in charge the renderer panel.
                if (!commandPanelFilePathsItem.Key.Equals(_MainCommandPanelGuiId))
                {
                    this.guiManager.SetFunctionalProperty(
                        this.OwnerUI,
                        commandPanelFilePathsItem.Key, 
                        _CommandPanelReleaseCommandFunctionalPropertyId,
                        null);
                }
            }

            // Main command panel.
            this.guiManager.SetFunctionalProperty(
                this.OwnerUI,
                _MainCommandPanelGuiId,
                _CommandPanelReleaseCommandFunctionalPropertyId,
                null);
        }

        #endregion

        #region Load Data in linked bricks

        /// <summary>
        /// Gives the print manager the printable hierarchy path read in OnLoadContext, which stays
        /// empty when the context did not name one.
        /// </summary>
        protected override void LoadDataInLinkedBricks()
        {
            base.LoadDataInLinkedBricks();

            // Settings the print manager datas.
            this.printManager.SetPrintableDataHierarchy(this.printableHierarchyFilePath);
        }

        #endregion
        #endregion

        #region Load models and dependencies

        /// <summary>
        /// Loads the Environment model, then the Topology parameters from the resource files, the
        /// context's PM buffers and the saved PM data in that order, so later loads can change
        /// earlier values. Then it gives the dependencies engine both managers and loads the DE
        /// folder files before the resource dependencies.
        /// </summary>
        protected override void LoadPMAndDE()
        {
            //Load the factory PM
            LoadEnvironmentPM();

            //load the current conf PM
            if (this.parametersManager != null)
            {
                // Load the ressource PM file
                foreach (string currentResourceFilePath in this.parametersManagerModelFiles)
                {
                    // Each resource model file is loaded under this device's id.
                    this.parametersManager.LoadModelFromResource(this.deviceId, currentResourceFilePath, null);
                }

                // System modification
                this.parametersManager.LoadModelsFromFiles(null, this.topologyFiles.pmDataBuffers);

                // The buffers are emptied and nulled once loaded, so this method depends on
                // OnLoadContext having filled them and can consume them only once.
                this.topologyFiles.pmDataBuffers.Clear();
                this.topologyFiles.pmDataBuffers = null;

                // Reading SavedData decompresses a fresh copy; only its parameters manager models
                // node is loaded here, while the module data is applied later in UpdateTopology.
                XmlElement savedData = this.SavedData;
                if (savedData != null)
                {
                    XmlNode savedPMData = savedData.SelectSingleNode(_SavedDatasParametersManagerModelsDatasXPath);
                    if (savedPMData != null)
                    {
                        this.parametersManager.LoadModelFromResource(null, savedPMData.OuterXml);
                    }
                }
            }

            // Load devices dependencies
            if (this.dependenciesEngine != null)
            {
                // Register attribute providers
                if (this.parametersManager != null)
                    this.dependenciesEngine.RegisterAttributeProvider(this.parametersManager);
                // Both managers must be registered before any dependency file is loaded so that
                // the engine can resolve their attributes.
                if (this.extraDataParametersManager != null)
                    this.dependenciesEngine.RegisterAttributeProvider(this.extraDataParametersManager);

                // Inform Dependencies engine of value grid
                for (int i = 0, count = this.topologyFiles.dependenciesFiles.Count; i < count; ++i)
                {
                    // The DE folder files are loaded in the order the context scan produced.
                    this.dependenciesEngine.LoadDependenciesFile(this.topologyFiles.dependenciesFiles[i], true);
                }
				
				// Load resource dependencies
                foreach (string currentResourceFilePath in this.dependenciesEngineFiles)
                {
                    // Resource dependency files are loaded after the DE folder files, under this
                    // device's id.
                    this.dependenciesEngine.LoadDependencies(this.deviceId, currentResourceFilePath, true, null);
                }

                // The path list is cleared only when a dependencies engine exists; without one it
                // keeps its entries.
                this.topologyFiles.dependenciesFiles.Clear();
                this.topologyFiles.dependenciesFiles = null;
            }
        }


        /// <summary>
        /// Loads the Environment PM.
        /// </summary>
        private void LoadEnvironmentPM()
        {
            // Load extra parameters parameters manager
            if (this.extraDataParametersManager != null)
            {
                // Environment.PM.xml is read from this device's data folder, then the attributes
                // below are fetched from it.
                string ressourcesEnvironmentPMPath = this.kernel.GetFullAbsoluteDataPath(this, "Environment.PM.xml");
                this.ExtraDataParametersManager.LoadModelFromResource(this.deviceId, ressourcesEnvironmentPMPath, null);

                // These attribute references are kept in fields and read or changed later, for
                // example by IsPS3FDT, NotifyDomainAdded and the device view setup.
                isPS3Fdt = this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsPS3Fdt");
                frameSupportsReconcileAttr =
                    this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsFrameSupportsReconcile");
                showHideIdentificationArea = this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ShowHideIdentificationArea");
                editingMode = this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#EditingMode");
                // Editing mode changes switch all functions between suspended and restored through
                // OnEditingModeChanged.
                editingMode.ValueChanged += this.OnEditingModeChanged;

                #region DataSetState
                dataSetState = this.extraDataParametersManager.GetAttribute(DATASET_STATE_PATH);
                #endregion

                #region ControlParam

                this.controlParamAttr = this.extraDataParametersManager.GetAttribute(controlParametersPath);

                #endregion


                // Synchonized attribute
                this.isSynchroMode = (EnumAttribute<uint>)this.ExtraDataParametersManager.GetAttribute(_SynchronizedAttributeParametersManagerPath);

                // The synchronized attribute is optional: a missing one simply leaves
                // isInSynchroMode at false.
                if (this.isSynchroMode != null)
                {
                    this.isSynchroMode.ValueChanged += OnSynchronizationChanged;
                }

                // User Level
                this.userLevelAtt = this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#ProjectInformation|PRM#UserInformation|ATB#UserLevel");
                
                // UserLevel, AllowModification and DtmMode are required: a missing attribute
                // throws ArgumentNullException and stops the load.
                if(this.userLevelAtt == null)
                {
                    throw new ArgumentNullException(string.Format(
                        "{0} attribute is missing in the Enviornment model", "MDL#Environment|CFG#ProjectInformation|PRM#UserInformation|ATB#UserLevel"));
                }

                this.userLevelAtt.ValueChanged += this.userLevelAtt_ValueChanged;
                // Called once by hand so the kernel gets the model's initial user level without
                // waiting for a change.
                this.userLevelAtt_ValueChanged(null, this.userLevelAtt);
   
                //Allow Modification
                this.allowModificationAttr = this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AllowModification");

                if (this.allowModificationAttr == null)
                {
                    throw new ArgumentNullException(string.Format(
                        "{0} attribute is missing in the Enviornment model", "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AllowModification"));
                }

                if (this.allowModificationAttr != null)
                {
                    // Attached after the user level handler has run once; an initial "observer"
                    // level has already written false into this attribute.
                    this.allowModificationAttr.ValueChanged += this.OnAllowModificationChanged;
                }

                // DTM Mode
                IAttribute attrib = this.extraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmMode");
                if (attrib == null)
                {
                    throw new ArgumentNullException(string.Format(
                        "{0} attribute is missing in the Enviornment model", "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmMode"));
                }

                // As with the user level, the handler is attached and then called once to apply
                // the model's initial mode to the kernel.
                attrib.ValueChanged += this.dtmModeAttr_ValueChanged;
                this.dtmModeAttr_ValueChanged(null, attrib);
            }
        }

        /// <summary>
        /// Gets called when the dtmModeAttr value changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="attribute"></param>
        private void dtmModeAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Maps the attribute text to the kernel's mode: "BLOCKED_MODE" gives BlockedMode,
            // while "DIRECT_MODE" and any other value give DirectMode.
            string value = attribute.AsString();
            KernelInterfaces.Architecture.DtmMode mode;

            switch (value)
            {
                case "DIRECT_MODE":
                    mode = KernelInterfaces.Architecture.DtmMode.DirectMode;
                    break;
                case "BLOCKED_MODE":
                    mode = KernelInterfaces.Architecture.DtmMode.BlockedMode;
                    break;
                default:
                    mode = KernelInterfaces.Architecture.DtmMode.DirectMode;
                    break;
            }

            this.kernel.DtmMode = mode;
        }

        /// <summary>
        /// Gets called when the userLevel value changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="attribute"></param>
        private void userLevelAtt_ValueChanged(object sender, IAttribute attribute)
        {
            // Get the new userLevel
            string value = attribute.AsString();
            // Maps the attribute text to the kernel's user level; the value is case sensitive, so
            // "Observer" falls to the default branch.
            KernelInterfaces.Architecture.UserLevel userLevel;

            switch (value)
            {
                // Observer disables the edit topology dialog and forces AllowModification to false
                // in the kernel, the panels and the attribute, which also runs
                // OnAllowModificationChanged.
                case "observer":
                    userLevel = KernelInterfaces.Architecture.UserLevel.Observer;

                    // Disable functions related to necessary minimum level.
                    this.functionManager.DisableFunctions(new string[] {
                        "EditTopologyDialog" });

                    // Makes sure that no modification will be possible on the user level observer.
                    this.kernel.AllowModification = false;

                    if(this.guiManager != null)
                    {
                        this.guiManager.ChangeAllPanelsModificationState(this.kernel.AllowModification);
                    }

                    if (this.allowModificationAttr != null)
                    {
                        this.allowModificationAttr.ChangeFrom(this, false);
                    }
                    break;
                case "operator":
                    userLevel = KernelInterfaces.Architecture.UserLevel.Operator;
                    break;
                case "maintenance":
                    userLevel = KernelInterfaces.Architecture.UserLevel.Maintenance;
                    break;
                case "planningEngineer":
                    userLevel = KernelInterfaces.Architecture.UserLevel.PlanningEngineer;
                    break;
                // An unknown text such as "admin" maps to Observer in the kernel, but the function
                // disabling and the modification lock above run only for the exact text
                // "observer".
                default:
                    // if user level is unknown set it to observer
                    userLevel = KernelInterfaces.Architecture.UserLevel.Observer;
                    break;
            }

            // Written after the switch, so the kernel gets the new level after the observer branch
            // has locked modifications.
            this.kernel.UserLevel = userLevel;
        }

        /// <summary>
        /// Copies the attribute's value to the kernel and to every panel's modification state,
        /// skipping whichever of the two is not available.
        /// </summary>
        private void OnAllowModificationChanged(object sender, IAttribute attribute)
        {
            bool value = attribute.AsBoolean();

            if(this.kernel != null)
                this.kernel.AllowModification = value;

            if(this.guiManager != null)
                this.guiManager.ChangeAllPanelsModificationState(value);
        }

        #region RetrieveTopologyFiles

        protected void RetrieveTopologyFiles()
        {
        }

        #endregion

        #endregion

        #region TopologyService Methods

        /// <summary>
        /// 
        /// Start here all device bricks
        /// 
        /// </summary>
        public override void Start()
        {
            // Captured before base.Start so the topology creation runs only when the brick was not
            // already started at entry.
            bool wasLoaded = this.BrickIsAlreadyStarted;

            base.Start();

            if (!wasLoaded)
                this.StartTopologyCreation();
        }

        /// <summary>
        /// Covers data loaded after the brick was started: the topology is created then if no
        /// update has initialized it yet.
        /// </summary>
        protected override void OnPostLoadData()
        {
            if (this.BrickIsAlreadyStarted && !this.isTopologyInitialized)
                this.StartTopologyCreation();
        }

        /// <summary>
        /// When saved data exists it rebuilds the modules from it: Current is copied to New and
        /// Temp, Current is emptied so that every module in New counts as an addition, then
        /// UpdateTopology loads them and New is copied back into Current. Both hierarchy label ids
        /// are then set to the Topology DeviceName attribute.
        /// </summary>
        private void StartTopologyCreation()
        {
            XmlElement savedData = this.SavedData;
            // Reads a fresh decompressed copy of the saved data; without saved data only the
            // labels below are set.
            if (savedData != null && !savedData.Equals(string.Empty))
            {
                // Copy the saved data in these configurations
                this.CopyConfigurationFromCurrentToNew();
                // The topology as last edited (Temp), which the device modules' parameters managers read their slot from.
                this.PrepareForEditTopology(false);

                // Clean current configuration in order to update the system
                IConfiguration tmpConfiguration = this.parametersManager.GetElement(
                    "MDL#Topology|CFG#System_Current") as IConfiguration;
                // Emptying every sub configuration of System_Current below makes the comparison in
                // UpdateTopology report each module listed in New as one to add.
                if (tmpConfiguration != null)
                {
                    IList<IConfiguration> subConfigurations = tmpConfiguration.GetSubConfigurations();
                    foreach (IConfiguration subConfiguration in subConfigurations)
                    {
                        this.CleanCurrentConfiguration(subConfiguration);
                    }
                }

                // Make the update
                this.UpdateTopology();

                // Copy the new configurations in the current ones
                this.CopyConfigurationFromNewToCurrent();
            }

            // ------------------- GUI
            string pmId = this.ParametersManager.PMId;
            // Builds the path pmId, MDL#Topology, CFG#DeviceIdentificationData, ATB#DeviceName for
            // the device label of the factory settings hierarchy.
            string modelPath = ElementPath._CreateNode("MDL", "Topology");
            string configurationPath = ElementPath._CreateNode("CFG", "DeviceIdentificationData");
            string attributePath = ElementPath._CreateNode("ATB", "DeviceName");
            string pm_path = ElementPath._CreatePathFromNodes(new string[] { pmId, modelPath, configurationPath, attributePath });
            this.FactorySettingsGroupHierarchyDeviceLabelId = pm_path;

            // The same path is built again for the macro configurations label, so both hierarchies
            // show the same DeviceName.
            string pmId1 = this.ParametersManager.PMId;
            string modelPath1 = ElementPath._CreateNode("MDL", "Topology");
            string configurationPath1 = ElementPath._CreateNode("CFG", "DeviceIdentificationData");
            string attributePath1 = ElementPath._CreateNode("ATB", "DeviceName");
            string pm_path1 = ElementPath._CreatePathFromNodes(new string[] { pmId1, modelPath1, configurationPath1, attributePath1 });
            this.MacroConfigurationsGroupHierarchyDeviceLabelId = pm_path1;
        }

        /// <summary>
        /// Copies System_Current into System_New, with ModelCopier mapping names that contain
        /// "Current" to "New".
        /// </summary>
        private void CopyConfigurationFromCurrentToNew()
        {
            // Parameters manager
            IModel sourceModel = this.parametersManager.GetModel("Topology");

            // Configuration source
            IConfiguration destConfiguration = this.GetTopologyConfiguration(sourceModel, "New");
            IConfiguration sourceConfiguration = this.GetTopologyConfiguration(sourceModel, "Current");

            // Copy the current configurations in the new ones
            ModelCopier copier = new ModelCopier();
            copier.SourceKeyword = "Current";
            copier.DestinationKeyword = "New";

            copier.CopyConfiguration(sourceConfiguration, destConfiguration);
        }

        /// <summary>
        /// Copies System_New back into System_Current; the local names are swapped, but the copy
        /// runs from New to Current as the keywords show.
        /// </summary>
        private void CopyConfigurationFromNewToCurrent()
        {
            // Parameters manager
            IModel sourceModel = this.parametersManager.GetModel("Topology");

            // Configuration source
            IConfiguration sourceConfiguration = this.GetTopologyConfiguration(sourceModel, "Current");
            IConfiguration destConfiguration = this.GetTopologyConfiguration(sourceModel, "New");

            // Copy the new configurations in the current ones
            ModelCopier copier = new ModelCopier();
            copier.SourceKeyword = "New";
            copier.DestinationKeyword = "Current";

            copier.CopyConfiguration(destConfiguration, sourceConfiguration);
        }

        /// <summary>
        /// Returns null when the model has no configuration with the built name.
        /// </summary>
        private IConfiguration GetTopologyConfiguration(IModel topologyModel, string configurationType)
        {
            string configurationName = this.BuildSystemConfigurationName(configurationType);
            return topologyModel.GetConfiguration(configurationName);
        }

        /// <summary>
        /// Overrides the base method with an empty body, so the base class's attribute
        /// subscriptions are not made for this brick.
        /// </summary>
        protected override void RegisterToAttributesChanges()
        {
        }

        /// <summary>
        /// "Current" gives "System_Current", "Temp" gives "System_Temp", "New" gives "System_New".
        /// </summary>
        private string BuildSystemConfigurationName(string configurationType)
        {
            return "System_" + configurationType;
        }

        /// <summary>
        /// Empties every attribute of every parameter and resets both module lists to "{}" in this
        /// configuration and, recursively, in all its sub configurations.
        /// </summary>
        private void CleanCurrentConfiguration(IConfiguration configuration)
        {
            // Clear parameters values.
            IList<IParameter> parameters = configuration.GetParameters();
            foreach (IParameter parameter in parameters)
            {
                Dictionary<string, IExtendedAttribute> attributes = parameter.GetAttributes();
                if (attributes != null)
                {
                    foreach (IExtendedAttribute attribute in attributes.Values)
                    {
                        // Each value is changed to an empty string with the extra flag set to
                        // true.
                        attribute.ChangeFromString(this, "", true);
                    }
                }
            }

            // Clear temporary topology informations don't change the order (cf update topology).
            configuration.GetAttribute("DeviceModuleToLoad").ChangeFromString(this, "{}", true);
            configuration.GetAttribute("AdditionalModulesToLoad").ChangeFromString(this, "{}", true);
            
            // Recursive operations.
            IList<IConfiguration> subConfigurations = configuration.GetSubConfigurations();
            foreach (IConfiguration subConfiguration in subConfigurations)
            {
                this.CleanCurrentConfiguration(subConfiguration);
            }
        }

        #endregion

        #region SaveData

        /// <summary>
        /// Writes the Topology model data once, inside the first device's iteration, then one
        /// DeviceData element per loaded device brick and one AdditionalModuleData element per
        /// additional module, and finally resets the data set state to NO_DEVICE_STATUS. With no
        /// device bricks loaded, no model data element is written.
        /// </summary>
        protected override void DoSave(XmlElement deviceDataElement)
        {
            XmlDocument document = deviceDataElement.OwnerDocument;
            // Turned off after the first device, so the model data is written only once.
            bool generatePMData = true;

            foreach (IDeviceBrick device in this.loadedDeviceBricks.Values)
            {
                if (generatePMData)
                {
                    // Generate element which contain model data.
                    XmlElement parameterManagerDataElement = document.CreateElement(_ParametersManagerDataNodeName);
                    parameterManagerDataElement.SetAttribute(
                        _ParametersManagerDataVersionAttributeName,
                        _ParametersManagerDataVersionAttributeDefaultValue);

                    // The Topology model's data is stored as the inner XML of the parameters
                    // manager data element, tagged with its version attribute.
                    string pmData = this.parametersManager.SaveModelData("Topology");
                    parameterManagerDataElement.InnerXml = pmData;
                    deviceDataElement.AppendChild(parameterManagerDataElement);

                    //Remove automatically calculated Supported value
                    XmlElement xmlParent = deviceDataElement;
                    // The search for SupportedValues props starts two levels up when that ancestor
                    // is an element; otherwise it searches only this device's data element.
                    if (deviceDataElement.ParentNode != null)
                    {
                        if (deviceDataElement.ParentNode.ParentNode != null)
                        {
                            XmlElement xmlElement = deviceDataElement.ParentNode.ParentNode as XmlElement;
                            if (xmlElement != null)
                            {
                                xmlParent = xmlElement;
                            }
                        }
                    }
                    IList<XmlElement> paramList = new List<XmlElement>();
                    // Matches every Prop element with valueId="SupportedValues" at any depth below
                    // xmlParent.
                    foreach (XmlElement param in xmlParent.SelectNodes(".//Prop[@valueId=\"SupportedValues\"]"))
                    {
                        paramList.Add(param);
                    }
                    // The matches are collected first and removed afterwards so the document is
                    // not changed while the node list is being enumerated.
                    foreach (XmlElement param in paramList)
                    {
                        param.ParentNode.RemoveChild(param);
                    }
                }

                //Generate the device data
                XmlElement temporaryDeviceDataElement = document.CreateElement(_DeviceDataNodeName);
                // Each device's element carries its module's FullId, which
                // UpdateModulesFromSavedData uses as the key to give the data back to the same
                // module.
                deviceDataElement.AppendChild(temporaryDeviceDataElement);

                // The cast assumes every registered brick is a DeviceBrick whose architecture
                // owner is an IModule.
                IModule module = (IModule)((DeviceBrick)device).ArchitectureOwner;
                temporaryDeviceDataElement.SetAttribute("deviceId", module.FullId);

                // Save device bricks which has been added since last ArchitectureConfiguration event.
                module.Save(temporaryDeviceDataElement);

                generatePMData = false;
            }

            // Save additional modules.
            foreach (IAdditionalModule additionalModule in this.loadedAdditionalModules.Values)
            {
                // Generate the additional module data.
                XmlElement temporaryDeviceDataElement = document.CreateElement("AdditionalModuleData");
                deviceDataElement.AppendChild(temporaryDeviceDataElement);

                // Additional modules are keyed by FullId as well, read back through
                // "./DeviceData/AdditionalModuleData".
                temporaryDeviceDataElement.SetAttribute("additionalModuleId", additionalModule.FullId);

                // Save device bricks which has been added since last ArchitectureConfiguration event.
                additionalModule.Save(temporaryDeviceDataElement);
            }

			//modified
			this.dataSetState.ChangeFrom(this, NO_DEVICE_STATUS);
		}

        #endregion

        #region RegisterDevice

        /// <summary>
        /// Adds the brick under its DeviceId; a second brick with an id already present is ignored,
        /// so the first one registered is kept.
        /// </summary>
        public void RegisterDevice(IDeviceBrick newDevice)
        {
            string deviceId = newDevice.DeviceId;

            if (!this.loadedDeviceBricks.ContainsKey(deviceId))
            {
                this.loadedDeviceBricks.Add(deviceId, newDevice);
            }
        }

        #endregion

        #region UnregisterDevice

        /// <summary>
        /// Detaches the brick from its parent by passing nulls to SetSubDevice before dropping it;
        /// removing an id that is not registered does nothing.
        /// </summary>
        public void UnregisterDevice(IDeviceBrick deviceToUnregister)
        {
            string deviceId = deviceToUnregister.DeviceId;

            // Unlinking the device from its subdevice.
            IDeviceBrick parentDevice = deviceToUnregister.ParentDevice;

            if (parentDevice != null)
            {
                parentDevice.SetSubDevice(null, deviceId, null);
            }

            this.loadedDeviceBricks.Remove(deviceId);
        }

        #endregion

        #region RegisterAdditionalModule

        /// <summary>
        /// Same rule as RegisterDevice: the first module registered under an id is kept.
        /// </summary>
        public void RegisterAdditionalModule(IAdditionalModule newModule)
        {
            string moduleId = newModule.AdditionalModuleId;

            if (!this.loadedAdditionalModules.ContainsKey(moduleId))
            {
                this.loadedAdditionalModules.Add(moduleId, newModule);
            }
        }

        #endregion

        #region UnregisterAdditionalModule

        /// <summary>
        /// Detaches the module from its associated device, then drops it from the registry.
        /// </summary>
        public void UnregisterAdditionalModule(IAdditionalModule moduleToUnregister)
        {
            string moduleId = moduleToUnregister.AdditionalModuleId;

            // Unlinking the additional module from its device
            IDeviceBrick parentDevice = moduleToUnregister.AssociatedDevice;

            if (parentDevice != null)
            {
                parentDevice.SetAdditionalModule(moduleId, null);
            }

            this.loadedAdditionalModules.Remove(moduleId);
        }
        #endregion

        #region UpdateTopology

        /// <summary>
        /// Object-typed overload that ignores its argument and runs UpdateTopology.
        /// </summary>
        private void UpdateTopology(object obj)
        {
			this.UpdateTopology();
        }

        /// <summary>
        /// Compares System_New with System_Current to build the lists of modules to remove and add,
        /// unloads and loads them through the modules manager, links and initializes the new
        /// bricks, then reloads the translations and notifies listeners. Functions stay disabled
        /// and notifications off during the update; with ModeChangingBetweenStandardAndExpert set,
        /// every module's data is saved before the update and loaded back after it.
        /// </summary>
        public void UpdateTopology()
        {
            this.updateTopologyInProgress = true;

            // Configuration is disabled for the length of the update and enabled again at the end,
            // except in the IsPS3FDT case.
            if (!this.IsPS3FDT())
                this.FunctionManager.DisableFunctions(new string[] { "Configuration" });

            this.functionManager.EnableNotifications(false);

            XmlDocument savedModuleDatas = null;
            XmlDocument savedKernelContextData = null;
            string tempPath = string.Empty;
            if (this.ModeChangingBetweenStandardAndExpert)
            {

                #region SaveData

                // The save is only attempted when the states manager allows the Save function; the
                // SaveRequested condition is raised only while the modules data is taken.
                if (this.kernel.StatesManager.FunctionCanBeLaunched(ArchitectureLayer.Architecture.States.Functions.Save))
                {
                    this.kernel.StatesManager.ChangeCondition(ArchitectureLayer.Architecture.States.Conditions.SaveRequested, true);

                    try
                    {
                        // The data is taken only once the kernel has reached the Normal state;
                        // otherwise savedModuleDatas stays null.
                        if (this.kernel.StatesManager.WaitForState(ArchitectureLayer.Architecture.States.States.Normal))
                        {
                            savedModuleDatas = this.Kernel.ModulesManager.SaveModulesData();
                        }
                    }
                    catch (Exception)
                    {
                        // A failed save is reported as a fatal error, and the update goes on
                        // without the saved data.
                        this.kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Fatal, "error while saving the data");
                    }

                    this.kernel.StatesManager.ChangeCondition(ArchitectureLayer.Architecture.States.Conditions.SaveRequested, false);
                }
                // The temporary file is named after the kernel's SystemTag inside the user's temp
                // folder, for example "<temp>\MySystem" for the tag "MySystem".
                string path = Path.GetTempPath();
                tempPath = this.kernel.SystemTag;
                this.tempFilePath = Path.Combine(path, tempPath);
                // A file left by an earlier mode change is closed and loaded so its module data
                // can be applied after this update.
                if (File.Exists(this.tempFilePath))
                {
                    if (this.tempfileStream != null)
                    {
                        this.tempfileStream.Close();
                        this.tempfileStream = null;
                    }
                    savedKernelContextData = new XmlDocument();
                    // External references are not resolved while this file is loaded.
                    savedKernelContextData.XmlResolver = null;
                    savedKernelContextData.Load(this.tempFilePath);
                }

                #endregion
            }

            #region CalculateModificationsToUpdateTopology

            IModel topoModel = this.parametersManager.GetModel("Topology");
            IConfiguration newConfig = topoModel.GetConfiguration("System_New");
            IConfiguration currentConfig = topoModel.GetConfiguration("System_Current");

            Dictionary<string, string> toRemove = new Dictionary<string, string>();
            Dictionary<string, string> toAdd = new Dictionary<string, string>();

            // Each top-level slot of New is compared with the Current sub configuration of the
            // same slot, for example "Slot1_New" with "Slot1_Current".
            foreach (IConfiguration config in newConfig.GetSubConfigurations())
            {
                IConfiguration currentSlotCfg = currentConfig.GetSubConfiguration(_BuildSlotId(config.Id) + "_Current");
                AnalyzeConfigurations(string.Empty, currentSlotCfg, config, ref toRemove, ref toAdd);
            }


            #endregion


            // Sending Topology service "BeforeTopologyUpdate" to the System device
            this.kernel.ServicesManager.ExecuteInternalService(
                "TopologyService",
                new object[] { TopologyServiceType.BeforeTopologyUpdate, toRemove, toAdd });

            #region UpdateTheDynamicModules

            // Only the keys of the remove list, the device and "|ADD#" module paths, are passed as
            // module ids to unload.
            List<string> moduleIds = new List<string>();

            foreach (string biosId in toRemove.Keys)
            {
                moduleIds.Add(biosId);
            }

            // Both builders return null when nothing is to be added.
            string updatedDynamicModule = this.CreateModuleDocument(toAdd);
            string updatedDynamicContext = this.CreateContextDocument(toAdd);


            // The modules manager is called only when something is removed or added; otherwise the
            // loaded modules stay untouched.
            if ((moduleIds.Count != 0) || (updatedDynamicModule != null))
            {
                // Update call.
                this.kernel.ModulesManager.UpdateDynamicModules(moduleIds, updatedDynamicModule, updatedDynamicContext);
                this.functionManager.EnableNotifications(false);
            }

            #endregion

            #region UpdateTopology

            // Linking and saved-data loading run only when modules were added; an update that only
            // removed modules skips this part.
            if (updatedDynamicModule != null)
            {
                // Linking devices.
                foreach (IConfiguration deviceConfiguration in newConfig.GetSubConfigurations())
                {
                    // Starts with this brick as parent so that top-level devices become its sub
                    // devices.
                    this.LinkDevices(string.Empty, deviceConfiguration, this, toAdd);
                }

                #region SettingSavedDatasOnModules

                // Decides whether the added bricks are initialized and given the working protocol
                // after their data is loaded.
                bool initializeDevice = true;

                // Use the saved data.
                if ((this.SavedData == null) && !this.isTopologyInitialized)
                {
                    // With no saved data on the first update, the new bricks are only initialized;
                    // the null argument leaves their data untouched.
                    this.UpdateModulesFromSavedData(this.SavedData, toAdd, initializeDevice);
                }
                else if ((this.SavedData != null) && !this.isTopologyInitialized)
                {
                    // Cleanup the saved data.
                    initializeDevice = true;
                    // On the first update with saved data, the data is applied and then discarded
                    // so it is not applied again.
                    this.UpdateModulesFromSavedData(this.SavedData, toAdd, initializeDevice);
                    this.SavedData = null;
                }
                else if (this.ModeChangingBetweenStandardAndExpert)
                {
                    // Data from an earlier mode change is loaded back into every module first,
                    // without reinitializing the devices.
                    if (savedKernelContextData != null)
                    {
                        // The file's root holds compressed XML; it is decompressed and parsed
                        // before being loaded into the modules.
                        string saveKernelDataContent = savedKernelContextData.DocumentElement.InnerXml;
                        XmlDocument savedDatasDocument = new XmlDocument();
                        savedDatasDocument.InnerXml = CommonTools.IO.FilesManager.Decompress(saveKernelDataContent);
                        kernel.ModulesManager.LoadModulesData(savedDatasDocument);
                        initializeDevice = false;
                        this.UpdateModulesFromSavedData(this.SavedData, toAdd, initializeDevice);
                        this.SavedData = null;
                        savedKernelContextData = null;
                    }
                    // Data saved at the start of this update is loaded next and the devices are
                    // initialized; the same data is then written to the temp file for the next
                    // mode change.
                    if (savedModuleDatas != null)
                    {
                        string saveKernelDataContent = savedModuleDatas.DocumentElement.InnerXml;
                        XmlDocument savedDatasDocument = new XmlDocument();
                        savedDatasDocument.InnerXml = CommonTools.IO.FilesManager.Decompress(saveKernelDataContent);
                        kernel.ModulesManager.LoadModulesData(savedDatasDocument);
                        initializeDevice = true;
                        this.UpdateModulesFromSavedData(this.SavedData, toAdd, initializeDevice);
                        this.SavedData = null;
                        if (File.Exists(this.tempFilePath))
                        {
                            if (this.tempfileStream != null)
                            {
                                this.tempfileStream.Close();
                                this.tempfileStream = null;
                            }
                            File.Delete(this.tempFilePath);
                        }
                        // The fresh save replaces the old file, which is then held open
                        // exclusively until the next mode change or Releasing.
                        savedModuleDatas.Save(this.tempFilePath);
                        this.tempfileStream = new FileStream(this.tempFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                    }
                }
                else
                {
                    // Cleanup the saved data.
                    initializeDevice = true;
                    // Later updates apply whatever SavedData still holds and initialize the added
                    // bricks.
                    this.UpdateModulesFromSavedData(this.SavedData, toAdd, initializeDevice);
                }

                #endregion
            }

            #endregion

            // Notifications are turned back on before the new modules are post-initialized, so
            // their function changes reach the frame.
            this.functionManager.EnableNotifications(true);

            // Launching modules which has been added during the cycle from authorized to the current state.
            this.Kernel.ModulesManager.PostInitializeDynamicModules();

            // Skipped when the system has no sub devices, so the topology-created setup waits for
            // a topology that has devices.
            if (this.subDevices.Count != 0)
                this.TopologyUpdated();

			// Change language if the topology has changed
            this.m_isLoadingTranslations = true;
            // The flag is true only around Activate so IsLoadingTranslations lets listeners tell
            // language changes caused by a topology update from user changes.
            languagesManager.Activate();
            this.m_isLoadingTranslations = false;

            if (TopologyApplied != null)
                TopologyApplied();

            // The topology counts as initialized only after an update that added modules.
            if (updatedDynamicModule != null)
            {
                this.isTopologyInitialized = true;
            }
            
            // Sending Topology service "AfterTopologyUpdate" to the System device
            this.kernel.ServicesManager.ExecuteInternalService(
                "TopologyService",
                new object[] { TopologyServiceType.AfterTopologyUpdate, toRemove, toAdd });


            // The After notification is sent first, then the kernel is told the architecture
            // changed.
            this.Kernel.NotifyArchitectureUpdated();

            this.updateTopologyInProgress = false;

            if (controlParamAttr != null)
            {
                string value_topoCalc = controlParamAttr.AsString();
                // The flag is only ever switched on here: a non-empty ControlParameters value sets
                // it, and an empty one leaves it as it was.
                if (!this.kernel.IsControlInterfacePlus && !string.IsNullOrEmpty(value_topoCalc))
                {
                    this.kernel.IsControlInterfacePlus = true;
                }
            }

            if (!this.IsPS3FDT())
                this.FunctionManager.EnableFunctions(new string[] { "Configuration" });

            #region ResetParamGuiOnModeChange
            // The device view gets the current TopologyCreated value after every update.
            this.guiManager.SetFunctionalProperty("DeviceViewPanel", "TopologyChanged", TopologyCreated);
            if (this.ModeChangingBetweenStandardAndExpert)
            {
                // After a mode change the command panels are reloaded, and the flag is reset so
                // the next update runs normally.
                this.guiManager.SetFunctionalProperty("DeviceViewPanel", "RELOAD_COMMANDPANEL", "");
                this.ModeChangingBetweenStandardAndExpert = false;
            }
            #endregion
        }

        /// <summary>
        /// Builds a map from module FullId to its saved ModuleData element, then for each added id
        /// loads that module's data when a match exists. Device bricks are initialized and given
        /// the working protocol only when initializeDevice is true, while additional modules are
        /// always initialized.
        /// </summary>
        private void UpdateModulesFromSavedData(XmlElement savedData, Dictionary<string, string> toAddList, bool initializeDevice)
        {
            // Constructing dictionary of modules <moduleFullId, ModuleDatas> from saved data
            Dictionary<string, XmlElement> modulesToUpadte = null;

            // An empty or null saved element leaves the map null, so no data is loaded and only
            // the initialization below runs.
            if ((savedData != null) && !savedData.IsEmpty)
            {
                modulesToUpadte = new Dictionary<string, XmlElement>();
                // Expects saved data shaped as DoSave writes it: DeviceData elements with a
                // deviceId attribute nested in a DeviceData element.
                XmlNodeList deviceDataNodes = savedData.SelectNodes("./DeviceData/DeviceData");
                foreach (XmlElement deviceDataNode in deviceDataNodes)
                {
                    string deviceId = deviceDataNode.GetAttribute("deviceId");
                    XmlNodeList moduleDataNode = deviceDataNode.GetElementsByTagName("ModuleData");
                    // Only the first ModuleData found in each element is kept; a duplicate
                    // deviceId makes Dictionary.Add throw.
                    modulesToUpadte.Add(deviceId, (XmlElement)moduleDataNode[0]);

                }

                // Additional modules share the same map, keyed by their additionalModuleId
                // attribute.
                XmlNodeList additionalDataNodes = savedData.SelectNodes("./DeviceData/AdditionalModuleData");
                foreach (XmlElement additionalDataNode in additionalDataNodes)
                {
                    string additionalModuleId = additionalDataNode.GetAttribute("additionalModuleId");
                    XmlNodeList moduleDataNode = additionalDataNode.GetElementsByTagName("ModuleData");
                    modulesToUpadte.Add(additionalModuleId, (XmlElement)moduleDataNode[0]);

                }


            }  // if nothing saved, the modulesToUpadte will stay at null

            // Update the modules using the data and set the working protocol
            foreach (string id in toAddList.Keys)
            {
                // Ids in the add list that are neither a loaded brick nor a loaded additional
                // module are skipped.
                if (this.loadedDeviceBricks.ContainsKey(id))
                {
                    IDeviceBrick device = this.loadedDeviceBricks[id];

                    // Saved data is matched by the module's FullId, not by the topology path used
                    // as the add-list key.
                    if (modulesToUpadte != null)
                    {
                        IModule module = (IModule)((DeviceBrick)device).ArchitectureOwner;
                        string moduleId = module.FullId;
                        if (modulesToUpadte.ContainsKey(moduleId))
                        {
                            XmlElement savedDatas = modulesToUpadte[moduleId];

                            module.LoadData(savedDatas);
                        }
                    }
                    // The protocol is set right after InitializeDevice so the new device's
                    // services follow the current working protocol.
                    if (initializeDevice)
                    {
                        device.InitializeDevice(this);

                        this.SetProtocol(device);
                    }
                }

                else if (this.loadedAdditionalModules.ContainsKey(id))
                {
                    IAdditionalModule module = this.loadedAdditionalModules[id];

                    if (modulesToUpadte != null)
                    {
                        string moduleId = module.FullId;
                        if (modulesToUpadte.ContainsKey(moduleId))
                        {
                            XmlElement savedDatas = modulesToUpadte[moduleId];
                            module.LoadData(savedDatas);
                        }
                    }
                    // Additional modules are initialized whatever initializeDevice says.
                    module.InitializeModule();
                }
            }
        }

        /// <summary>
        /// Passes the working physical protocol to the device's UpdateDeviceServices; with no
        /// working protocol the device is left as it is.
        /// </summary>
        private void SetProtocol(IDeviceBrick device)
        {
            string activeProtoId = this.protocolsManager.GetWorkingPhysicalProtocol();

            string protocolId = this.protocolsManager.GetActiveProtocol();

            if (activeProtoId != null)
            {
                device.UpdateDeviceServices(activeProtoId);
            }
        }

        /// <summary>
        /// Subclasses can add steps; this class runs the topology-created setup.
        /// </summary>
        protected virtual void TopologyUpdated()
        {
            this.FdtDtmContextTopologyCreated();
        }

        #endregion

        #region LoadConversionModule

        /// <summary>
        /// Object-typed overload that ignores its argument and loads the conversion module.
        /// </summary>
        private void LoadConversionModule(object obj)
        {
            LoadConversionModule();
        }

        /// <summary>
        /// Builds a one-module topology and context for the conversion module and adds it through
        /// the modules manager with notifications off, which links its parameters manager to
        /// deviceConversionPMPort.
        /// </summary>
        public void LoadConversionModule()
        {
            this.functionManager.EnableNotifications(false);

            string conversionModuleDocument = this.CreateDeviceConversionModuleDocument();
            string conversionContextDocument = this.CreateDeviceConversionContextDocument();

            // Update call.
            this.kernel.ModulesManager.UpdateDynamicModules(null, conversionModuleDocument, conversionContextDocument);

            // Notifications are turned back on once the modules manager call has returned.
            this.functionManager.EnableNotifications(true);
        }

        #endregion

        #region UnloadConversionModule

        private void UnloadConversionModule(object obj)
        {
            this.UnloadConversionModule();
        }

        /// <summary>
        /// Unloads only the conversion module by its id, passing no document to add.
        /// </summary>
        public void UnloadConversionModule()
        {
            this.functionManager.EnableNotifications(false);

            // Removing modules id.
            List<string> moduleIds = new List<string>();
            moduleIds.Add(_DEVICE_CONVERSION_MODULE_ID);

            // Update call.
            this.kernel.ModulesManager.UpdateDynamicModules(moduleIds, null, null);

            this.functionManager.EnableNotifications(true);
        }

        #endregion

        /// <summary>
        /// Hides Configuration, DeepIdentify, Observe and Connect when IsPS3FDT is true; this
        /// handler does not show them again when the value turns false.
        /// </summary>
        private void OnIsPS3FdtStateChanged(object sender, IAttribute attribute)
        {
            // Receiving notifications is dangerous here because we ask the functionManager to reinit all the
            // functions which is sending notification and from the base controller to all the control panels
            // which is potentially overwriting their state.
            this.functionManager.EnableNotifications(false);

            // Reads the attribute again, so the check uses its value after the change.
            if (this.IsPS3FDT())
            {
                this.functionManager.HideFunctions(new string[] {
                            "Configuration", "DeepIdentify", "Observe", "Connect"});
            }
            this.functionManager.EnableNotifications(true);
        }

        /// <summary>
        /// Sets up the functions once a topology exists: it hides the creation functions, shows the
        /// settings and edit functions, disables RefreshConfiguration, applies each sub device's
        /// show and hide lists, and attaches the synchronization handlers. It stops early once
        /// TopologyCreated is true.
        /// </summary>
        protected void FdtDtmContextTopologyCreated()
        {
            // This method can be called only one time.
            if (TopologyCreated)
                return;

            // With no sub devices TopologyCreated stays false, so the setup below runs again on
            // the next call.
            if (this.SubDevices.Count > 0)
            {
                this.TopologyCreated = true;    
            }
            else
            {
                this.TopologyCreated = false; 
            }
            // Receiving notifications is dangerous here because we ask the functionManager to reinit all the
            // functions which is sending notification and from the base controller to all the control panels
            // which is potentially overwriting their state.
            this.FunctionManager.EnableNotifications(false);

            // Once a topology exists it can no longer be created, only edited.
            this.FunctionManager.HideFunctions(new string[]{"CreateTopologyDialog",
                                                 "DeepIdentify",
                                                 "IdentifyInformation"
                                                });

            this.FunctionManager.ShowFunctions(new string[]{"SetFactorySettings",
                                                  "SetMacroConfigurations",
                                                  "EditTopologyDialog",
                                                  "SelectPrintableData"
                                                                   });

            // RefreshConfiguration is enabled again only when a device switches to connected mode.
            this.FunctionManager.DisableFunctions(new string[] { "RefreshConfiguration" });
            IDeviceBrick deviceBrick;
            // Each sub device gives its own show and hide lists for the TopologyCreated phase.
            foreach (KeyValuePair<string, IDeviceBrick> deviceBricks in SubDevices)
            {
                deviceBrick = deviceBricks.Value;

                // Update show and hide functions.
                UpdateVibilityOfFunctions(deviceBrick, FdtDtmContextPhase.TopologyCreated);
            }

            // Version specific.
            this.SpecificFdtDtmcontextTopologyCreated();

            // Set communication 
            this.extraDataParametersManager.GetAttribute(_SynchronizedAttributeParametersManagerPath).
                ValueChanged += SwitchSynchronization;

            // The current synchronized DTM attribute is optional; when it is missing, Connect is
            // not tied to it.
            IAttribute FdtCurrentSyncDtmAttr = this.extraDataParametersManager.
                GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FDTSynchronizedDTM");

            if (FdtCurrentSyncDtmAttr != null)
                FdtCurrentSyncDtmAttr.ValueChanged += FDTCurrentSyncDtmChanged;

            this.FunctionManager.EnableNotifications(true);
        }

        /// <summary>
        /// Asks the brick for its function ids for the phase; when the result's first item is a
        /// string array, item 0 is shown and item 1 hidden. Connected mode then shows and enables
        /// RefreshConfiguration, and disconnected mode disables it.
        /// </summary>
        private void UpdateVibilityOfFunctions(IDeviceBrick brick, FdtDtmContextPhase phase)
        {
            object[] args = brick.ExecuteSynchronousDeviceService("GetFunctionsIdToHideOrShow", new object[] { phase });

            if ((args != null) && (args[0] is string[]))
            {
                FunctionManager.ShowFunctions((string[])args[0]);
                FunctionManager.HideFunctions((string[])args[1]);
            }

            if (phase == FdtDtmContextPhase.SwitchToConnectedMode)
            {
                FunctionManager.ShowFunctions(new string[] { "RefreshConfiguration" });
                FunctionManager.EnableFunctions(new string[] { "RefreshConfiguration" });
            }
            if (phase == FdtDtmContextPhase.SwitchToDisconnectedMode)
            {
                FunctionManager.DisableFunctions(new string[] { "RefreshConfiguration" });
            }

            // Configuration stays hidden in the IsPS3FDT case, whatever the device lists said.
            if (IsPS3FDT())
                FunctionManager.HideFunctions(new string[] { "Configuration" });
        }

        /// <summary>
        /// With the synchronized attribute at "Yes", every sub device switches to connected mode,
        /// Connect is disabled and Disconnect enabled; with any other value they switch to
        /// disconnected mode and the two are swapped.
        /// </summary>
        public void SwitchSynchronization(object sender, IAttribute synchronizedAttribute)
        {
            if (synchronizedAttribute.AsString() == _SynchronizedAttributeEnumYesId)
            {
                // Synchro YES
                foreach (KeyValuePair<string, IDeviceBrick> deviceBricks in this.SubDevices)
                {
                    this.UpdateVibilityOfFunctions(deviceBricks.Value, FdtDtmContextPhase.SwitchToConnectedMode);
                }
                this.FunctionManager.ChangeFunctionState("SystemFunctions", "Connect", "Status.enabled", "false");
                this.FunctionManager.ChangeFunctionState("SystemFunctions", "Disconnect", "Status.enabled", "true");

            }
            else
            {
                // Synchro NO
                foreach (KeyValuePair<string, IDeviceBrick> deviceBricks in this.SubDevices)
                {
                    // Execute base stuff.
                    object functionIdsArgsToSynchro = deviceBricks.Value.ExecuteSynchronousDeviceService("GetFunctionsIdToHideOrShow", new object[] { FdtDtmContextPhase.SwitchToDisconnectedMode });

                    this.UpdateVibilityOfFunctions(deviceBricks.Value, FdtDtmContextPhase.SwitchToDisconnectedMode);
                }
                this.FunctionManager.ChangeFunctionState(
                "SystemFunctions",
                "Connect",
                "Status.enabled",
                "true");
                this.FunctionManager.ChangeFunctionState("SystemFunctions", "Disconnect",
                    "Status.enabled", "false");
            }
        }

        /// <summary>
        /// Connect is enabled when no synchronized id is set, or when it equals this kernel's DTM
        /// id ignoring case, for example "ABC" against "abc"; otherwise another id holds the
        /// synchronization and Connect is disabled.
        /// </summary>
        private void FDTCurrentSyncDtmChanged(object sender, IAttribute fdtCurrentSyncDtmAttrib)
        {
            string currentSyncDtmValue = fdtCurrentSyncDtmAttrib.AsString();
            if (string.IsNullOrEmpty(currentSyncDtmValue))
            {
                // No context yet...
                this.FunctionManager.ChangeFunctionState("SystemFunctions", "Connect",
                    "Status.enabled", "true");
            }
            else
            {
                if (currentSyncDtmValue.Equals(
                    this.kernel.InformationsManager.GetDtmId(), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Current DTM is synchronized.
                    this.FunctionManager.ChangeFunctionState("SystemFunctions", "Connect",
                        "Status.enabled", "true");
                }
                else
                {
                    // Current DTM is not synchronized to others...
                    this.FunctionManager.ChangeFunctionState("SystemFunctions", "Connect",
                        "Status.enabled", "false");
                }
            }
        }

        private void SpecificFdtDtmcontextTopologyCreated()
        {
        }

        #region Factory Settings

        /// <summary>
        /// Gets back hierarchy of factory settings.
        /// </summary>
        /// <returns>Hierarchy of factory settings.</returns>
        public override string GetFactorySettings(IHierarchyDataProvidersCollector dataProvidersCollector)
        {
            // (! Warning) : Do not use .NET xml document this is an UTF16 based xml writer while the Factory Settings based on UTF8.
            StringBuilder groupsHierarchyContainer = new StringBuilder(_FactorySettingsHierarchyStringDefaultLength);

            // The hierarchy is written through an XmlWriter into a StringBuilder: the base result
            // is copied raw, or, when it is empty, an empty device root node is written instead.
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = Encoding.UTF8;
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.OmitXmlDeclaration = true;
            xmlWriterSettings.ConformanceLevel = global::System.Xml.ConformanceLevel.Document;

            // The writer is closed before the text is read back, so all output has been flushed
            // into the builder.
            XmlWriter xmlWriter = XmlWriter.Create(groupsHierarchyContainer, xmlWriterSettings);

            // Calling the service (they should all use the same xmlWriter that is why it is passed into the service).
            string baseHierarchy = base.GetFactorySettings(dataProvidersCollector);
            // An empty base hierarchy still produces a root start and end node, so the validation
            // below always has a document to check.
            if (string.IsNullOrEmpty(baseHierarchy))
            {
                MyGroupHierarchyBuilderTools.WriteDeviceGroupHierarchyRootNodeStart(this.MyFactorySettingsGroupHierarchyBuilderDataProvider, xmlWriter);
                MyGroupHierarchyBuilderTools.WriteDeviceGroupHierarchyRootNodeEnd(this.MyFactorySettingsGroupHierarchyBuilderDataProvider, xmlWriter);
            }
            else
            {
                xmlWriter.WriteRaw(baseHierarchy);
            }

            xmlWriter.Flush();
            xmlWriter.Close();

            // Checking xml against it's xsd schema.
            string[] xmlSchemas = new string[] {
                this.Kernel.GetFullAbsoluteDataPath(null, _FactorySettingsXsdPath) };

            // The validation handler state carries the message built from the format above;
            // problems are reported through that handler rather than returned.
            global::Tools.Xml.ValidationEventHandlerState eventHandlerState = new global::Tools.Xml.ValidationEventHandlerState();
            eventHandlerState.UserMessage = string.Format(
                CultureInfo.InvariantCulture,
                _ErrorMsgInvalidReturnedFactorySettingsXmlDocument, new object[]{
                    this.GetType().FullName, 
                    _FunctionNameGetFactorySettings,
                    _FactorySettingsXsdPath});

            XmlReaderSettings xmlReaderSettings = this.kernel.FilesManager.BuildXmlReaderSettings(
                xmlSchemas[0], eventHandlerState.ValidationEventHandler);

            // The reader validates against DD.SysDev.SGH.xsd with the handler created above.
            XmlReader xmlReader = XmlReader.Create(new StringReader(groupsHierarchyContainer.ToString()), xmlReaderSettings);

            // Reading to trigger schema validation.
            bool goOnReading = xmlReader.Read();
            // Reads the whole document once only to trigger the schema validation; nothing is kept
            // from it.
            while (goOnReading)
                goOnReading = xmlReader.Read();

            // Returns the text whatever the validation found.
            return groupsHierarchyContainer.ToString();
        }

        /// <summary>
        /// Null or empty input does nothing. Otherwise the settings are applied with the current
        /// synchronization state, "Yes" meaning synchronized, and ApplyActionService then runs on
        /// this device.
        /// </summary>
        public virtual void ApplyFactorySettings(string factorySettingsHierarchy)
        {
            if (!string.IsNullOrEmpty(factorySettingsHierarchy))
            {
                EnumAttribute<uint> isSynchroMode = (EnumAttribute<uint>)this.ExtraDataParametersManager.GetAttribute(_SynchronizedAttributeParametersManagerPath);
                bool IsSynchro = false;
                if (isSynchroMode.AsString() == _SynchronizedAttributeEnumYesId)
                {
                    IsSynchro = true;
                }
                this.ApplyFactorySettings(IsSynchro, factorySettingsHierarchy);
                // The values put back are applied as the action area's Apply does (written to the device when online).
                this.ExecuteSynchronousDeviceService("ApplyActionService", null);
            }
        }
        #endregion

        #region MacroConfigurations

        /// <summary>
        /// Gets back hierarchy of macro configurations.
        /// </summary>
        /// <returns>Hierarchy of macro configurations.</returns>
        public override string GetMacroConfigurations(IHierarchyDataProvidersCollector dataProvidersCollector)
        {
            // (! Warning) : Do not use .NET xml document this is an UTF16 based xml writer while the Macro Configurations based on UTF8.
            StringBuilder groupsHierarchyContainer = new StringBuilder(_MacroConfigurationsHierarchyStringDefaultLength);

            // Same writing and schema check as GetFactorySettings, using the macro configurations
            // data provider.
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = Encoding.UTF8;
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.OmitXmlDeclaration = true;
            xmlWriterSettings.ConformanceLevel = global::System.Xml.ConformanceLevel.Document;

            XmlWriter xmlWriter = XmlWriter.Create(groupsHierarchyContainer, xmlWriterSettings);

            // Calling the service (they should all use the same xmlWriter that is why it is passed into the service).
            string baseHierarchy = base.GetMacroConfigurations(dataProvidersCollector);
            if (string.IsNullOrEmpty(baseHierarchy))
            {
                MyGroupHierarchyBuilderTools.WriteDeviceGroupHierarchyRootNodeStart(this.MyMacroConfigurationsGroupHierarchyBuilderDataProvider, xmlWriter);
                MyGroupHierarchyBuilderTools.WriteDeviceGroupHierarchyRootNodeEnd(this.MyMacroConfigurationsGroupHierarchyBuilderDataProvider, xmlWriter);
            }
            else
            {
                xmlWriter.WriteRaw(baseHierarchy);
            }

            xmlWriter.Flush();
            xmlWriter.Close();

            // Checking xml against it's xsd schema.
            string[] xmlSchemas = new string[] {
                this.Kernel.GetFullAbsoluteDataPath(null, _MacroConfigurationsXsdPath) };

            global::Tools.Xml.ValidationEventHandlerState eventHandlerState = new global::Tools.Xml.ValidationEventHandlerState();
            eventHandlerState.UserMessage = string.Format(
                CultureInfo.InvariantCulture,
                _ErrorMsgInvalidReturnedMacroConfigurationsXmlDocument, new object[]{
                    this.GetType().FullName, 
                    _FunctionNameGetMacroConfigurations,
                    _MacroConfigurationsXsdPath});

            XmlReaderSettings xmlReaderSettings = this.kernel.FilesManager.BuildXmlReaderSettings(
                xmlSchemas[0], eventHandlerState.ValidationEventHandler);

            XmlReader xmlReader = XmlReader.Create(
                new StringReader(groupsHierarchyContainer.ToString()), xmlReaderSettings);

            // Reading to trigger schema validation.
            bool goOnReading = xmlReader.Read();
            while (goOnReading)
                goOnReading = xmlReader.Read();

            return groupsHierarchyContainer.ToString();
        }

        public virtual void ApplyMacroConfigurations(string macroConfigurationsHierarchy)
        {
            // Null or empty input does nothing; unlike factory settings, no ApplyActionService
            // call follows.
            if (!string.IsNullOrEmpty(macroConfigurationsHierarchy))
            {
                EnumAttribute<uint> isSynchroMode = (EnumAttribute<uint>)this.ExtraDataParametersManager.GetAttribute(_SynchronizedAttributeParametersManagerPath);
                bool IsSynchro = false;
                if (isSynchroMode.AsString() == _SynchronizedAttributeEnumYesId)
                {
                    IsSynchro = true;
                }
                this.ApplyMacroConfigurations(IsSynchro, macroConfigurationsHierarchy);
            }
        }

        #endregion

        #region Update topology

        /// <summary>
        /// Linking the devices using the configuration topology.
        /// </summary>
        /// <param name="parentPath">Topology config path of the new device.</param>
        /// <param name="deviceConfig">Configuration of the new device.</param>
        /// <param name="parentDevice">Parent device to add the new device on.</param>
        /// <param name="toAddList">List of the added modules.</param>
        private void LinkDevices(string parentPath, IConfiguration deviceConfig, IDeviceBrick parentDevice, Dictionary<string, string> toAddList)
        {
            // Adding the device and initializing it
            string newDevicePath = _BuildDevicePath(parentPath, deviceConfig.Id);
            // The topology path is also the brick's id, for example "DEV#Slot1" at the top level
            // and "DEV#Slot1$DEV#Slot2" one level down.
            string devId = newDevicePath;
            string slot = _BuildSlotId(deviceConfig.Id);

            // A path with no loaded brick is skipped together with its whole subtree and its
            // additional modules.
            if (this.loadedDeviceBricks.ContainsKey(devId))
            {
                IDeviceBrick device = this.loadedDeviceBricks[devId];
                // Only newly added bricks are attached to their parent; bricks that were already
                // linked keep their place.
                if (toAddList.ContainsKey(devId))
                {
                    parentDevice.SetSubDevice(slot, devId, device);
                }

                // Recursive operations
                foreach (IConfiguration newDeviceSubConfig in deviceConfig.GetSubConfigurations())
                {
                    // Sub configurations are linked with this brick as their parent, one level
                    // deeper in the path.
                    this.LinkDevices(newDevicePath, newDeviceSubConfig, device, toAddList);
                }

                // Add special operations
                ListOfStringsAttribute listOfAdditionalModulesDeviceToLoad = deviceConfig.GetAttribute("AdditionalModulesToLoad") as ListOfStringsAttribute;
                // Additional modules are attached to this brick when they are loaded and were just
                // added, under keys such as "DEV#Slot1|ADD#Opt".
                foreach (string moduleDeviceToLoad in listOfAdditionalModulesDeviceToLoad.Value)
                {
                    string moduleDeviceToLoadId = _BuilAddModulePath(newDevicePath, moduleDeviceToLoad);
                    if (this.loadedAdditionalModules.ContainsKey(moduleDeviceToLoadId) && toAddList.ContainsKey(moduleDeviceToLoadId))
                    {
                        IAdditionalModule addModules = this.loadedAdditionalModules[moduleDeviceToLoadId];
                        device.SetAdditionalModule(moduleDeviceToLoadId, addModules);
                    }
                }

            }
        }

        /// <summary>
        /// Returns null for an empty list. Otherwise it builds a Context element named after the
        /// kernel's domain and appends each module's module.context, with the dynamic id tag
        /// replaced by the module's topology path.
        /// </summary>
        private string CreateContextDocument(ICollection<KeyValuePair<string, string>> modulesList)
        {
            string contextDocumentReturned = null;

            if (modulesList.Count > 0)
            {
                // Preparing XMLdocument and added module nodes.
                XmlDocument contextDocument = new XmlDocument();
                XmlElement context = contextDocument.CreateElement("Context");
                contextDocument.AppendChild(context);
                context.SetAttribute("name", kernel.DomainId);
                
                string innerNode = context.InnerXml;

                foreach (KeyValuePair<string, string> modulePair in modulesList)
                {
                    // The context file is read from the module folder held in the list value, for
                    // example "Opt\module.context" for the value "Opt".
                    string moduleContextPath = kernel.GetFullAbsoluteDataPath(null, Path.Combine(modulePair.Value, "module.context"));

                    // Replace id by the new one.                    
                    try
                    {
                        string moduleContextContent = null;
                        if (this.kernel != null)
                        {
                            moduleContextContent = this.kernel.FilesManager.BuildStringReader(moduleContextPath);
                        }

                        // The tag is replaced before parsing, so the same context file can serve
                        // several instances with different paths.
                        moduleContextContent = moduleContextContent.Replace(_ModuleIdDynamicTag, modulePair.Key);

                        XmlDocument contextFileDocument = new XmlDocument();
                        contextFileDocument.LoadXml(moduleContextContent);

                        innerNode += contextFileDocument.DocumentElement.OuterXml;
                    }
                    catch (Exception ex)
                    {
                        // Any read or parse failure is rethrown with the context file path,
                        // stopping the topology update.
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, "Module.context ({0})not loadable", moduleContextPath), ex);
                    }

                }
                // All collected contexts are parsed together when the accumulated text is set as
                // the Context element's inner XML.
                context.InnerXml = innerNode;
            
                contextDocumentReturned = contextDocument.InnerXml;
            }

            return contextDocumentReturned;
        }

        /// <summary>
        /// Returns null for an empty list. Otherwise it builds a DynamicTopology document with one
        /// Module per entry and the links text from DynamicLinksTemplate.txt, repeated per module
        /// with the id tag replaced.
        /// </summary>
        private string CreateModuleDocument(ICollection<KeyValuePair<string, string>> modulesList)
        {
            string updatedModuleReturned = null;

            if (modulesList.Count > 0)
            {
                // Preparing XMLdocument and added module nodes.
                XmlDocument dynamicModuleDocument = new XmlDocument();
                // The XML declaration is created with no version or encoding argument.
                XmlNode xmlDeclaration = dynamicModuleDocument.CreateNode(XmlNodeType.XmlDeclaration, null, null);
                dynamicModuleDocument.AppendChild(xmlDeclaration);
                XmlElement dynamicTopologyElement = dynamicModuleDocument.CreateElement("DynamicTopology");
                dynamicModuleDocument.AppendChild(dynamicTopologyElement);
                XmlElement moduleNodes = dynamicModuleDocument.CreateElement("Modules");
                dynamicTopologyElement.AppendChild(moduleNodes);
                XmlElement linkNodes = dynamicModuleDocument.CreateElement("Links");
                dynamicTopologyElement.AppendChild(linkNodes);

                // Adding the modules
                string dllPathBuild = null;
                if (this.kernel != null)
                {
                    dllPathBuild = this.kernel.FilesManager.BuildStringReader(
                        this.kernel.GetFullAbsoluteDataPath(this, "DynamicLinksTemplate.txt"));
                }

                string links = "";
                foreach (KeyValuePair<string, string> modulePair in modulesList)
                {
                    string moduleId = modulePair.Key;
                    // The template is read once and reused for every module, so each module gets
                    // its own copy of the same links.
                    string linksModified = dllPathBuild.Replace(_ModuleIdDynamicTag, moduleId);
                    links += linksModified;

                    XmlElement moduleElement = dynamicModuleDocument.CreateElement("Module");
                    moduleElement.SetAttribute("id", moduleId);
                    // The module.config path is taken from the module folder, for example
                    // "Opt\module.config".
                    moduleElement.SetAttribute("module.config", Path.Combine(modulePair.Value, "module.config"));
                    moduleNodes.AppendChild(moduleElement);
                }
                linkNodes.InnerXml = links;

                // Getting back new updated modules xml description.
                updatedModuleReturned = dynamicModuleDocument.InnerXml;
            }
            
            return updatedModuleReturned;
        }

        /// <summary>
        /// The conversion module always gets the fixed id and config path and a single link from
        /// its parameters manager port to SystemDeviceModule's DeviceConversionPMPort.
        /// </summary>
        private string CreateDeviceConversionModuleDocument()
        {
            // Preparing XMLdocument and added module nodes.
            XmlDocument dynamicModuleDocument = new XmlDocument();
            XmlNode xmlDeclaration = dynamicModuleDocument.CreateNode(XmlNodeType.XmlDeclaration, null, null);
            dynamicModuleDocument.AppendChild(xmlDeclaration);
            XmlElement dynamicTopologyElement = dynamicModuleDocument.CreateElement("DynamicTopology");
            dynamicModuleDocument.AppendChild(dynamicTopologyElement);
            XmlElement moduleNodes = dynamicModuleDocument.CreateElement("Modules");
            dynamicTopologyElement.AppendChild(moduleNodes);
            XmlElement linkNodes = dynamicModuleDocument.CreateElement("Links");
            dynamicTopologyElement.AppendChild(linkNodes);

            // Adding the module.
            string moduleId = _DEVICE_CONVERSION_MODULE_ID;
            string moduleConfigPath = "data\\DeviceConversionModule\\DeviceConversionModule.config";

            XmlElement moduleElement = dynamicModuleDocument.CreateElement("Module");
            moduleElement.SetAttribute("id", moduleId);
            moduleElement.SetAttribute("module.config", moduleConfigPath);
            moduleNodes.AppendChild(moduleElement);

            // Adding the link.
            XmlElement linkElement = dynamicModuleDocument.CreateElement("Link");

            XmlElement providedPortElement = dynamicModuleDocument.CreateElement("ProvidedPort");
            providedPortElement.SetAttribute("ownerId", moduleId);
            providedPortElement.SetAttribute("functionalPortId", "DeviceConversionModule.ParametersManager.0");
            linkElement.AppendChild(providedPortElement);

            XmlElement consumedPortElement = dynamicModuleDocument.CreateElement("ConsumedPort");
            consumedPortElement.SetAttribute("ownerId", "SystemDeviceModule");
            consumedPortElement.SetAttribute("functionalPortId", "SystemDeviceModule.DeviceConversionPMPort.0");
            linkElement.AppendChild(consumedPortElement);

            linkNodes.AppendChild(linkElement);

            return dynamicModuleDocument.InnerXml;
        }

        /// <summary>
        /// Wraps the conversion module's fixed context file in a Context element named after the
        /// kernel's domain; unlike CreateContextDocument, no id tag is replaced.
        /// </summary>
        private string CreateDeviceConversionContextDocument()
        {
            // Preparing XMLdocument and added module nodes.
            XmlDocument contextDocument = new XmlDocument();
            XmlElement context = contextDocument.CreateElement("Context");
            contextDocument.AppendChild(context);

            context.SetAttribute("name", this.kernel.DomainId);

            string innerNode = context.InnerXml;
            string moduleContextPath = kernel.GetFullAbsoluteDataPath(null, "data\\DeviceConversionModule\\DeviceConversionModule.context");

            try
            {
                string moduleContextContent = null;
                if (this.kernel != null)
                {
                    moduleContextContent = this.kernel.FilesManager.BuildStringReader(moduleContextPath);
                }

                XmlDocument contextFileDocument = new XmlDocument();
                contextFileDocument.LoadXml(moduleContextContent);

                innerNode += contextFileDocument.DocumentElement.OuterXml;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Module.context ({0})not loadable", moduleContextPath), ex);
            }

            context.InnerXml = innerNode;

            return contextDocument.InnerXml;
        }


        /// <summary>
        /// Compares the current and the new configurations to find the modules to remove and to add.
        /// </summary>
        /// <param name="parentPath">Device path of the parent configuration.</param>
        /// <param name="currentConfig">The current configuration</param>
        /// <param name="newConfig">The new configuration.</param>
        /// <param name="toRemove">List of modules to remove.</param>
        /// <param name="toAdd">List of modules to add.</param>
        private void AnalyzeConfigurations(string parentPath, IConfiguration currentConfig, IConfiguration newConfig,
            ref Dictionary<string, string> toRemove, ref Dictionary<string, string> toAdd)
        {
            // The device path is built from the current configuration's id, and each current sub
            // configuration is paired with the New one of the same slot, so slots that exist only
            // in New are not visited below the top level.
            string currentDevicePath = _BuildDevicePath(parentPath, currentConfig.Id);

            this.AnalyzeDeviceModuleToLoadAttributes(currentDevicePath, currentConfig, newConfig, ref toRemove, ref toAdd);
            this.AnalyzeAdditionalModulesToLoadAttributes(currentDevicePath, currentConfig, newConfig, ref toRemove, ref toAdd);

            // Recursive deletions.
            foreach (IConfiguration currentSubConfig in currentConfig.GetSubConfigurations())
            {
                // "Slot2_Current" is looked up as "Slot2_New" in the new configuration.
                IConfiguration newConfigSubConfig = newConfig.GetSubConfiguration(_BuildSlotId(currentSubConfig.Id) + "_New");
                this.AnalyzeConfigurations(currentDevicePath, currentSubConfig, newConfigSubConfig, ref toRemove, ref toAdd);
            }
		}

        /// <summary>
        /// Compares the first entry of each side's DeviceModuleToLoad list; when they differ, the
        /// current module is scheduled for removal and the new one for addition at the same path.
        /// </summary>
        private void AnalyzeDeviceModuleToLoadAttributes(string devicePath, IConfiguration currentConfig, IConfiguration newConfig,
            ref Dictionary<string, string> toRemove, ref Dictionary<string, string> toAdd)
        {
            // DeviceModule to load attributes management.
            ListOfStringsAttribute currentDeviceModuleToLoad = (ListOfStringsAttribute)(currentConfig.GetAttribute("DeviceModuleToLoad"));
            string valInCurrent = string.Empty;
            // An empty list counts as the empty string, meaning no module in that slot.
            if (currentDeviceModuleToLoad.Count > 0)
            {
                valInCurrent = currentDeviceModuleToLoad.GetItem(0);
            }

            ListOfStringsAttribute newDeviceModuleToLoad = (ListOfStringsAttribute)(newConfig.GetAttribute("DeviceModuleToLoad"));
            string valInNew = string.Empty;
            if (newDeviceModuleToLoad.Count > 0)
            {
                valInNew = newDeviceModuleToLoad.GetItem(0);
            }

            // Current "A" and new "B" put A in toRemove and B in toAdd; current "" and new "B"
            // only add B; equal values change nothing.
            if (!valInCurrent.Equals(valInNew))
            {
                if (!valInCurrent.Equals(string.Empty))
                {
                    // Dictionary.Add throws if the same path is added twice in one analysis.
                    toRemove.Add(devicePath, valInCurrent);
                }
                if (!valInNew.Equals(string.Empty))
                {
                    toAdd.Add(devicePath, valInNew);
                }
            }
        }

        /// <summary>
        /// "DEV#Slot1" with "Opt" gives "DEV#Slot1|ADD#Opt".
        /// </summary>
        private static string _BuilAddModulePath(string configPath, string valueInCurrent)
        {
            return configPath + "|ADD#" + valueInCurrent;
        }

        private static string _BuildDevicePath(string parentPath, string configName)
        {

            string devicePathPrefix = "";

            if (parentPath == string.Empty)
            {
                // At the top level the leading "$" is dropped, so "" with "Slot1_New" gives
                // "DEV#Slot1", and "DEV#Slot1" with "Slot2_Current" gives "DEV#Slot1$DEV#Slot2".
                devicePathPrefix = "$DEV#".Remove(0, 1);
            }
            else
            {
                devicePathPrefix = "$DEV#";
            }

            return parentPath + devicePathPrefix + _BuildSlotId(configName);
        }

        /// <summary>
        /// Strips both suffixes: "Slot1_New" and "Slot1_Current" both give "Slot1".
        /// </summary>
        private static string _BuildSlotId(string configName)
        {
            return configName.Replace("_New", string.Empty).Replace("_Current", string.Empty);
        }

        /// <summary>
        /// Entries of AdditionalModulesToLoad found only in Current go to toRemove, and those found
        /// only in New go to toAdd, each keyed by its "|ADD#" path; keys already listed are not
        /// added again.
        /// </summary>
        private void AnalyzeAdditionalModulesToLoadAttributes(string devicePath, IConfiguration currentConfig, IConfiguration newConfig,
            ref Dictionary<string, string> toRemove, ref Dictionary<string, string> toAdd)
        {
            // Additions and deletions of modules to load checks.
            ListOfStringsAttribute currentValues = currentConfig.GetAttribute("AdditionalModulesToLoad") as ListOfStringsAttribute;
            ListOfStringsAttribute newValues = newConfig.GetAttribute("AdditionalModulesToLoad") as ListOfStringsAttribute;

            // deletions.
            foreach (string currentValue in currentValues.Value)
            {
                // Need to be removed?
                if (!newValues.Contains(currentValue))
                {
                    // For example "Opt" removed under "DEV#Slot1" gives the key
                    // "DEV#Slot1|ADD#Opt".
                    string key = _BuilAddModulePath(devicePath, currentValue);
                    // We don't want to have the configs on topoconfig to update the modules dynamically.
                    if (!toRemove.ContainsKey(key))
                    {
                        toRemove.Add(key, currentValue);
                    }
                }
            }

            // additions.
            foreach (string newValue in newValues.Value)
            {
                // Need to be added?
                if (!currentValues.Contains(newValue))
                {
                    // Additions use the same key form, so a module moved elsewhere appears as a
                    // removal at its old path and an addition at its new one.
                    string key = _BuilAddModulePath(devicePath, newValue);

                    // We don't want to have the configs on topoconfig to update the modules dynamically.
                    if (!toAdd.ContainsKey(key))
                    {
                        toAdd.Add(key, newValue);
                    }
                }
            }
        }

        #endregion

        #region DtmSelection

        /// <summary>
        /// Activates the protocol for the current DTM.
        /// </summary>
        /// <param name="protocolId">Protocol id of the current dtm.</param>
        /// <returns>If communication is possible with the new configuration.</returns>
        public bool SetWorkingProtocol(string protocolId)
        {
            // Selects the protocol, then updates the active protocol and communication-set
            // attributes and the device services. It returns false when the protocol could not be
            // selected or when no device accepted it, in which case the working protocol is
            // cleared again.
            IAttribute online = this.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value");
            IAttribute selectComsetState = this.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#CommunicationSet|ATB#value");
            IAttribute activeProtocolAttribute = 
                this.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#Communication|PRM#ActiveProtocol|ATB#ActiveProtocolId");

            // When the protocols manager refuses the protocol, nothing below runs and false is
            // returned.
            bool newProtocolSelected = this.protocolsManager.SetWorkingPhysicalProtocol(protocolId);

            if(newProtocolSelected)
            {
                // Checking active protocol.
                string activeProtocol = this.protocolsManager.GetActiveProtocol();
                // With an active protocol, its id is stored and the communication set is marked
                // true.
                if(!string.IsNullOrEmpty(activeProtocol))
                {
                    activeProtocolAttribute.ChangeFromString(this, activeProtocol);
                    selectComsetState.ChangeFrom(this, true);
                }
                else
                {
                    // With no active protocol, the id is cleared, the communication set is marked
                    // false and the connection status is set to 0.
                    activeProtocolAttribute.ChangeFromString(this, "");
                    selectComsetState.ChangeFrom(this, false);
                    online.ChangeFrom(this, 0);
                }

                // Reuses the result variable: it now says whether this brick or any sub device
                // accepted the protocol.
                newProtocolSelected = this.UpdateDeviceServices(protocolId);
                if(!newProtocolSelected)
                {
                    this.protocolsManager.SetWorkingPhysicalProtocol(null);
                }

                // Enables IdentifyInformation when the communication set is true and disables it
                // otherwise.
                this.UpdateOnlineFunctions(selectComsetState.AsBoolean());
            }
            
            return newProtocolSelected;
        }

        private void UpdateOnlineFunctions(bool communciationSetState)
        {
            // When a communication set is available, the timeout flag is reset first so a later
            // timeout is detected again.
            if (communciationSetState)
            {
                // Resetting time out flag to raise communication error detection.
                this.protocolsManager.SetTimeoutFlag(false);

                // Enabling business activity along with protocol availability.
                this.functionManager.EnableFunctions(new string[] { "IdentifyInformation" });
            }
            else
            {
                // Disabling business activity if no protocol is available.
                this.functionManager.DisableFunctions(new string[] { "IdentifyInformation" });
            }
        }

        /// <summary>
        /// Updates this brick's own services, then every sub device tree. The non-short-circuit |=
        /// runs every update and returns true when any one of them succeeded.
        /// </summary>
        public override bool UpdateDeviceServices(string protocolId)
        {
            bool returnValue = this.deviceServicesManager.UpdateDeviceServices(protocolId);
            foreach (IDeviceBrick subDeviceBrick in this.SubDevices.Values)
            {
                returnValue |= this.UpdateDeviceServices(subDeviceBrick, protocolId);
            }

            return returnValue;
        }

        /// <summary>
        /// Recursive helper: updates the device and every descendant, returning true when any of
        /// them accepted the protocol.
        /// </summary>
        private bool UpdateDeviceServices(IDeviceBrick device, string protocolId)
        {
            bool deviceSelected = device.UpdateDeviceServices(protocolId);
            foreach (IDeviceBrick subDeviceBrick in device.SubDevices.Values)
            {
                deviceSelected |= this.UpdateDeviceServices(subDeviceBrick, protocolId);
            }

            return deviceSelected;
        }
        #endregion

        #region Datas to print handlers

        /// <summary>
        /// Appends one line per device to datasToPrintBuffer: the system id at depth 0, and at
        /// deeper levels an indented id padded or cut to 15 characters, followed by the slot; it
        /// then recurses one level deeper.
        /// </summary>
        private void GetTopologyDataToPrint(IDeviceBrick device, int deviceDepth)
        {
            if (deviceDepth == 0)
            {
                // System device.
                datasToPrintBuffer.AppendFormat("{0}", this.DeviceId);
            }
            else
            {
                // Others devices.
                string deviceId = device.DeviceId.PadRight(15);
                // Padding then cutting makes the id exactly 15 characters: "Drive" gets 10
                // trailing spaces, and a 20-character id keeps only its first 15.
                deviceId = deviceId.Substring(0, 15);

                // Three spaces per level: depth 2 gives 6 spaces.
                datasToPrintBuffer.Append(' ', 3 * deviceDepth);
                datasToPrintBuffer.AppendFormat("{0} : slot {1}", deviceId, this.SlotId);
            }

            datasToPrintBuffer.AppendLine();

            int newDepth = deviceDepth;
            ++newDepth;

            // Recursive call.
            foreach (IDeviceBrick subDevice in device.SubDevices.Values)
            {
                this.GetTopologyDataToPrint(subDevice, newDepth);
            }
        }

        /// <summary>
        /// Fills the print buffer with the topology table that the SystemGetTopologyTableToPrint
        /// service returns for the Current or Temp configuration, and returns it. The result is
        /// empty when the service returns nothing or its XML fails validation.
        /// </summary>
        private string GetTopologyDataToPrint(
            string title, string dataSourceId, string representationId, Dictionary<string, string> fitlers)
        {
			// The shared buffer is reset on every call, so the text returned is only this call's
			// table.
			this.datasToPrintBuffer.Length = 0;
			
            IConfiguration newConfig = null;
            IModel tempModel = this.parametersManager.GetModel("Topology");

            // check if there is a topo declared... if not use Temp config
            ListOfStringsAttribute listOfAdditionalModulesDeviceToLoad = (ListOfStringsAttribute)tempModel.GetConfiguration("System_Current").GetSubConfigurations()[0].GetAttribute("DeviceModuleToLoad");
            // When the first slot of System_Current already names a device module, Current is
            // printed; with an empty list the Temp configuration being edited is used.
            if (listOfAdditionalModulesDeviceToLoad != null)
            {
                if (listOfAdditionalModulesDeviceToLoad.Count > 0)
                {
                    newConfig = this.GetTopologyConfiguration(tempModel, "Current");
                }
                else
                {
                    newConfig = this.GetTopologyConfiguration(tempModel, "Temp");
                }
            }

            // Executing the service on the system device brick.           
            object[] args = this.ExecuteSynchronousDeviceService(
                _GetTopologyTableToPrintServiceId,
                new object[] { newConfig, title });

            // A null or empty result leaves the buffer empty.
            if ((args != null) && (args.Length != 0))
            {
                XmlDocument returnedDocument = new XmlDocument();
                // External references are not resolved when the returned table is parsed.
                returnedDocument.XmlResolver = null;
                returnedDocument.InnerXml = (string)args[0];
                bool isValid = false;
                // With a zipped data folder the schema check is skipped and the table is accepted
                // as it is.
                if (this.kernel != null && this.kernel.FilesManager.DataFolderZipped)
                {
                    isValid = true;
                }
                else
                {
                    // Validating returned document.
                    returnedDocument.Schemas.Add(null, base.Kernel.GetFullAbsoluteDataPath(null, _DataToPrintTopologyXmlFileSystemDeviceValidationSchemaName));
                    DeviceBrick.XmlValidationState validating = new DeviceBrick.XmlValidationState();
                    returnedDocument.Validate(validating.ValidationEventHandler);
                    // A table that fails the schema check is not printed, and a warning is raised
                    // instead.
                    isValid = validating.IsValid;
                }
                if (isValid)
                {
                    this.datasToPrintBuffer.Append(args[0]);
                }
                else
                {
                    kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Warning,
                        "SystemGetTopologyTableToPrint service returned an invalid xml (schema: .\\data\\Schemas\\DtmFmk\\DeviceDomain\\SystemDevice\\DD.SysDev.DataToPrint.TopologyTable.xsd)");
                }
            }

            return this.datasToPrintBuffer.ToString();
        }
        #endregion
        #region Topology Edition methods

        /// <summary>
        /// Caches the three topology configurations, then copies Current into Temp unless creation
        /// mode is on, so an update edit starts from the applied topology while a creation starts
        /// from Temp as it stands.
        /// </summary>
        public void PrepareForEditTopology(bool creationModeActivated)
        {
            // Before editing make sure we have the configurations.
            this.RetrieveTopologyConfigurations();

            if (!creationModeActivated)
            {

                ModelCopier m_copier = new ModelCopier();
                m_copier.SourceKeyword = "Current";
                m_copier.DestinationKeyword = "Temp";

                m_copier.CopyConfiguration(
                    topologyCurrentConfiguration,
                    topologyTemporaryConfiguration);
            }
        }

        /// <summary>
        /// Copies the edited Temp into New, updates the modules by comparing New with Current, then
        /// copies New into Current and sends the topology-changed, parameter-changed and
        /// immediate-save events.
        /// </summary>
        public void ApplyTopology(bool activated)
        {
            // Prepare topology for device to know configurations.
            if (kernel.ServicesManager.SynchronousServiceRegistered("GetDevicesModulesToLoad"))
            {
                // Runs the GetDevicesModulesToLoad service first, only when it is registered, so
                // the devices can fill in their module lists before the copy.
                kernel.ServicesManager.ExecuteInternalService("GetDevicesModulesToLoad");
            }
            // Before editing make sure we have the configurations.
            if (this.topologyTemporaryConfiguration == null && this.topologyNewConfiguration==null)
            {
                 // The configurations are fetched only when Temp and New are both missing.
                 RetrieveTopologyConfigurations();
            }
            // Temp overwrites New completely, so dialog or wizard edits become the target of the
            // update.
            ModelCopier m_copier = new ModelCopier();
            m_copier.SourceKeyword = "Temp";
            m_copier.DestinationKeyword = "New";

            // Make sure we use the updated dialog values for Update or Create.
            m_copier.CopyConfiguration(
                topologyTemporaryConfiguration,
                topologyNewConfiguration);
            
            // Must run before New is copied into Current, because the update finds its work in the
            // differences between the two.
            UpdateTopology();

            // The same copier is reused with new keywords, mapping names that contain "New" to
            // "Current".
            m_copier.SourceKeyword = "New";
            m_copier.DestinationKeyword = "Current";

            m_copier.CopyConfiguration(
                topologyNewConfiguration,
                topologyCurrentConfiguration);

            // Events go out after Current already holds the new topology; the save request asks
            // for an immediate save.
            kernel.ServicesManager.NotifyEvent("OnTopologyChanged", "");
            kernel.ServicesManager.NotifyEvent("OnParameterChanged", "<OnParameterChanged />");
            kernel.ServicesManager.NotifyEvent("SaveRequest", "<SaveRequest saveNow=\"True\" />");
        }

        /// <summary>
        /// Applies PredefinedTopology.DE.xml once, only for a project without saved data: it loads
        /// the file into the dependencies engine, then edits in creation mode and applies the
        /// topology.
        /// </summary>
        public void LoadPredefinedTopolgy()
        {
            if (!this.predefinedTopoLoaded && !this.systemDeviceWasLoaded)
            {
                string predefinedTopologyPath = this.kernel.GetFullAbsoluteDataPath(this, "PredefinedTopology.DE.xml");
                bool predefinedTopologyExists = false;
                // In a zipped data folder the file is looked up in the archive first; when it is
                // not found there, a plain File.Exists check follows.
                if (this.kernel.FilesManager.DataFolderZipped && this.kernel.FilesManager.IsFileExist(predefinedTopologyPath))
                {
                    predefinedTopologyExists = true;
                }
                else
                {
                    predefinedTopologyExists = File.Exists(predefinedTopologyPath);
                }

                if (predefinedTopologyExists)
                {
                    // The flag is set before the file is loaded, so a failure during loading does
                    // not lead to another attempt.
                    this.predefinedTopoLoaded = true;
                    this.dependenciesEngine.LoadDependenciesFile(predefinedTopologyPath, true);
                    this.PrepareForEditTopology(true);
                    // Creation mode leaves Temp as the dependencies left it, and that Temp is what
                    // gets applied.
                    this.ApplyTopology(true);
                }
            }
        }
        #endregion

        #region ManageDevicesByRackPlan Scenario Managment

        public bool IsTopologyInitialized 
        {
            get 
            {
                return this.isTopologyInitialized;
            }
        }

        /// <summary>
        /// Any value other than the "Yes" id turns synchronization off.
        /// </summary>
        private void OnSynchronizationChanged(object sender, IAttribute attribute)
        {
            if (((EnumAttribute<uint>)attribute).AsString() == _SynchronizedAttributeEnumYesId)
            {
                isInSynchroMode = true;
            }
            else
            {
                isInSynchroMode = false;
            }
        }

        /// <summary>
        /// InSynchroMode and IsInSynchroMode return the same field.
        /// </summary>
        public bool InSynchroMode { get { return this.isInSynchroMode; } }

        public bool IsInSynchroMode { get { return this.isInSynchroMode; } }

        /// <summary>
        /// Sets whether the frame is notified of the changes of the DTM's functions; while false they are held back and
        /// sent once it is set back to true.
        /// </summary>
        public bool NotifyFDTEnabled { set { this.functionManager.EnableNotifications(value); } }

        /// <summary>
        /// All three configurations are fetched together the first time, keyed on Current being
        /// null; later calls keep the cached references.
        /// </summary>
        private void RetrieveTopologyConfigurations()
        {
            // Try to retrieve the configurations if not already done.
            if (this.topologyCurrentConfiguration == null)
            {
                IModel topologyModel = this.parametersManager.GetModel("Topology");
                this.topologyCurrentConfiguration = this.GetTopologyConfiguration(topologyModel, "Current");
                this.topologyTemporaryConfiguration = this.GetTopologyConfiguration(topologyModel, "Temp");
                this.topologyNewConfiguration = this.GetTopologyConfiguration(topologyModel, "New");
            }
        }
        #endregion

        #region --

        /// <summary>
        /// For the FDT domain it attaches the IsPS3Fdt change handler and sets that attribute and
        /// the identification-area flag from the domain's information. For the Cet.FrameDtm domain
        /// it parses the tool identification. Every call then stores whether the frame supports
        /// reconcile.
        /// </summary>
        public override void NotifyDomainAdded(
            string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
            if (addedRemoteDomainId == FDT_INFORMATION_DOMAIN_NAME)
            {
                // Attach ps3 fdt attribute.
                this.isPS3Fdt.ValueChanged += OnIsPS3FdtStateChanged;

                // Set value from FDT info.
                string valueString =
                    this.kernel.InformationsManager.GetDomainInformation(
                        FDT_INFORMATION_DOMAIN_NAME,
                        IS_PS3_FDT_INFORMATION_ID_NAME);

                // The handler is attached first, so setting the value here already runs
                // OnIsPS3FdtStateChanged. bool.Parse accepts only "True" or "False" in any case
                // and throws on other text; a missing value means false.
                if (!string.IsNullOrEmpty(valueString))
                {
                    this.isPS3Fdt.ChangeFrom(this, bool.Parse(valueString));
                }
                else
                {
                    this.isPS3Fdt.ChangeFrom(this, false);
                }

                valueString =
                    this.kernel.InformationsManager.GetDomainInformation(
                        FDT_INFORMATION_DOMAIN_NAME,
                        IS_SHOW_HIDE_IDENTIFICATION_INFORMATION_ID_NAME);

                // A missing value shows the identification area.
                if (!string.IsNullOrEmpty(valueString))
                {
                    showHideIdentificationArea.ChangeFrom(this, bool.Parse(valueString));
                }
                else
                {
                    showHideIdentificationArea.ChangeFrom(this, true);
                }
            }
            
            // Independent of the FDT branch; both run if a domain id ever matched both names.
            if (addedRemoteDomainId == CET_FRAME_INFORMATION_DOMAIN_NAME)
            {
                // Get tool identification.
                string toolIdentificationArea =
                    this.kernel.InformationsManager.GetDomainInformation(
                    CET_FRAME_INFORMATION_DOMAIN_NAME,
                    TOOL_IDENTIFICATION_NAME_ID_NAME);
                ParseToolIdentification(toolIdentificationArea);
            }

            // Checked on every domain added, whatever the domain.
            bool ret = this.kernel.InformationsManager.CheckIfFrameSupportsReconcile();
            if (frameSupportsReconcileAttr != null)
            {
                frameSupportsReconcileAttr.ChangeFrom(this, ret, true);
            }
        }

        /// <summary>
        /// Reads Name, Version and CetLevel, in that order, from Item elements of the
        /// identification XML; empty or null input changes nothing.
        /// </summary>
        private void ParseToolIdentification(String toolIdentificationArea)
        {
            if (!string.IsNullOrEmpty(toolIdentificationArea))
            {
                XmlReader reader = global::Tools.Xml.Reading.CreateXmlReader(toolIdentificationArea, true,
                   true, true);

                // The reader only moves forward, so the three items are found only when they
                // appear in this order.
                this.UpdateToolIdentificationParameter(reader, "Name");
                this.UpdateToolIdentificationParameter(reader, "Version");
                this.UpdateToolIdentificationParameter(reader, "CetLevel");
                reader.Close();
            }
        }

        /// <summary>
        /// Moves forward to the next Item whose name attribute matches; when none is left the
        /// reader reaches the end, the value is null, and the parameter is not changed.
        /// </summary>
        private void UpdateToolIdentificationParameter(XmlReader reader, string name)
        {
            //<Item name="Name" value="FDT Frame" />
            while (reader.ReadToFollowing("Item") && reader.GetAttribute("name") != name)
            {
            }

            string value = reader.GetAttribute("value");
            if (!string.IsNullOrEmpty(value))
            {
                // The value is written to FdtToolIdentification, for example ATB#Version for the
                // item named "Version".
                string parameter = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#FdtToolIdentification|ATB#" + name;
                this.extraDataParametersManager.GetAttribute(parameter).ChangeFrom(this, value);
            }
        }

        /// <summary>
        /// Entering editing mode sets the property and then restores all functions; leaving it
        /// suspends all functions first and then clears the property.
        /// </summary>
        private void OnEditingModeChanged(object sender, IAttribute attribute)
        {
            if (attribute.AsBoolean() == true)
            {
                guiManager.SetFunctionalProperty(_EDITING_MODE, true);

                this.functionManager.RestoreAllFunctions();
            }
            else
            {
                this.functionManager.SuspendAllFunctions();

                guiManager.SetFunctionalProperty(_EDITING_MODE, false);
            }
        }

        /// <summary>
        /// True suspends every user function and disables the device view panel; false restores
        /// them and enables it again.
        /// </summary>
        public void ChangeUserActionsStateDuringTransfer(bool suspendState)
        {
            if (suspendState)
            {
                // Suspending all user controled functions.
                this.functionManager.SuspendAllFunctions();
                this.guiManager.ChangePanelEnableState("DeviceViewPanel", false);
            }
            else
            {
                // Restoring all user controled functions.
                this.functionManager.RestoreAllFunctions();
                this.guiManager.ChangePanelEnableState("DeviceViewPanel", true);
            }
        }

        /// <summary>
        /// After the base read, the synchronized attribute update runs on a new thread, so this
        /// method returns before that read finishes.
        /// </summary>
        public override void ReadAndUpdateParameter(IParameter parameter)
        {
            base.ReadAndUpdateParameter(parameter);

            UpdateSynchronizedAttribute synchronizedAttributeUpdater = new UpdateSynchronizedAttribute(parameter, this.kernel, this);
            Thread readParameterThread = new Thread(new ThreadStart(synchronizedAttributeUpdater.ExecuteReadParam));
            readParameterThread.Name = "SystemDeviceBrick.ReadAndUpdateParameter";
            readParameterThread.Start();
        }

        #endregion

        #region ISystemDevice Members

        /// <summary>
        /// FdtDtmContextTopologyCreated sets this once sub devices exist; UpdateTopology passes it
        /// to the device view's TopologyChanged property.
        /// </summary>
        public bool TopologyCreated
        {
            get
            {
                return topologyCreated;
            }
            set
            {
                topologyCreated = value;
            }
        }

        /// <summary>
        /// Raised near the end of UpdateTopology, after the translations are reloaded and before
        /// the After notification is sent.
        /// </summary>
        public event TopologyApplied TopologyApplied;

        public bool IsLoadingTranslations
        {
            get
            {
                return this.m_isLoadingTranslations;
            }
        }

        #endregion

        #region IInformationSubscriber Members

        public void NotifyDomainInformationChanged(string domainId, string infoId, string newValue)
        {
        }

        #endregion

        #region IArchitectureElement Implementation

        /// <summary>
        /// The brick is its own owner.
        /// </summary>
        public ArchitectureLayer.Architecture.IArchitectureElement Owner
        {
            get { return this; }
        }
        #endregion

        #region IAsynchronousServiceLauncher Members

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, ArchitectureLayer.Services.IServiceOwner owner, object[] result)
        {
        }

        #endregion

        #region Topology Saving

        /// <summary>
        /// Shared by both GetTopologyDataToPrint overloads; the string overload resets it on every
        /// call.
        /// </summary>
        private readonly StringBuilder datasToPrintBuffer = new StringBuilder(256);

        private const string _FunctionNameGetFactorySettings = "GetFactorySettings";
        /// <summary>
        /// Starting capacity of the builders used in GetFactorySettings and GetMacroConfigurations.
        /// </summary>
        private const int _FactorySettingsHierarchyStringDefaultLength = 8192;
        /// <summary>
        /// Both hierarchies are checked against this same schema, resolved from the data folder
        /// root.
        /// </summary>
        private const string _FactorySettingsXsdPath = ".\\data\\Schemas\\DtmFmk\\DeviceDomain\\SystemDevice\\DD.SysDev.SGH.xsd";

        private const string _FactorySettingsSystemDeviceInformationsParametersManagerModel = "Topology";

        private const string _FunctionNameGetMacroConfigurations = "GetMacroConfigurations";
        private const int _MacroConfigurationsHierarchyStringDefaultLength = 8192;
        private const string _MacroConfigurationsXsdPath = ".\\data\\Schemas\\DtmFmk\\DeviceDomain\\SystemDevice\\DD.SysDev.SGH.xsd";

        private const string _MacroConfigurationsSystemDeviceInformationsParametersManagerModel = "Topology";

        /// <summary>
        /// Service id executed by GetTopologyDataToPrint to get the topology table XML.
        /// </summary>
        private const string _GetTopologyTableToPrintServiceId = "SystemGetTopologyTableToPrint";
        #endregion

        #region Topology Loading

        private delegate void UpdateTopologyDelegate();
        private delegate void LoadConversionModuleDelegate();
        private delegate void UnloadConversionModuleDelegate();

        #endregion

        #region Datas initialization

        #region Data

        // GUI parameters member variables
        private const string _IdentificationPanelGuiId = @"DeviceView.TabsPanel.TopologyPanel";
        /// <summary>
        /// GUI functional property ids used when the device view panels are set up.
        /// </summary>
        private const string _IdentificationPanelServicesManagerGuiPropertyId = "SERVICES_MANAGER";
        private const string _IdentificationPanelFunctionsManagerGuiPropertyId = "FUNCTIONS_MANAGER";
        private const string _IdentificationPanelConnectionStateAttributeGuiPropertyId = "CONNECTION_STATE_ATTRIBUTE";

        /// <summary>
        /// The main command panel is configured first and released last in the methods above.
        /// </summary>
        private const string _MainCommandPanelGuiId = @"DeviceView.CommandPanel";
        private const string _WizardPanelGuiId = @"CommonDomain.WizardManager.WizardPanel";
        /// <summary>
        /// XPath inside the context element, read by OnLoadContext, with the element and attribute
        /// names below.
        /// </summary>
        private const string _CommandPanelFilesXmlNodePath = "UserInterfacesFiles/DeviceViewFiles/CommandPanelFiles";
        private const string _CommandPanelFileXmlNodeName = "CommandPanelFile";
        private const string _CommandPanelGuiIdXmlAttributeName = "guiId";
        private const string _CommandPanelFilePathXmlAttributeName = "configurationFilePath";

        /// <summary>
        /// Commands and properties sent to each command panel through SetFunctionalProperty.
        /// </summary>
        private const string _CommandPanelArchitectureElementOwnerFunctionalPropertyId = "ARCHITECTURE_ELEMENT_OWNER" ;
        private const string _CommandPanelFunctionsManagerFunctionalPropertyId = "FUNCTIONS_MANAGER";
        private const string _CommandPanelInitializeCommandFunctionalPropertyId = "INITIALIZE";
        private const string _CommandPanelConfigureCommandFunctionalPropertyId = "CONFIGURE";
        private const string _CommandPanelReleaseCommandFunctionalPropertyId = "RELEASE";



        // Is PS3 fdt value.
        private const string FDT_INFORMATION_DOMAIN_NAME = "FDT";
        /// <summary>
        /// Domain id compared in NotifyDomainAdded to read the tool identification.
        /// </summary>
        private const string CET_FRAME_INFORMATION_DOMAIN_NAME = "Cet.FrameDtm";

        /// <summary>
        /// Information id read from the FDT domain and also used as the device view's functional
        /// property name for the attribute.
        /// </summary>
        private const string IS_PS3_FDT_INFORMATION_ID_NAME = "IsPS3Fdt";
        private const string IS_SHOW_HIDE_IDENTIFICATION_INFORMATION_ID_NAME = "Show/Hide identification area";
        private const string TOOL_IDENTIFICATION_NAME_ID_NAME = "ToolIdentification";


        // Is Ps3 fdt.
        private IAttribute isPS3Fdt;
        /// <summary>
        /// Attribute written in NotifyDomainAdded from the informations manager's reconcile check.
        /// </summary>
        private IAttribute frameSupportsReconcileAttr;
        private IAttribute showHideIdentificationArea;
        /// <summary>
        /// Attribute whose changes suspend or restore all functions through OnEditingModeChanged.
        /// </summary>
        private IAttribute editingMode;
        private IAttribute isDirectMode;

        #endregion

        #region Member functions

        #region LoadData

        /// <summary>
        /// Stores the saved data compressed for LoadPMAndDE and UpdateTopology before the base
        /// handling runs.
        /// </summary>
        protected override void LoadingData(XmlElement dataElement)
        {
            this.SavedData = dataElement;
            // A project with saved data stops LoadPredefinedTopolgy from applying the predefined
            // topology.
            this.systemDeviceWasLoaded = true;

            // Call the ResourcesManager so it can set the variable.
            base.LoadingData(dataElement);
        }
        #endregion
        #endregion
        #endregion
    }
    #endregion
}

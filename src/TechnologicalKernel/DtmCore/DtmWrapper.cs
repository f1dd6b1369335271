using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Jigfdt.Fdt100;
using KernelInterfaces.Techno;
using KernelInterfaces.Architecture;
using Jigfdt.COMInterop;
using IDTMUIMessaging;

using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Runtime.Serialization;
using UIMessagesLibrary.UISpecificMessages;
using CommonTools;
using CommonTools.IO;
using Tools.Collection;
using JaldeMex.Cet.FrameDtm;
using TechnologicalKernel.Shared;
using ZallanexPrivateControlInterface.Interop;
using ArchitectureLayer.Messages;
using ArchitectureLayer.Services;
using TechnologicalKernel.Information;


namespace TechnologicalKernel.DtmCore
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("29594E14-E4B7-4988-8FA3-11EB42C5101A")]
	[ComVisible(true)]
	public abstract class DtmWrapper : IDtm, IDtm2, IDtmActiveXInformation, IDtmInformation, IDtmInformation2, IHMIEntryPoint, ITechnoLayer,
	                                   UCOMIPersistPropertyBag, UCOMIPersist, ICetDtmCore, ICetPropertyServer, ICetEventable,
	                                   IDtmChannel, IFdtEvents, IDtmOnlineParameter, IDtmParameter, IDtmDiagnosis, IDtmOnlineDiagnosis, IDtmImportExport,
									   IDtmDocumentation, IDtmApplication, IDtmSingleDeviceDataAccess, IDtmSingleInstanceDataAccess,
									   IComparableDtm, IFdtCommunicationEvents, IDtmUiMessaging, INoComUIMessaging,
									   ZallanexPrivateControlInterface.Interop.ICetControlDtmCore, ZallanexPrivateControlInterface.Interop.ICetControlDtmCore2,
									   ZallanexPrivateControlInterface.Interop.ICetControlDtmInformation, ZallanexPrivateControlInterface.Interop.ICetControlDtmProfile
	{
	    #region variables

        private bool isLoaded;

		private const string _CONFIG_FILE_PATH = "./TechnoLayer.config.xml";
		private const string DEFAULT_IMPORT_EXPORT_FORMAT = "DefaultFormat";
		private const string USER_LEVEL_OBSERVER = "observer";

		private DtmState[,] allowedDtmFunctions;
		private DataSetState[,] dataSetStateAutomaton;
		private DoubleDictionnary<DtmState, string, DtmState> allowedEvents;
		private DoubleDictionnary<DtmState, string, DtmState> allowedExtServices;
		private DtmState currentState;
		private DataSetState currentDataSetState;
		private StorageState currentStorageState;

		private IList<FdtDtmInterfaceManager> managers;
		private CoreManager coreManager;
		private TechnologicalKernel.Functions.FunctionsManager functionManager;
		private TechnologicalKernel.Communication.CommunicationManager communicationManager;
		private TechnologicalKernel.Information.InformationManager informationManager;
		private IAKUIMessaging uiMessenger;
		private string dataToLoad;

		private IArchiLayer archiLayer;
		private IInformationsProvider informationsProvider;
		private IInternalServicesProvider servicesProvider;
		private Dictionary<string, FdtDtmInterfaceManager> extServiceExecutors;
		private Dictionary<string, FdtDtmInterfaceManager> eventExecutors;
		private string archiLayerPath;
		private string supportedFdtDtmVersion;
		private string softwareVersion;
		private IMessageExecutor akMessager;
		protected CommonTools.IO.FilesManager filesManager;

		private IDtmEvents dtmEvents;
		private IFdtContainer fdtContainer;
		private IDtmEvents2 dtmEvents2;
		private string systemTag;

		public bool uploading;
		public bool saveRequestNeeded;
		private bool isInPrepareToReleaseCommunication;
		private string userLevel;
		private bool dataSetLockedByFdt;
		private bool pendingOnParameterChanged;
		private DateTime startingDTMTime;
		private volatile bool freezeOnParameterChangedEvent;
		public bool translating;
		private bool helpFilterSet;
		private bool projectLoadInProgress;
       
		private Dictionary<DataSetState, String> dataSetStateToString = new Dictionary<DataSetState,string>()
																			{
																				{ DataSetState.Default, "default"},
																				{ DataSetState.ValidModified, "validModified"},
																				{ DataSetState.InvalidModified, "invalidModified"},
																				{ DataSetState.AllDataLoaded, "allDataLoaded"}
																			};

		private Dictionary<StorageState, String> storageStateToString = new Dictionary<StorageState,string>()
																			{
																				{ StorageState.Transient, "transient"},
																				{ StorageState.Persistent, "persistent"}
																			};

		private bool PrepareToReleaseDone = false;

		private readonly Dictionary<string, IDtmUICallbackMessaging> uiCallbackMessengerList = new Dictionary<string, IDtmUICallbackMessaging>();
		private readonly Dictionary<string, INoComUICallBackMessaging> uiCallbackNoComMessengerList = new Dictionary<string, INoComUICallBackMessaging>();

		private object releaseDTMInProgressLocker = new object();

    	private string lastGetParametersChangedSent = String.Empty;

		private object paramChangedNotifySyncObject = new object();

		private object listLockObj = new object();

	    #endregion variables
		#region Abstract members

		public abstract string GetActiveXGuid();

		public abstract string GetActiveXGuidForPanel(string panelId);

		public abstract string GetActiveXProgId();

		public abstract string GetActiveXProgIdForPanel(string panelId);

		protected abstract string GetAppId();

		protected abstract object[] GetArchiveList();

		#endregion Abstract members
	    #region Constructor/Destructor

		protected DtmWrapper()
		{
			this.pendingOnParameterChanged = false;
			// Saves the current time for later comparations
			startingDTMTime = DateTime.Now;
			this.currentState = DtmState.Up;
			this.currentDataSetState = DataSetState.Default;
			this.CurrentStorageState = StorageState.Transient;
            this.isLoaded = false;
			this.InitAllowedEvents();
			this.InitAllowedExtServices();
			this.InitAllowedFunctions();
			this.InitAllowedFunctionsToChangeDataSetState();
		}

		#endregion Constructor/Destructor
		#region Properties
		/// <summary>The time when this instance of th enatice DTM has started</summary>
		public DateTime StartingDTMTime
		{
			get
			{
				return startingDTMTime;
			}
		}

		public bool DataSetLockedByFdt 
		{
			get 
			{
				return this.dataSetLockedByFdt;
			}
		}

		/// <summary>Indicates whether a project is being loaded</summary>
		public bool ProjectLoadInProgress
		{
			get
			{
				return this.projectLoadInProgress;
			}
		}

		#endregion Properties
		#region Initializations

		private void InitAllowedFunctions() {
			int numberOfAutomatonStates = Enum.GetValues(typeof(DtmState)).Length;
			int numberOfFunctions = Enum.GetValues(typeof(DtmFunctions)).Length;
			this.allowedDtmFunctions = new DtmState[numberOfAutomatonStates, numberOfFunctions];

			for(int i = 0 ; i < allowedDtmFunctions.GetLength(0) ; ++i)
				for(int j = 0 ; j < allowedDtmFunctions.GetLength(1) ; ++j)
					allowedDtmFunctions[i, j] = DtmState.Null;

			allowedDtmFunctions[ (int) DtmState.Up, (int) DtmFunctions.ComInitNew] = DtmState.NewCreated;
			allowedDtmFunctions[ (int) DtmState.Up, (int) DtmFunctions.ComLoad] = DtmState.ExistingCreated;

			// New Created
			allowedDtmFunctions[ (int) DtmState.NewCreated, (int) DtmFunctions.InitNew] = DtmState.NewEnabled;
			allowedDtmFunctions[ (int) DtmState.NewCreated, (int) DtmFunctions.Environment] = DtmState.NewEnabled;

			// Existing Created
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.StartOfflineOperation] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.PrepareToRelease] = DtmState.Zombie;
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.SetLanguage] = DtmState.NewEnabled;
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.NewEnabled;
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.GetInformation] = DtmState.NewEnabled;
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.GetFunctions] = DtmState.NewEnabled;
			allowedDtmFunctions[ (int) DtmState.ExistingCreated, (int) DtmFunctions.PrivateDialogEnabled] = DtmState.NewEnabled;

			// Newly Enabled
			allowedDtmFunctions[ (int) DtmState.NewEnabled, (int) DtmFunctions.InitNew] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.NewEnabled, (int) DtmFunctions.Environment] = DtmState.Running;

			// Running
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.SetCommunication] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.InvokeFunctionRequest] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.SetLanguage] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.GetActiveXGuid] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.GetActiveXProgId] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.GetInformation] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.GetFunctions] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.PrivateDialogEnabled] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.ComSave] = DtmState.Running;
			allowedDtmFunctions[ (int) DtmState.Running, (int) DtmFunctions.PrepareToRelease] = DtmState.Zombie;
			
			// Configured
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.SetCommunication] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.Config] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.PrepareToDelete] = DtmState.Destroyed;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.PrepareToRelease] = DtmState.Zombie;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.PrepareToReleaseCommunication] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.ReleaseCommunication] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.InvokeFunctionRequest] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.SetLanguage] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.GetActiveXGuid] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.GetActiveXProgId] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.GetInformation] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.DownloadRequest] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.UploadRequest] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.ComStop] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.GetFunctions] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.GetParameters] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.PrivateDialogEnabled] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.ComSave] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.Configured, (int) DtmFunctions.SetParameters] = DtmState.Configured;

			// GoingOffline
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.Config] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.PrepareToReleaseCommunication] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.ReleaseCommunication] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.InvokeFunctionRequest] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.SetLanguage] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.GetActiveXGuid] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.GetActiveXProgId] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.GetInformation] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.DownloadRequest] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.UploadRequest] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.CancelAction] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.GetFunctions] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.GetParameters] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.OnDisconnectResponse] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.OnDisconnectFailure] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.OnAbort] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.ComSave] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.GoingOffline, (int) DtmFunctions.SetParameters] = DtmState.GoingOffline;

			// Online
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.Config] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.PrepareToReleaseCommunication] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.ReleaseCommunication] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.InvokeFunctionRequest] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.SetLanguage] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetActiveXGuid] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetActiveXProgId] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetInformation] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.DownloadRequest] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.UploadRequest] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.CancelAction] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetFunctions] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetParameters] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetDeviceIdentificationInformation] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetDocumentation] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GetChannels] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.GoOffline] = DtmState.GoingOffline;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.OnAbort] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.ComSave] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.Online, (int) DtmFunctions.SetParameters] = DtmState.Online;

			// GoingOnline
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.Config] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.PrepareToReleaseCommunication] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.ReleaseCommunication] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.InvokeFunctionRequest] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.SetLanguage] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetActiveXGuid] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetActiveXProgId] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetInformation] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.DownloadRequest] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.UploadRequest] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.CancelAction] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetFunctions] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetParameters] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetChannels] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetDeviceIdentificationInformation] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.GetDocumentation] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.OnConnectResponse] = DtmState.Online;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.OnConnectFailure] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.OnAbort] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.ComSave] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.GoingOnline, (int) DtmFunctions.SetParameters] = DtmState.GoingOnline;

			// Destroyed
			allowedDtmFunctions[ (int) DtmState.Destroyed, (int) DtmFunctions.PrepareToRelease] = DtmState.Zombie;

			// CommunicationSet
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.Config] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.PrepareToReleaseCommunication] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.ReleaseCommunication] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.InvokeFunctionRequest] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.SetLanguage] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetActiveXGuid] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetActiveXProgId] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.SetSystemGuiLabel] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetInformation] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.DownloadRequest] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.UploadRequest] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.ComStart] = DtmState.Configured;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.CancelAction] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetFunctions] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetParameters] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetChannels] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetDeviceIdentificationInformation] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GetDocumentation] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.PrivateDialogEnabled] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.GoOnline] = DtmState.GoingOnline;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.OnAbort] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.ComSave] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.SetParameters] = DtmState.CommunicationSet;
			allowedDtmFunctions[ (int) DtmState.CommunicationSet, (int) DtmFunctions.ComStop] = DtmState.CommunicationSet;

			// Zombie
			allowedDtmFunctions[ (int) DtmState.Zombie, (int) DtmFunctions.ComInitNew] = DtmState.NewCreated;
			allowedDtmFunctions[ (int) DtmState.Zombie, (int) DtmFunctions.ComLoad] = DtmState.ExistingCreated;
		}

		private void InitAllowedEvents() {
			allowedEvents = new DoubleDictionnary<DtmState, string, DtmState>();

			// Running
			allowedEvents[DtmState.Running, "FunctionFinished"] = DtmState.Running ;
			allowedEvents[DtmState.Configured, "FunctionFinished"] = DtmState.Configured ;
			allowedEvents[DtmState.GoingOffline, "FunctionFinished"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.Online, "FunctionFinished"] = DtmState.Online ;
			allowedEvents[DtmState.GoingOnline, "FunctionFinished"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.CommunicationSet, "FunctionFinished"] = DtmState.CommunicationSet ;

			allowedEvents[DtmState.Running, "FunctionsListChanged"] = DtmState.Running ;
			allowedEvents[DtmState.Configured, "FunctionsListChanged"] = DtmState.Configured ;
			allowedEvents[DtmState.GoingOffline, "FunctionsListChanged"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.Online, "FunctionsListChanged"] = DtmState.Online ;
			allowedEvents[DtmState.GoingOnline, "FunctionsListChanged"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.CommunicationSet, "FunctionsListChanged"] = DtmState.CommunicationSet ;

			// GoingOffline
			allowedEvents[ DtmState.GoingOffline, "OnReadyToReleaseProtocol" ] = DtmState.GoingOffline;
			allowedEvents[ DtmState.Online, "OnReadyToReleaseProtocol" ] = DtmState.Online;
			allowedEvents[ DtmState.GoingOnline, "OnReadyToReleaseProtocol" ] = DtmState.GoingOnline;
			allowedEvents[ DtmState.CommunicationSet, "OnReadyToReleaseProtocol" ] = DtmState.CommunicationSet;

			// TOTALLY allowed events
			allowedEvents[DtmState.CommunicationSet, "KI_ErrorOccured"] = DtmState.CommunicationSet ;
			allowedEvents[DtmState.Configured, "KI_ErrorOccured"] = DtmState.Configured ;
			allowedEvents[DtmState.Destroyed, "KI_ErrorOccured"] = DtmState.Destroyed ;
			allowedEvents[DtmState.ExistingCreated, "KI_ErrorOccured"] = DtmState.ExistingCreated ;
			allowedEvents[DtmState.GoingOffline, "KI_ErrorOccured"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.GoingOnline, "KI_ErrorOccured"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.NewCreated, "KI_ErrorOccured"] = DtmState.NewCreated ;
			allowedEvents[DtmState.NewEnabled, "KI_ErrorOccured"] = DtmState.NewEnabled ;
			allowedEvents[DtmState.Null, "KI_ErrorOccured"] = DtmState.Null ;
			allowedEvents[DtmState.Online, "KI_ErrorOccured"] = DtmState.Online ;
			allowedEvents[DtmState.Running, "KI_ErrorOccured"] = DtmState.Running ;
			allowedEvents[DtmState.Up, "KI_ErrorOccured"] = DtmState.Up ;
			allowedEvents[DtmState.Zombie, "KI_ErrorOccured"] = DtmState.Zombie ;

			allowedEvents[DtmState.CommunicationSet, "OnUploadFinished"] = DtmState.CommunicationSet ;
			allowedEvents[DtmState.Configured, "OnUploadFinished"] = DtmState.Configured ;
			allowedEvents[DtmState.Destroyed, "OnUploadFinished"] = DtmState.Destroyed ;
			allowedEvents[DtmState.ExistingCreated, "OnUploadFinished"] = DtmState.ExistingCreated ;
			allowedEvents[DtmState.GoingOffline, "OnUploadFinished"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.GoingOnline, "OnUploadFinished"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.NewCreated, "OnUploadFinished"] = DtmState.NewCreated ;
			allowedEvents[DtmState.NewEnabled, "OnUploadFinished"] = DtmState.NewEnabled ;
			allowedEvents[DtmState.Null, "OnUploadFinished"] = DtmState.Null ;
			allowedEvents[DtmState.Online, "OnUploadFinished"] = DtmState.Online ;
			allowedEvents[DtmState.Running, "OnUploadFinished"] = DtmState.Running ;
			allowedEvents[DtmState.Up, "OnUploadFinished"] = DtmState.Up ;
			allowedEvents[DtmState.Zombie, "OnUploadFinished"] = DtmState.Zombie ;

			allowedEvents[DtmState.CommunicationSet, "OnDownloadFinished"] = DtmState.CommunicationSet ;
			allowedEvents[DtmState.Configured, "OnDownloadFinished"] = DtmState.Configured ;
			allowedEvents[DtmState.Destroyed, "OnDownloadFinished"] = DtmState.Destroyed ;
			allowedEvents[DtmState.ExistingCreated, "OnDownloadFinished"] = DtmState.ExistingCreated ;
			allowedEvents[DtmState.GoingOffline, "OnDownloadFinished"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.GoingOnline, "OnDownloadFinished"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.NewCreated, "OnDownloadFinished"] = DtmState.NewCreated ;
			allowedEvents[DtmState.NewEnabled, "OnDownloadFinished"] = DtmState.NewEnabled ;
			allowedEvents[DtmState.Null, "OnDownloadFinished"] = DtmState.Null ;
			allowedEvents[DtmState.Online, "OnDownloadFinished"] = DtmState.Online ;
			allowedEvents[DtmState.Running, "OnDownloadFinished"] = DtmState.Running ;
			allowedEvents[DtmState.Up, "OnDownloadFinished"] = DtmState.Up ;
			allowedEvents[DtmState.Zombie, "OnDownloadFinished"] = DtmState.Zombie ;

			// OnProgress
			allowedEvents[DtmState.Configured, "OnProgress"] = DtmState.Configured ;
			allowedEvents[DtmState.GoingOffline, "OnProgress"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.Online, "OnProgress"] = DtmState.Online ;
			allowedEvents[DtmState.GoingOnline, "OnProgress"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.CommunicationSet, "OnProgress"] = DtmState.CommunicationSet ;

			// SaveRequest
			allowedEvents[DtmState.Running, "SaveRequest"] = DtmState.Running ;
			allowedEvents[DtmState.Configured, "SaveRequest"] = DtmState.Configured ;
			allowedEvents[DtmState.GoingOffline, "SaveRequest"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.Online, "SaveRequest"] = DtmState.Online ;
			allowedEvents[DtmState.GoingOnline, "SaveRequest"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.CommunicationSet, "SaveRequest"] = DtmState.CommunicationSet ;

			// OnParameterChanged
			allowedEvents[DtmState.Running, "OnParameterChanged"] = DtmState.Running ;
			allowedEvents[DtmState.Configured, "OnParameterChanged"] = DtmState.Configured ;
			allowedEvents[DtmState.GoingOffline, "OnParameterChanged"] = DtmState.GoingOffline ;
			allowedEvents[DtmState.Online, "OnParameterChanged"] = DtmState.Online ;
			allowedEvents[DtmState.GoingOnline, "OnParameterChanged"] = DtmState.GoingOnline ;
			allowedEvents[DtmState.CommunicationSet, "OnParameterChanged"] = DtmState.CommunicationSet ;

			// OnTopologyChanged
			allowedEvents[DtmState.Configured, "OnTopologyChanged"] = DtmState.Configured ;
		}
		private void InitAllowedExtServices() {
			allowedExtServices = new DoubleDictionnary<DtmState, string, DtmState>();

			// OpenScreenInModalWindow
			allowedExtServices[DtmState.Running, "OpenScreenInModalWindow"] = DtmState.Running ;
			allowedExtServices[DtmState.Configured, "OpenScreenInModalWindow"] = DtmState.Configured ;
			allowedExtServices[DtmState.GoingOffline, "OpenScreenInModalWindow"] = DtmState.GoingOffline ;
			allowedExtServices[DtmState.Online, "OpenScreenInModalWindow"] = DtmState.Online ;
			allowedExtServices[DtmState.GoingOnline, "OpenScreenInModalWindow"] = DtmState.GoingOnline ;
			allowedExtServices[DtmState.CommunicationSet, "OpenScreenInModalWindow"] = DtmState.CommunicationSet ;

			// OpenScreenInEmbbeddedWindow
			allowedExtServices[DtmState.Running, "OpenScreenInEmbbeddedWindow"] = DtmState.Running ;
			allowedExtServices[DtmState.Configured, "OpenScreenInEmbbeddedWindow"] = DtmState.Configured ;
			allowedExtServices[DtmState.GoingOffline, "OpenScreenInEmbbeddedWindow"] = DtmState.GoingOffline ;
			allowedExtServices[DtmState.Online, "OpenScreenInEmbbeddedWindow"] = DtmState.Online ;
			allowedExtServices[DtmState.GoingOnline, "OpenScreenInEmbbeddedWindow"] = DtmState.GoingOnline ;
			allowedExtServices[DtmState.CommunicationSet, "OpenScreenInEmbbeddedWindow"] = DtmState.CommunicationSet ;

			// OpenScreenMessageInModalWindow
			allowedExtServices[DtmState.Running, "OpenScreenMessageInModalWindow"] = DtmState.Running ;
			allowedExtServices[DtmState.Configured, "OpenScreenMessageInModalWindow"] = DtmState.Configured ;
			allowedExtServices[DtmState.GoingOffline, "OpenScreenMessageInModalWindow"] = DtmState.GoingOffline ;
			allowedExtServices[DtmState.Online, "OpenScreenMessageInModalWindow"] = DtmState.Online ;
			allowedExtServices[DtmState.GoingOnline, "OpenScreenMessageInModalWindow"] = DtmState.GoingOnline ;
			allowedExtServices[DtmState.CommunicationSet, "OpenScreenMessageInModalWindow"] = DtmState.CommunicationSet ;

			// ComRequest
			allowedExtServices[DtmState.GoingOffline, "ComRequest"] = DtmState.GoingOffline ;
			allowedExtServices[DtmState.Online, "ComRequest"] = DtmState.Online ;
			allowedExtServices[DtmState.GoingOnline, "ComRequest"] = DtmState.GoingOnline ;
			allowedExtServices[DtmState.CommunicationSet, "ComRequest"] = DtmState.CommunicationSet ;
		}

		private void InitEventsServiceExecutor() {
			this.extServiceExecutors = new Dictionary<string, FdtDtmInterfaceManager>();
			this.eventExecutors = new Dictionary<string, FdtDtmInterfaceManager>();

			this.extServiceExecutors.Add("OpenScreenInEmbbeddedWindow", this.functionManager);
			this.extServiceExecutors.Add("OpenScreenInModalWindow", this.functionManager);
			this.extServiceExecutors.Add("OpenScreenMessageInModalWindow", this.functionManager);
			this.extServiceExecutors.Add("ComRequest", this.communicationManager);

			this.eventExecutors.Add("KI_ErrorOccured", this.coreManager);
			this.eventExecutors.Add("FunctionFinished", this.functionManager);
			this.eventExecutors.Add("FunctionsListChanged", this.functionManager);
			this.eventExecutors.Add("OnUploadFinished", this.communicationManager);
			this.eventExecutors.Add("OnDownloadFinished", this.communicationManager);
			this.eventExecutors.Add("OnReadyToReleaseProtocol", this.communicationManager);
			this.eventExecutors.Add("OnTopologyChanged", this.communicationManager);
			this.eventExecutors.Add("OnProgress", this.coreManager);
			this.eventExecutors.Add("SaveRequest", this.coreManager);
			this.eventExecutors.Add("OnParameterChanged", this.coreManager);
		}

		private void InitAllowedFunctionsToChangeDataSetState()
		{
			int numberOfAutomatonStates = Enum.GetValues(typeof(DataSetState)).Length;
			int numberOfFunctions = Enum.GetValues(typeof(DtmFunctions)).Length;
			this.dataSetStateAutomaton = new DataSetState[numberOfAutomatonStates, numberOfFunctions];

			for(int i = 0 ; i < dataSetStateAutomaton.GetLength(0) ; ++i)
				for(int j = 0 ; j < dataSetStateAutomaton.GetLength(1) ; ++j)
					dataSetStateAutomaton[i, j] = DataSetState.Null;

			dataSetStateAutomaton[(int)DataSetState.Default, (int)DtmFunctions.PrepareToDelete] = DataSetState.Zombie;
			dataSetStateAutomaton[(int)DataSetState.Default, (int)DtmFunctions.GetDeviceIdentificationInformation] = DataSetState.AllDataLoaded;
			dataSetStateAutomaton[(int)DataSetState.Default, (int)DtmFunctions.SetParameters] = DataSetState.ValidModified;
			dataSetStateAutomaton[(int)DataSetState.Default, (int)DtmFunctions.ComLoad] = DataSetState.AllDataLoaded;

			dataSetStateAutomaton[(int)DataSetState.AllDataLoaded, (int)DtmFunctions.PrepareToDelete] = DataSetState.Zombie;
			dataSetStateAutomaton[(int)DataSetState.AllDataLoaded, (int)DtmFunctions.GetDocumentation] = DataSetState.AllDataLoaded;
			dataSetStateAutomaton[(int)DataSetState.AllDataLoaded, (int)DtmFunctions.GetDeviceIdentificationInformation] = DataSetState.AllDataLoaded;
			dataSetStateAutomaton[(int)DataSetState.AllDataLoaded, (int)DtmFunctions.SetParameters] = DataSetState.ValidModified;

			dataSetStateAutomaton[(int)DataSetState.ValidModified, (int)DtmFunctions.PrepareToDelete] = DataSetState.Zombie;
			dataSetStateAutomaton[(int)DataSetState.ValidModified, (int)DtmFunctions.SetParameters] = DataSetState.ValidModified;

			dataSetStateAutomaton[(int)DataSetState.InvalidModified, (int)DtmFunctions.PrepareToDelete] = DataSetState.Zombie;
			dataSetStateAutomaton[(int)DataSetState.InvalidModified, (int)DtmFunctions.GetDocumentation] = DataSetState.AllDataLoaded;
			dataSetStateAutomaton[(int)DataSetState.InvalidModified, (int)DtmFunctions.SetParameters] = DataSetState.ValidModified;
		}

		#endregion Initializations
		#region Register Methods
		[ComRegisterFunction()]
		public static void _RegisterComObject(Type type)
		{
			string keyName = "CLSID\\{" + type.GUID.ToString() + "}" + "\\Implemented Categories";

			try
			{
				// Declaration of the component as a member of a category
				RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);

				if (key != null)
				{
					key.CreateSubKey("{036D1491-387B-11D4-86E1-00E0987270B9}");	//No Com
					key.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}"); //Com
					key.Close();
				}

				// Declaration of the Categories of the component in the Component Categories registry key
				// It allows to know which category exists and which one of them are managed by the component
				RegistryKey key2 = Registry.ClassesRoot.OpenSubKey("Component Categories", true);

				if (key2 != null)
				{
					key2.CreateSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}"); //Com
					key2.CreateSubKey("{036D1491-387B-11D4-86E1-00E0987270B9}");//No Com
					key2.Close();
				}
			}
			catch(Exception)
			{
				// If we can't register the DTM, there is no possible use. So raising an exception here seems logical.
				CoreManager._ThrowError(ErrorLevel.FatalError, "Cannot register the Dtm !");
			}
		}

		[ComUnregisterFunction()]
		public static void _UnregisterComObject(Type type)
		{
			// Use to unregister the Guid and category of the DTM

			string keyName = "CLSID\\{" + type.GUID.ToString() + "}" + "\\Implemented Categories";

			try
			{
				RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true);

				if (key != null)
				{
					key.DeleteSubKey("{036D1491-387B-11D4-86E1-00E0987270B9}");
					key.DeleteSubKey("{036D1490-387B-11D4-86E1-00E0987270B9}");
				}
			}
			catch(Exception)
			{
				CoreManager._ThrowError(ErrorLevel.FatalError, "Cannot unregister the Dtm !");
			}
		}
		#endregion Register Methods

		#region Init internal data

		private void LoadConfigFile()
		{
			string xsdConfigFilePath = Path.Combine(filesManager.DataFolderAbsolutePath, "./data/Schemas/DtmFmk/TechnoKernel/TechnoKernel/ConfigFile.xsd");
			string configFilePath = Path.Combine(filesManager.BinFolderAbsolutePath, _CONFIG_FILE_PATH);

			if (!File.Exists(configFilePath))
			{
				throw new System.IO.FileNotFoundException("Unable to get the config file from the following location: '" + configFilePath);
			}

			XmlReader reader;
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			readerSettings.IgnoreComments = true;
			readerSettings.IgnoreWhitespace = true;
			reader = XmlReader.Create(configFilePath, readerSettings);

			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "AKLayerToLoad":
							archiLayerPath = reader.GetAttribute("path");
							//Here we get the path from the startup path of the DTM
							archiLayerPath = Path.Combine(filesManager.BinFolderAbsolutePath, archiLayerPath).ToString();
							break;
						case "FdtDtmSupportedVersion":
							this.supportedFdtDtmVersion = reader.GetAttribute("version");
							break;
						case "VersionInformation":
							this.softwareVersion = reader.ReadOuterXml();
							break;
						default:
							break;
					}
				}
			}

			reader.Close();
		}

		private string GetSupportedFdtDtmVersion()
		{
			return supportedFdtDtmVersion;
		}

		/// <summary>
		/// Loads the AK By reflection
		/// </summary>
		/// <returns>The instance of this AK</returns>
		private IArchiLayer LoadAKByReflection()
		{
			return (IArchiLayer)TechnologicalKernel.Shared.CommonTools.InstanciateByReflection(this.archiLayerPath, typeof(IArchiLayer));
		}

		private void ErrorInXsd(object sender, ValidationEventArgs e) {
			throw new XmlSchemaException(e.Exception.ToString());
		}

		#endregion Init internal data
		#region DTM functions

		/// <summary>
		/// Returns true if this Dtm has right to launch the function specified by the parameter.
		/// </summary>
		/// <param name="function">The function to test validity.</param>
		/// <returns>True if function can be launched in the current state.</returns>
		private bool CanLaunchFunction(Enum function) {
			return (allowedDtmFunctions[(int)currentState, function.GetHashCode()] != DtmState.Null);
		}


		/// <summary>
		/// Applies the new state resulting of the given dtm function.
		/// </summary>
		/// <param name="transitionFunction">The function to launch</param>
		/// <returns>true if the level change</returns>
		public bool ApplyNewStateFromDtmFunction(Enum transitionFunction)
		{
			bool r = false;
			DtmState newState = allowedDtmFunctions[(int)currentState, transitionFunction.GetHashCode()];
			if (newState != currentState && newState != DtmState.Null)
			{
				r = true;
				currentState = newState;
			}
			return r;
		}

		/// <summary>
		/// Applies the new dataset state resulting of the given dtm function.
		/// </summary>
		/// <param name="transitionFunction">The function to launch</param>
		/// <returns>true if the level change</returns>
		public bool ApplyNewDataSetStateFromFunction(Enum transitionFunction)
		{
			bool res = false;
			DataSetState newDataSetState = dataSetStateAutomaton[(int)currentDataSetState, transitionFunction.GetHashCode()];
			if (newDataSetState != currentDataSetState && newDataSetState != DataSetState.Null)
			{
				res = true;
				currentDataSetState = newDataSetState;
			}
			return res;
		}

		/// <summary>
		/// Applies the new state following the transition function and notify the container to the device level change.
		/// </summary>
		/// <param name="transitionFunction">The function to launch</param>
		/// <param name="errorMessage">The error message</param>
		public void NotifyOnlineStateChanged(Enum transitionFunction, string errorMessage)
		{
			DtmState previousState = currentState;
			if(this.ApplyNewStateFromDtmFunction(transitionFunction))
			{
				DtmState newState = currentState;
				this.NotifyOnStateChanged(previousState, newState, errorMessage);
			}
		}

		private void NotifyOnStateChanged(DtmState previousState, DtmState newState, string errorMessage)
		{
			try
			{
				string dtmStateBuffer = null;

				switch (newState)
				{
					case DtmState.GoingOnline :
						if (dtmEvents2 != null)
						{
							dtmStateBuffer = CreateDtmStateBuffer(previousState, newState, errorMessage);
							dtmEvents2.OnStateChanged(systemTag, dtmStateBuffer);
						}
						break;
					case DtmState.Online :
						if (dtmEvents2 != null)
						{
							dtmStateBuffer = CreateDtmStateBuffer(previousState, newState, errorMessage);
							dtmEvents2.OnStateChanged(systemTag, dtmStateBuffer);
						}
						dtmEvents.OnOnlineStateChanged(systemTag, true);
						break;
					case DtmState.GoingOffline :
						if (dtmEvents2 != null)
						{
							dtmStateBuffer = CreateDtmStateBuffer(previousState, newState, errorMessage);
							dtmEvents2.OnStateChanged(systemTag, dtmStateBuffer);
						}
						break;
					case DtmState.CommunicationSet :
						if (dtmEvents2 != null)
						{
							dtmStateBuffer = CreateDtmStateBuffer(previousState, newState, errorMessage);
							dtmEvents2.OnStateChanged(systemTag, dtmStateBuffer);
						}
						dtmEvents.OnOnlineStateChanged(systemTag, false);
						break;
					case DtmState.NewEnabled :
						break;
					default: 
						break;
				}
			}
			catch (ExecutionEngineException) { /* Do nothing, application is being closed. */ }
			catch(Exception) {}
		}

		public void FunctionAskToSave(DtmFunctions function)
		{
			this.currentDtmFunctionForSaving = function;
			this.fdtContainer.SaveRequest(this.systemTag);
		}

		/// <summary>
		/// Creates the technology kernel specific DtmState buffer
		/// </summary>
		/// <param name="previousState">The previous state</param>
		/// <param name="newState">The new state</param>
		/// <param name="errorMessage">The error message</param>
		/// <returns>The buffer maching the techno kernel schema which specifies how to store a DtmState</returns>
		private string CreateDtmStateBuffer(DtmState previousState, DtmState newState, string errorMessage)
		{
			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(false, true, buffer);
            KeyValuePair<string, string> fdtNamespaceNameSpace = new KeyValuePair<string, string>("fdt", "x-schema:FDTDataTypesSchema.xml");

            Tools.Xml.Writing.StartBuffer(writer, "FDT", "x-schema:DTMStateSchema.xml", fdtNamespaceNameSpace);
			writer.WriteStartElement("DtmStateTransition");

			writer.WriteStartElement("PreviousState");
            writer.WriteAttributeString("dtmStateMachine", "x-schema:FDTDataTypesSchema.xml", System.Enum.GetName(typeof(DtmState), previousState).ToLower());
			writer.WriteEndElement();

			writer.WriteStartElement("CurrentState");
            writer.WriteAttributeString("dtmStateMachine", "x-schema:FDTDataTypesSchema.xml", System.Enum.GetName(typeof(DtmState), newState).ToLower());
			writer.WriteEndElement();

			if (!String.IsNullOrEmpty(errorMessage))
			{
                XmlReader errorReader = Tools.Xml.Reading.CreateXmlReader(errorMessage, true, true, true, new string[0]);

                errorReader.ReadToFollowing("CommunicationError", "x-schema:FDTDataTypesSchema.xml");
                writer.WriteNode(errorReader, false);
			}

			writer.WriteEndElement();

			Tools.Xml.Writing.CloseBuffer(writer);

			return buffer.ToString();
		}

		/// <summary>
		/// Returns true if this Dtm has right to launch the external service specified by the parameter.
		/// </summary>
		/// <param name="extService">The external service to test validity.</param>
		/// <returns>True if the external service can be launched in the current state.</returns>
		private bool CanLaunchExternalService(String extService) {
			return (this.allowedExtServices.ContainsKeys(currentState, extService));
		}

		/// <summary>
		/// Returns true if this Dtm has right to throw the event specified by the parameter.
		/// </summary>
		/// <param name="technoEvent">The event to test validity.</param>
		/// <returns>True if the event can be launched in the current state.</returns>
		private bool CanThrowEvent(String technoEvent) {
			return (this.allowedEvents.ContainsKeys(currentState, technoEvent));
		}

		/// <summary>
		/// Applies the new state following the Event given.
		/// </summary>
		/// <param name="technoEvent">The event which occured.</param>
		/// <returns>True if the state has follow the event.</returns>
		private bool ApplyNewStateFromEvent(String technoEvent) {
			bool res = false;
			if (this.allowedEvents.ContainsKeys(currentState, technoEvent)) {
				DtmState newState = this.allowedEvents[currentState, technoEvent];

				if (newState != currentState) {
					res = true;
					currentState = newState;
				}
			}

			return res;
		}

		/// <summary>
		/// Applies the new state following the external service given.
		/// </summary>
		/// <param name="extService">The external service launched</param>
		/// <returns>True if the state change following the launch of this service.</returns>
		private bool ApplyNewStateFromExtService(String extService) {
			bool res = false;

			DtmState newState = this.currentState;

			// If there is a change due to the event.
			if (this.allowedExtServices.ContainsKeys(currentState, extService)) {
				newState = this.allowedExtServices[currentState, extService];
			}

			if (newState != currentState) {
				res = true;
				currentState = newState;
			}

			return res;
		}

		#endregion DTM functions
		#region Core
		/// <summary>
		/// Using this method, allows any class to throw an error to manage it throw the CoreManager.
		/// </summary>
		/// <param name="errorLevel">The error level of the error to be raised.</param>
		/// <param name="errorMessage">The error message itself.</param>
		public void NotifyError(ErrorLevel errorLevel, String errorMessage)
		{
			this.coreManager.NotifyError(errorLevel, errorMessage);
		}

		#endregion Core
		#region FdtDtm Interface

		/// <summary>
		/// Retrieves the corresponding serviceExecutor from the service required.
		/// </summary>
		/// <param name="serviceId">The service for which we need to find the service executor</param>
		/// <returns>The executor of the service required.</returns>
		private FdtDtmInterfaceManager GetExtServiceExecutor(String serviceId)
		{
			FdtDtmInterfaceManager res = null;
			if (this.extServiceExecutors.ContainsKey(serviceId))
			{
				res = this.extServiceExecutors[serviceId];
			}
			else
			{
				throw new KeyNotFoundException("Cannot find the serviceId '" + serviceId + "'.");
			}

			return res;
		}

		/// <summary>
		/// Retrieves the corresponding Event executor the required event.
		/// </summary>
		/// <param name="eventId">The id of the event for which we need to find the event executor</param>
		/// <returns>The executor of the event required.</returns>
		private FdtDtmInterfaceManager GetEventExecutor(String eventId)
		{
			FdtDtmInterfaceManager res;
			if (this.eventExecutors.ContainsKey(eventId))
			{
				res = this.eventExecutors[eventId];
			}
			else
			{
				throw new KeyNotFoundException("Cannot find eventId '" + eventId + "'.");
			}

			return res;
		}

		#endregion FdtDtm Interface
		#region DTM functions actions

		/// <summary>
		/// <para>The DTM shall enter UI related information.</para>
		/// </summary>
		/// <param name="userInfo">FDTUserInformation schema</param>
		/// <returns>True if the DTM has been successfully configured ; False otherwise.</returns>
		public bool Config(string userInfo) {
			bool res = CanLaunchFunction(DtmFunctions.Config);

			if (res) {
                XmlReader reader = XmlReader.Create(new StringReader(userInfo));

				if (reader.ReadToFollowing("FDTUserInformation")) {
					this.userLevel = reader.GetAttribute("userLevel");
				}

				res = this.coreManager.Config(userInfo);
				ApplyNewStateFromDtmFunction(DtmFunctions.Config);
			}
			return (res);
		}

		/// <summary>
		/// <para>The FDT hands the DTM its system tag and its container (FDT 1.2.0 frames).</para>
		/// <para>Loads the Technological kernel configuration, creates the managers and starts the architecture layer.</para>
		/// </summary>
		/// <param name="systemTag">The systemTag representing this Dtm.</param>
		/// <param name="container">The root container object.</param>
		/// <returns>True if the DTM is ready; False otherwise.</returns>
		public bool Environment(string systemTag, IFdtContainer container)
		{
			return this.Environment(systemTag, container, new FdtDtmVersion(1, 2, 0, 0));
		}

		/// <summary>
		/// <para>The FDT hands the DTM its system tag, its container and its DTMEnvironmentSchema frame information (FDT 1.2.1 frames).</para>
		/// </summary>
		/// <param name="systemTag">The systemTag representing this Dtm.</param>
		/// <param name="container">The root container object.</param>
		/// <param name="frameInfo">The frame information (DTMEnvironmentSchema).</param>
		/// <returns>True if the DTM is ready; False otherwise.</returns>
		public bool Environment2(string systemTag, IFdtContainer container, string frameInfo)
		{
			return this.Environment(systemTag, container, GetFdtVersionFromDTMEnvironmentSchema(frameInfo));
		}

		private bool Environment(string systemTag, IFdtContainer container, FdtDtmVersion fdtVersion)
		{
			// An existing instance (Load) starts its offline operation here; a new one (InitNew) becomes enabled.
			DtmFunctions transition = (this.currentState == DtmState.ExistingCreated) ? DtmFunctions.StartOfflineOperation : DtmFunctions.Environment;
			bool res = CanLaunchFunction(transition);

			if (res)
			{
				this.systemTag = systemTag;
				this.fdtContainer = container;
				this.dtmEvents = container as IDtmEvents;
				this.dtmEvents2 = container as IDtmEvents2;

				this.LoadConfigFile();
				this.InstanciateManagers(systemTag, container, fdtVersion);

				this.archiLayer = this.LoadAKByReflection();
				this.archiLayer.SetSystemTag(systemTag);
				res = this.archiLayer.Initialize(this, this.informationManager, GetAppId(), this.filesManager);

				if (res)
				{
					this.archiLayer.ArchitectureUpdated += new ArchitectureUpdatedHandler(OnArchitectureUpdated);
					this.servicesProvider = this.archiLayer.GetServiceProvider();
					this.informationsProvider = this.archiLayer.GetInformationProvider();
					this.uiMessenger = this.archiLayer.GetUIMessengerProvider();
					if (this.uiMessenger != null)
					{
						this.uiMessenger.DtmSpecificEventOccured += this.OnEventMessagesOccured;
					}

					MessageExecutor messageExecutor = new MessageExecutor();
					messageExecutor.Start();
					this.akMessager = messageExecutor;

					foreach (FdtDtmInterfaceManager curManager in this.managers)
					{
						curManager.SetIntServicesProvider(this.servicesProvider);
						curManager.SetAKMessnger(this.akMessager);
					}
					this.informationManager.SetInformationsProvider(this.informationsProvider);

					ApplyNewStateFromDtmFunction(transition);
				}
			}

			return (res);
		}

		/// <summary>
		/// Instanciates the managers with the given parameters
		/// </summary>
		/// <param name="systemTag">The systemTag representing this Dtm.</param>
		/// <param name="container">The root container object.</param>
		private void InstanciateManagers(String systemTag, IFdtContainer container, FdtDtmVersion fdtVersion)
		{
			this.coreManager			= new CoreManager(container, systemTag, fdtVersion, filesManager, this);
			string supportedFdtDtmVersion = GetSupportedFdtDtmVersion();
			this.coreManager.SetSupportedFdtDtmVersion(supportedFdtDtmVersion);
			this.coreManager.SetSoftwareVersion(this.softwareVersion);

			this.functionManager		= new TechnologicalKernel.Functions.FunctionsManager(container, systemTag, fdtVersion, filesManager, this);
			this.communicationManager	= new TechnologicalKernel.Communication.CommunicationManager(container, systemTag, fdtVersion, filesManager, this);
			this.informationManager		= new TechnologicalKernel.Information.InformationManager(container, systemTag, fdtVersion, filesManager);

			managers = new List<FdtDtmInterfaceManager>();
			managers.Add(this.informationManager);
			managers.Add(this.coreManager);
			managers.Add(this.functionManager);
			managers.Add(this.communicationManager);

			this.InitEventsServiceExecutor();
		}

		/// <summary>
		/// The parameter changed, we need to notify the frame tp get the new ones, and we need to fire our events to update the UI
		/// </summary>
		public void OnArchitectureUpdated()
		{
			if (this.projectLoadInProgress == false)
			{
				this.CallOnParameterChanged();
				this.CallOnFunctionListChanged();
			}
		}

		private void CallOnFunctionListChanged()
		{
			object[] parameters = new object[] { this.systemTag};
			Thread th = new Thread(new ParameterizedThreadStart(OnFunctionChanged));
			th.Start(parameters);
		}

		private void OnFunctionChanged(object args)
		{
			try
			{
				this.dtmEvents.OnFunctionChanged(this.systemTag);
			}
			catch (ExecutionEngineException) { /* Do nothing, application is being closed. */ }
			catch(Exception) {}
		}

		private readonly object GetFunctionLocker = new object();

		/// <summary>
		/// <para>The DTM returns the list of its functions.</para>
		/// <para>Called by the FDT whenever it needs an update of the function list.</para>
		/// </summary>
		/// <param name="operationState">The current type of execution (NewEnabled/Config...)</param>
		/// <returns>An XML document with a valid FDT root tag</returns>
		public string GetFunctions(string operationState)
		{
			lock (this.GetFunctionLocker)
			{
				if (CanLaunchFunction(DtmFunctions.GetFunctions))
				{
					return this.functionManager.GetFunctions(operationState);
				}
				else
				{
					return "<FDT/>";
				}
			}
		}

		/// <summary>
		/// The DTM shall enter DataSet related information.
		/// </summary>
		/// <param name="deviceType">Describes which product type shall be used.</param>
		/// <returns>True if the method is successfull,False otherwise</returns>
		public bool InitNew(string deviceType) {
			bool res = CanLaunchFunction(DtmFunctions.InitNew);

			if (res) {
				res = this.coreManager.InitNew(deviceType);

				if (res == true) {
					ApplyNewStateFromDtmFunction(DtmFunctions.InitNew);
				}
			}

			return (res);
		}

		/// <summary>
		/// <para>The FDT is processing its own client/server communication.</para>
		/// <para>The FDT names the function call that invoked this method and provides parameters needed to complete the request.</para> 
		/// </summary>
		/// <param name="invokeId">A string to identify the FDT function invocation.</param>
		/// <param name="functionCall">A FDTFunctionCall element containing the requested parameter identifier for the parameter list element.</param>
		/// <returns>true if the invokeID is recognized by DTM ; false otherwise.</returns>
		public bool InvokeFunctionRequest(string invokeId, string functionCall)
		{
			bool res = CanLaunchFunction(DtmFunctions.InvokeFunctionRequest);
			if (res) {
				res = this.functionManager.InvokeFunctionRequest(invokeId, functionCall);
			}

			return (res);
		}

		/// <summary>
		/// <para>This method shall notify DTM that it will be released.</para>
		/// </summary>
		/// <returns>Returns true if the method is successfull, the behavior if not defined.</returns>
		public bool PrepareToDelete() {
			bool res = CanLaunchFunction(DtmFunctions.PrepareToDelete);
			if (res) {
				res = this.coreManager.PrepareToDelete();
			}

			ApplyNewStateFromDtmFunction(DtmFunctions.PrepareToDelete);
			ApplyNewDataSetStateFromFunction(DtmFunctions.PrepareToDelete);

			return (res);
		}

		/// <summary>
		/// This method shall notify DTM that it will be released but not deleted.
		/// </summary>
		/// <returns>Returns true if the method is successfull, the behavior if not defined.</returns>
		public bool PrepareToRelease()
		{
			lock (this.releaseDTMInProgressLocker)
			{
				bool res = CanLaunchFunction(DtmFunctions.PrepareToRelease);
				if (res)
				{
					this.projectLoadInProgress = false;

                    if (this.coreManager.SaveBeforeRelease == true)
					{
						this.fdtContainer.SaveRequest(this.systemTag);
                        this.coreManager.SaveBeforeRelease = false;
					}

					this.archiLayer.PrepareToRelease();
					this.archiLayer.ArchitectureUpdated -= new ArchitectureUpdatedHandler(OnArchitectureUpdated);
					this.archiLayer = null;

					foreach (FdtDtmInterfaceManager curManager in this.managers)
					{
						curManager.SetIntServicesProvider(null);
						curManager.SetAKMessnger(null);
					}
					// The messages executor started with the kernel (Environment) ends with it.
					(this.akMessager as MessageExecutor)?.Stop();

					this.coreManager.PrepareToRelease();
				}
				ApplyNewStateFromDtmFunction(DtmFunctions.PrepareToRelease);
				this.PrepareToReleaseDone = true;
				return (res);
			}
		}

		private readonly object connectionSyncObject = new object();
        
		/// <summary>
		/// The DTM is released from its communication.
		/// </summary>
		/// <returns>Returns true if the method is successfull,false otherwise.</returns>
		public bool PrepareToReleaseCommunication() {
			lock (this.connectionSyncObject)
			{
				bool res = CanLaunchFunction(DtmFunctions.PrepareToReleaseCommunication);
				try
				{
					if (res) {
						this.isInPrepareToReleaseCommunication = true;
						res = this.communicationManager.PrepareToReleaseCommunication();
					}

					if (res) {
						ApplyNewStateFromDtmFunction(DtmFunctions.PrepareToReleaseCommunication);
					}
				}
				catch (Exception)
				{
					// communicationManager.ReleaseCommunication can fail, we should not set DTM in release communication state but finish the call.
				}

				this.isInPrepareToReleaseCommunication = false;

				return (res);
			}
		}

		/// <summary>
		/// Indicates whether the PrepareToReleaseCommunication method started or not
		/// </summary>
		public bool IsInPrepareToReleaseCommunication
		{
			get { return this.isInPrepareToReleaseCommunication; }
		}

		/// <summary>
		/// Stores the current storage state
		/// </summary>
		public StorageState CurrentStorageState
		{
			get { return currentStorageState; }
			set { currentStorageState = value;}
		}

		/// <summary>
		/// The FDT notifies the DTM to enable or disable it's access to the device.
		/// </summary>
		/// <param name="enabled">True to enable it ; False to set it disabled.</param>
		/// <returns>True if the DTM is configured in online mode ; False otherwise.</returns>
		public bool PrivateDialogEnabled(bool enabled) {
			bool res = CanLaunchFunction(DtmFunctions.PrivateDialogEnabled);
			if (res) {
				res = this.functionManager.PrivateDialogEnabled(enabled);
			}

			ApplyNewStateFromDtmFunction(DtmFunctions.PrivateDialogEnabled);

			return (res);
		}

		/// <summary>
		/// Method that allows FDT to release the DTM from its opened communication channel.
		/// </summary>
		/// <returns>Returns true if the communication connection is released ; False otherwise (if the DTM does not need communication channel to run).</returns>
		public bool ReleaseCommunication() {
			bool res = CanLaunchFunction(DtmFunctions.ReleaseCommunication);
			if (res) {
				res = this.communicationManager.ReleaseCommunication();
			}

			if (res) {
				ApplyNewStateFromDtmFunction(DtmFunctions.ReleaseCommunication);
				// Without its channel the DTM is back to configured.
				NotifyOnlineStateChanged(DtmFunctions.ComStart, null);
			}

			return (res);
		}

		/// <summary>
		/// This method establishes the communication reference with the communication manager.
		/// </summary>
		/// <param name="communication">The communication object.</param>
		/// <returns>True if the DTM is allowed to launch communication otherwise.</returns>
		public bool SetCommunication(IFdtCommunication communication) {
			lock (this.connectionSyncObject)
			{
				bool res = CanLaunchFunction(DtmFunctions.SetCommunication);

				if (res) {
					res = this.communicationManager.SetCommunication(communication);
				}

				if (res) {
					ApplyNewStateFromDtmFunction(DtmFunctions.SetCommunication);
					// With its channel set the DTM may go online: communication set.
					NotifyOnlineStateChanged(DtmFunctions.ComStop, null);
					
					object[] serviceRes = this.servicesProvider.ExecuteInternalService(
																						"GoOnlineService",
																						new object[]{}
																					  );
					if (serviceRes != null && serviceRes.Length == 1 && serviceRes[0] is bool) {
						res = (bool)serviceRes[0];
					}
				}

				return (res);
			}
		} 

		/// <summary>
		/// <para>The FDT sets the language used by the DTM.</para>
		/// <para>Clients of a dtm changes the current localized resources by calling this function</para>
		/// <para>Different language changes are possible during the lifetime of a DTM.</para>
		/// <para>Success is indicated by the return value.</para>
		/// </summary>
		/// <param name="languageId">The LCID language identifier.</param>
		/// <returns>"True" means that the resources are successfully loaded, "False" means that the resources are not installed.</returns>
		public bool SetLanguage(int languageId) {
			bool res = CanLaunchFunction(DtmFunctions.SetLanguage);

			if (res) {
				this.translating = true;
				res = this.coreManager.SetLanguage(languageId);
				this.translating = false;

				if (this.isLoaded == true)
				{
                    this.archiLayer.SetDataToLoad(dataToLoad);
				}

				this.projectLoadInProgress = false;
			}

			return (res);
		}

		private FdtDtmVersion GetFdtVersionFromDTMEnvironmentSchema(String frameInfo)
		{
            XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(true, frameInfo, true, true, true, new string[] { Path.Combine(filesManager.DataFolderAbsolutePath, "./Schemas/Interface_FDT_DTM/FdtDtmSpecification/DTMEnvironmentSchema.xsd") });

			int major = 0, minor = 0, release = 0, build = 0;

			if (reader.ReadToFollowing("fdtvers:FDTVersion"))
			{
				major = Int32.Parse(reader.GetAttribute("major"));
				minor = Int32.Parse(reader.GetAttribute("minor"));
				release = Int32.Parse(reader.GetAttribute("release"));
				build = Int32.Parse(reader.GetAttribute("build"));
			}

			return new FdtDtmVersion(major, minor, release, build);
		}

		/// <summary>
		/// <para>The FDT provides an additional string to be appended to the Gui-Label.</para>
		/// <para>This additional information may be, for example, attached within brackets. </para>
		/// <para>If system specific information is already attached to the Gui-Label the additional information is appended to this string.</para>
		/// <para>The DTM does not know the content of the appended string.</para>
		/// <para>If the additional system specific information changes the FDT will update DtmInformation.Gui-Label again.</para>
		/// <para>The DTM always returns the original Gui-Label without the system specific information.</para>
		/// </summary>
		/// <param name="systemGuiLabel">A new name describing which system is using this DTM.</param>
		/// <returns>Returns wether the method is successfull or not.</returns>
		public bool SetSystemGuiLabel(string systemGuiLabel) {
			bool res = CanLaunchFunction(DtmFunctions.SetSystemGuiLabel);
			if (res) {
				res = this.functionManager.SetSystemGuiLabel(systemGuiLabel);
			}

			ApplyNewStateFromDtmFunction(DtmFunctions.SetSystemGuiLabel);

			return (res);
		}

		/// <summary>
		///  <para>Retrieves the corresponding Guid from the panel dictionnary contains in the FunctionsManager</para>
		/// </summary>
		/// <param name="functionCall">The function call</param>
		/// <returns>The ActiveX Guid of the panel</returns>
		public string GetActiveXGuid(string functionCall) {
			string guid = String.Empty;

            if (CanLaunchFunction(DtmFunctions.GetActiveXGuid))
			{
				TechnologicalKernel.Functions.HMIFunctionCall decodedFunctionCall = DecodeFunctionCall(functionCall);
				string screenName;
				if (this.functionManager.LoadUseOfScreen(decodedFunctionCall.functionId, out screenName))
				{
					guid = GetActiveXGuidForPanel(screenName);
				}
			}

			return (guid);
		}

		/// <summary>
		///  <para>Retrieves the corresponding ProgId from the panel dictionnary contains in the FunctionsManager</para>
		/// </summary>
		/// <param name="functionCall">The function call</param>
		/// <returns>The ActiveX ProgId of the panel</returns>
		public string GetActiveXProgId(string functionCall) {
			string progId = String.Empty;
			if (CanLaunchFunction(DtmFunctions.GetActiveXProgId))
			{
				TechnologicalKernel.Functions.HMIFunctionCall decodedFunctionCall = DecodeFunctionCall(functionCall);
				string screenName;
				if (this.functionManager.LoadUseOfScreen(decodedFunctionCall.functionId, out screenName))
				{
					progId = GetActiveXProgIdForPanel(screenName);
				}
			}

			return (progId);
		}

		/// <summary>
		/// Decodes an FDT function call.
		/// </summary>
		/// <param name="fdtFunctionCall">The FDTFunctionCall buffer</param>
		/// <returns>The decoded function call</returns>
		public TechnologicalKernel.Functions.HMIFunctionCall DecodeFunctionCall(string fdtFunctionCall)
		{
            XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(true, fdtFunctionCall, true, true, true, new string[] { Path.Combine(filesManager.DataFolderAbsolutePath, "./Schemas/Interface_FDT_DTM/FdtDtmSpecification/DTMFunctionCallSchema.xsd") });

			string functionId = null;
			string operationPhase = null;

			while (reader.Read())
			{
				if (reader.Name == "FDTFunctionCall")
				{
                    functionId = reader.GetAttribute("functionId", "x-schema:DTMFunctionsSchema.xml");
                    operationPhase = reader.GetAttribute("operationPhase", "x-schema:FDTOperationPhaseSchema.xml");
					break;
				}
			}

			return new TechnologicalKernel.Functions.HMIFunctionCall(functionId, operationPhase);
		}

		/// <summary>
		/// <para>Returns the documentation of a device associated DTM.</para>
		/// <para>Example: sensor1 --> DD V4 Documentation</para>
		/// </summary>
		/// <param name="functionCall">How to access the documentation.</param>
		/// <returns>Returns the document text.</returns>
		public string GetDocumentation(string functionCall) {
			string result;
			if (CanLaunchFunction(DtmFunctions.GetDocumentation))
			{
				string title = GetDtmID();
	
				if (title == null) {
					title = "My title";
				}

				result = this.coreManager.GetDocumentation(title);
			}
			else
			{
				result = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// <para>Returns the information of a configured Device.</para>
		/// <para>Source: DataSet.rootInformation.</para>
		/// </summary>
		/// <returns>Returns the information of a configured Device.</returns>
		public string GetInformation() {
			string result;
			if (CanLaunchFunction(DtmFunctions.GetInformation))
			{
				result = this.coreManager.GetInformation();
			}
			else
			{
				result = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// <para>Returns the identification information of a device.</para>
		/// </summary>
		/// <param name="request">An unspecified request string</param>
		/// <param name="protocolId">FieldBusType of the device.</param>
		/// <returns>Returns the identification information of the device.</returns>
		public string GetDeviceIdentificationInformation(string request, string protocolId) {
			string result;
			if (CanLaunchFunction(DtmFunctions.GetDeviceIdentificationInformation))
			{
                result = this.communicationManager.GetDeviceIdentificationInformation(request, protocolId);
			}
			else
			{
				result = string.Empty;
			}

			return result;
		}

        public void GetClassID(out Guid pClassID)
        {
            pClassID = new System.Guid("3f360919-92e6-4601-9223-d29c26683124");
        }

		/// <summary>
		/// Initializes the DTM when it is created for the first time. Only the method InitNew is allowed after a root_load in the Up state.
		/// </summary>
		public void InitNew()
		{
			this.PrepareToReleaseDone = false;

			string appId = GetAppId();
			object[] dlls = GetArchiveList();
            if (dlls == null)
            {
                dlls = new object[4];
                dlls[0] = false;
                dlls[1] = "data.zip";
                dlls[2] = false;
                dlls[3] = String.Empty;
            }

        	this.filesManager = new FilesManager(appId, dlls);

			if (CanLaunchFunction(DtmFunctions.ComInitNew))
			{
                this.isLoaded = false;
				ApplyNewStateFromDtmFunction(DtmFunctions.ComInitNew);
			}
		}

		/// <summary>
		/// <para>The DTM shall enter DataSet related information.</para>
		/// <para>OleInitializable::Load is invoked by the FDT COM host to cause COM controls to load their properties from the persisted values.</para><para>They are provided in the specified instance of the pPropBag object.</para> 
		/// <para>This method is called before OleControl::OnControlInfoChanged is called.</para>
		/// <para>The DTM should wait until "Load" is called to load the control correctly depending on the language set.</para>
		/// </summary>
		/// <param name="pPropBag">A pointer to the IPropertyBag interface of the property bag. Using this pointer, the object can read its properties.</param>
		/// <param name="pErrorLog">A pointer to the IErrorLog interface of the error log</param>
		public void Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog)
		{
			this.PrepareToReleaseDone = false;
			this.projectLoadInProgress = true;

			object systemData = null;
			string appId = GetAppId();
			object[] dlls = GetArchiveList();
			this.filesManager = new FilesManager(appId, dlls);

			if (CanLaunchFunction(DtmFunctions.ComLoad))
			{
				pPropBag.Read(_SAVED_DATA_NAME, out systemData, pErrorLog);

				if (systemData != null && systemData.GetType() == typeof(String))
				{
					this.dataToLoad = (String)systemData;
					this.isLoaded = true;
				}
				else
				{
					CoreManager._ThrowError(ErrorLevel.FatalError, "Unable to get saved data.");
				}

				ApplyNewStateFromDtmFunction(DtmFunctions.ComLoad);
				ApplyNewDataSetStateFromFunction(DtmFunctions.ComLoad);
				this.CurrentStorageState = StorageState.Persistent;
			}
		}

		private const String _SAVED_DATA_NAME = "DtmConfiguration";

		/// <summary>
		/// <para>OleInitializable::Save is invoked by the FDT COM host to cause COM controls to save their current property values.</para>
		/// <para>They are provided in the specified instance of the pPropBag object.</para>
		/// <para>Because we want to be sure the Device instance do not change during the Save, we need to lock its DataSet</para>
		/// </summary>
		/// <param name="pPropBag">A pointer to the IPropertyBag interface of the property bag. Using this pointer, the object can save its properties.</param>
		/// <param name="fClearDirty">Indicates whether the control's dirty flag is cleared.</param>
		/// <param name="fSaveAllProperties">Indicates if all properties should be saved.</param>
		public void Save(UCOMIPropertyBag pPropBag, [In] Boolean fClearDirty, [In] Boolean fSaveAllProperties)
		{
			bool result = CanLaunchFunction(DtmFunctions.ComSave);

			bool lockDataSet = result && this.fdtContainer.LockDataSet(this.systemTag);

			if (result)
			{
                if (lockDataSet)
				{
                    object systemData = this.archiLayer.GetDataToSave();

					pPropBag.Write(_SAVED_DATA_NAME, ref systemData);

					// No modification to save
					if ((String) systemData == String.Empty)
					{
						CallOnParameterChanged();
					}
					else
					{
						ApplyNewStateFromDtmFunction(DtmFunctions.ComSave);
						this.CurrentStorageState = StorageState.Persistent;
						this.coreManager.SaveBeforeRelease = false;
						this.saveRequestNeeded = false;

						// Unlock the DTM only if the save request was made by the DTM to make the save
						// during UploadRequest and not to FDT
						if (this.currentDtmFunctionForSaving == DtmFunctions.UploadRequest)
						{
							this.fdtContainer.UnlockDataSet(this.systemTag);
							this.currentDtmFunctionForSaving = DtmFunctions.NoDtmFunction;
						}
					}

					// Unlock the DTM
					this.fdtContainer.UnlockDataSet(this.systemTag);
				}
			}
		}

		private DtmFunctions currentDtmFunctionForSaving = DtmFunctions.NoDtmFunction;

		/// <summary>
		/// Executes the external service identified by the given id.
		/// </summary>
		/// <param name="serviceId">The id of the service to execute.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns>The result of the service.</returns>
		public string ExecuteExternalService(String serviceId, String arguments) {
			FdtDtmInterfaceManager manager = null;
			try
			{
				manager = GetExtServiceExecutor(serviceId);
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
				CoreManager._ThrowError(ErrorLevel.Error, "Cannot get serviceExecutor for'" + serviceId + "' in the current state.");
				return "";
			}

			string result;
			try
			{
				if (CanLaunchExternalService(serviceId)) {
					result = manager.ExecuteExternalService(serviceId, arguments);
					ApplyNewStateFromExtService(serviceId);
				} else {
					CoreManager._ThrowError(ErrorLevel.Error, "Cannot launch service'" + serviceId + "' in the current state.");
					result = "";
				}
			}
			catch (IndexOutOfRangeException)
			{
				result = "";
				CoreManager._ThrowError(ErrorLevel.Error, "Cannot get the service or the service executor.");
			}

			return result;
		}

		/// <summary>
		/// This method is source of request not transmitted by FDT. This methodd is use to call services or to get events
		/// </summary>
		/// <param name="serviceId">The id of the service.</param>
		/// <param name="arguments">The arguments of the service.</param>
		/// <returns>The results of the service.</returns>
		public object[] ExecuteExternalService(String serviceId, object[] arguments)
		{
			object[] res = new Object[1] { true };
			ICetFrame frame = this.GetCetFrame();

			if (frame is ZallanexPrivateControlInterface.Interop.ICetControlFrameModification &&
			    frame is ZallanexPrivateControlInterface.Interop.ICetControlFrameComChannelCallback)
			{
				ZallanexPrivateControlInterface.Interop.ICetControlFrameModification hostCommonInterface = frame as ZallanexPrivateControlInterface.Interop.ICetControlFrameModification;
				ZallanexPrivateControlInterface.Interop.ICetControlFrameComChannelCallback hostCommunicationInterface = frame as ZallanexPrivateControlInterface.Interop.ICetControlFrameComChannelCallback;
				bool canExecute = false;
				try
				{
					switch (serviceId)
					{
						case "ValidateModification":
							if (arguments[0] is KernelInterfaces.Techno.TypeOfDatasetChange)
							{
								hostCommonInterface.ValidateModification(this.systemTag, this.coreManager.GetLastModification((KernelInterfaces.Techno.TypeOfDatasetChange)arguments[0]), out canExecute);
							}
							else
							{
								hostCommonInterface.ValidateModification(this.systemTag, this.coreManager.GetLastModification(), out canExecute);
							}
							res = new object[] { canExecute };
							break;
						case "ApplyModification":
							if (arguments[0] is KernelInterfaces.Techno.TypeOfDatasetChange)
							{
								hostCommonInterface.ApplyModification(this.systemTag, this.coreManager.GetLastModification((KernelInterfaces.Techno.TypeOfDatasetChange)arguments[0]), out canExecute);
							}
							else
							{
								hostCommonInterface.ApplyModification(this.systemTag, this.coreManager.GetLastModification(), out canExecute);
							}
							res = new object[] { canExecute };
							break;
						case "OnGetCommunicationChannelDescription":
							string descriptionOfCommunicationInterface;
							hostCommunicationInterface.OnGetCommunicationChannelDescription(this.systemTag,
							                                                                out descriptionOfCommunicationInterface, out canExecute);
							res = new object[] { canExecute, descriptionOfCommunicationInterface };
							break;
						case "OnDownloadData ":
							string descriptionOfCommunicationInterface2 = null;
							string getDatas = arguments[0] as String;
							hostCommunicationInterface.OnDownloadData(this.systemTag,
							                                          getDatas,
							                                          out descriptionOfCommunicationInterface2, out canExecute);
							res = new object[] { canExecute, descriptionOfCommunicationInterface2 };
							Trace.WriteLine("TK::ControlInterfaceRequests.OnDownloadData:service result:" + res[0]);
							Trace.WriteLine("TK::ControlInterfaceRequests.OnDownloadData:service result xml:" + res[1]);
							break;
						case "OnUploadData":
							try
							{
								string uploadDescriptionOfCommunicationInterface = null;
								string arrayOfRequestedDatas = null;
								string collectedItems = arguments[0] as String;
								hostCommunicationInterface.OnUploadData(this.systemTag,
								                                        collectedItems,
								                                        out uploadDescriptionOfCommunicationInterface,
								                                        out arrayOfRequestedDatas, out canExecute);
								res = new object[] { canExecute, uploadDescriptionOfCommunicationInterface, arrayOfRequestedDatas };
							}
							// If generate an error, continue do nothing and retun false. Error must have already been log.
							catch (Exception ex)
							{
								Trace.WriteLine("TK::ControlInterfaceRequests.OnUploadData Exception:" + ex.Message);
								res = new Object[1] { false };
							}
							break;
					}
				}
				catch (Exception)
				{
					res = new Object[1] { false };
				}
			}

			return res;
		}

		/// <summary>
		/// <para>The FDT informs DTM on some events.</para>
		/// </summary>
		/// <param name="eventId">An EventTypeId that identifies the corresponding event.</param>
		/// <param name="eventsArgs">A string containing more information associated to the event.</param>
		public void OnEvent(string eventId, string eventsArgs)
		{
			try
			{
				if (CanThrowEvent(eventId))
				{
					FdtDtmInterfaceManager manager = GetEventExecutor(eventId);

					manager.OnEvent(eventId, eventsArgs);

					ApplyNewStateFromEvent(eventId);
				}
				else
				{
					CoreManager._ThrowError(ErrorLevel.Error, "Cannot throw event :'" + eventId + "'");
				}
			}
			catch (KeyNotFoundException)
			{
				CoreManager._ThrowError(ErrorLevel.Error, "The event '" + eventId + "' is not supported.");
			}
		}

		#endregion DTM functions actions
		#region HMI Panel interfaces

		/// <summary>
		/// This function sets the frame callback.
		/// </summary>
		/// <param name="DtmID">Register id.</param>
		/// <param name="frameCallback">The frame callback.</param>
		/// <returns>The result of the information manager.</returns>
		public int SetFrameCallback(string DtmID, ICetFrame frameCallback)
		{
			//The ID of the device comes in first place
			int res = this.informationManager.SetFrameCallback(DtmID, frameCallback);
			string value;
			this.informationManager.GetProperty("PropertyList", out value);

			return (res);
		}

		/// <summary>
		/// Gets the Dtm ID
		/// </summary>
		/// <returns>The Dtm on of this topology browsing object.</returns>
		public String GetDtmID() {
			return (this.informationManager.GetDtmID());
		}

		/// <summary>
		/// Method to access CET (CUFD Extension Technology) frame
		/// </summary>
		/// <returns>CET Frame callback</returns>
		public ICetFrame GetCetFrame()
		{
			return (this.informationManager.GetCetFrame());
		}

		/// <summary>
		/// This method retrieve the value for the given property.
		/// </summary>
		/// <param name="propID">Which property do we need? (startup or window title?)</param>
		/// <param name="value">The property requested,</param>
		/// <returns>The result of the information manager.</returns>
		public int GetProperty(string propID, out string value)
		{
			return this.informationManager.GetProperty(propID, out value);
		}

        /// <summary>
        /// Generic Subscribe method to be used by Main and Device.
        /// Register a standard FDT event source on an external entity for which we need to listen for events.
        /// </summary>
        /// <param name="targetID">The registered id of the target for which we need to receive events.</param>
        /// <param name="propID">A string containing the id of the property on which we need to receive events.</param>
        /// <param name="target">The object which will receive the event.</param>
        /// <returns></returns>
        public int Subscribe(string targetID, string propID, ICetEventable target)
        {
            return (this.informationManager.Subscribe(targetID, propID, target));
        }

        /// <summary>
        /// Generic UnSubscribe method to be used by Main and Device.
        /// Unregister a listener for the required sourceId.
        /// </summary>
        /// <param name="targetID">The registered id of the target for which we need to stop to receive events.</param>
        /// <param name="propID">A string containing the id of the property on which we need to stop to receive events.</param>
        /// <returns></returns>
        public int Unsubscribe(string targetID, string propID)
        {
            return (this.informationManager.Unsubscribe(targetID, propID));
        }

        /// <summary>
        /// Generic Event method to be used by Main and Device.
        /// This method aims to listen for standard FDT Event to track the end of a transaction.
        /// </summary>
        /// <param name="sourceID">
        /// The DTM ID of the source which launched the event.
        /// (to know which device was targeted).
        /// </param>
        /// <param name="eventID">A string containing the id of the event which occured.</param>
        /// <param name="value">The value of the event.</param>
        public int Event(string sourceID, string eventID, string value)
        {
            return (this.informationManager.Event(sourceID, eventID, value));
		}



		#endregion HMI frame items

		#region General

        public TechnologicalKernel.Functions.IScreenProvider GetScreenProvider()
        {
			return this.functionManager;
		}

        public CommonTools.IO.IFilesManager GetFilesManager()
        {
			return this.filesManager;
		}

        /// <summary>
        /// Method to retrieve a reference to the Channel collection in Online mode
        /// </summary>
        /// <returns>The reference to the collection</returns>
        public IFdtChannelCollection GetChannels()
        {
            bool res = CanLaunchFunction(DtmFunctions.GetChannels);
            IFdtChannelCollection retVal = null;

            if (res) {
                retVal = this.communicationManager.GetChannels();
             }

			return retVal;
		}

        #endregion General

        #region FDT Callbacks

        /// <summary>
        /// <para>The FDT informs the Device DTM as Gateway DTM about changes of the values of the parameters of a direct child Device DTM.</para>
        /// <para>This method is not called for the Gateway DTM itself (see IDtmEvents::OnParameterChanged).</para>
        /// <para>The FDT notifies only the parent of the changed parameters and not all the predecessors in the topology tree.</para>
        /// <para>Gateway DTMs are informed on all parameter changes of their direct child Device DTMs.</para>
        /// </summary>
        /// <param name="systemTag">System specific tag for unique identification of a DTM instance within an FDT application.</param>
        public void OnChildParameterChanged(string systemTag)
        {
            // *** DEPRECATED ***
        }

        /// <summary>
        /// <para>The FDT informs the Device DTM about changes of the values of the parameters.</para>
        /// <para>This only happens if the values of the parameters are changed by other Dtms.</para>
        /// </summary>
        /// <param name="systemTag">System specific tag for unique identification of a DTM instance within an FDT application.</param>
        /// <param name="parameter">A parameter name.</param>
        public void OnParameterChanged(string systemTag, string parameter)
        {
            // *** DEPRECATED ***
        }

        /// <summary>
        /// <para>This function is called by the Container when a block transaction must be locked,
        /// because the parameters are required by an external process (like a report for example).</para>
        /// </summary>
        /// <param name="systemTag">Unique DTM tag ("systemTag") of the DTM instance in the FDT application that is responsible for the block transaction.</param>
        /// <param name="userName">Name of the user who locked the data set.</param>
        public void OnLockDataSet(string systemTag, string userName)
        {
            this.dataSetLockedByFdt = true;
            this.servicesProvider.ExecuteInternalService("OnLockDataSet", new object[] { dataSetLockedByFdt });
        }

        /// <summary>
        /// <para>This function is invoked by the Container whenever a block transaction must be unlocked.</para>
        /// <para>This happens when the parameters are not needed any more by an external process</para>
        /// <para>The function is called after an OnLockDataSet.</para>
        /// </summary>
        /// <param name="systemTag">Unique DTM tag of the DTM instance in the FDT application (of the active device) responsible for the block transaction</param>
        /// <param name="userName">Name of the user who is unlocking the data set.</param>
        /// <returns>Currently unused</returns>
        public bool OnUnlockDataSet(string systemTag, string userName)
        {
            this.dataSetLockedByFdt = false;
            this.servicesProvider.ExecuteInternalService("OnLockDataSet", new object[] { dataSetLockedByFdt });
            return true;
        }

        /// <summary>
        /// Cancel the invokeId
        /// </summary>
        /// <param name="invokeId">A string to identify the FDT function invocation.</param>
        /// <returns>Always false.</returns>
        public bool CancelAction (string invokeId) {
            bool result = false;
			if (!CanLaunchFunction(DtmFunctions.CancelAction))
			{
				this.coreManager.NotifyError(ErrorLevel.FatalError, "CancelAction not allowed, CurrentState :" + this.currentState);
            }

            return result;
        }

        /// <summary>
        /// <para>Start the transfer of specific entries and submit OnProgress Events to the FDT.</para>
        /// </summary>
		/// <param name="invokeId">A string to identify the FDT function invocation.</param>
        /// <param name="parameterPath">Xml fragment to identify the parameters to download</param>
        /// <returns>true if the download has succeed, false is returned otherwise.</returns>
        public bool DownloadRequest (string invokeId, string parameterPath) {
            bool result = false;
			if (CanLaunchFunction(DtmFunctions.DownloadRequest))
			{
				result = this.communicationManager.DownloadRequest(invokeId, parameterPath);
            } else {
				this.coreManager.NotifyError(ErrorLevel.FatalError, "Download not allowed, CurrentState :" + this.currentState);
            }
            
            return result;
        }

        /// <summary>
        /// <para>Uploads the entire data set from the Device.</para>
        /// <para>Start ReadSerializedData and submit OnProgress Events to the DTM.</para>
        /// </summary>
		/// <param name="invokeId">A string to identify the FDT function invocation.</param>
        /// <param name="parameterPath">Xml fragments to identify the parameters to upload</param>
        /// <returns>true if the upload has succeed, false otherwise</returns>
        public bool UploadRequest (string invokeId, string parameterPath) {
			bool result = false;
			if (CanLaunchFunction(DtmFunctions.UploadRequest))
			{
				result = this.communicationManager.UploadRequest(invokeId, parameterPath);
			}

            return result;
        }

        /// <summary>
        /// This method is used by the FDT to retrieve parameters from the DTM.
        /// It prepares a buffer containing the identification infos and the parameters values.
        /// </summary>
        /// <param name="parameterPath">Indicate which parameters the fdt is asking. The string is optionnal.</param>
        /// <returns>The parameters buffer (device description, initialized parameters, and connection data) as an Xml string.</returns>
        public string GetParameters (string parameterPath) {
            try
            {
                if (CanLaunchFunction(DtmFunctions.GetParameters))
                {
                    //We prepare the lastVersion of the parameters to send.
                    //If parameters are changed during the getParameters,
                    //OnParameterChanged() will have no effect, so we freeze it during this time.
                    this.freezeOnParameterChangedEvent = true;

                    //The return value is a string, so we will use xmlwriter to format it
                    KeyValuePair<string, string> fdtNamespaceNameSpace = new KeyValuePair<string, string>("fdt", "x-schema:FDTDataTypesSchema.xml");

                    StringBuilder buffer = new StringBuilder("");
                    XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(true, buffer);
                    TechnologicalKernel.Shared.CommonTools.StartBuffer(writer, "FDT", "x-schema:DTMParameterSchema.xml", fdtNamespaceNameSpace);
                    
                    //Write the States
                    writer.WriteAttributeString("dataSetState", "x-schema:FDTDataTypesSchema.xml", this.dataSetStateToString[this.currentDataSetState]);
                    writer.WriteAttributeString("storageState", "x-schema:FDTDataTypesSchema.xml", this.storageStateToString[this.CurrentStorageState]);

                    string fdtType = this.coreManager.AppendParametersBuffer(writer);

                    this.communicationManager.AppendNeededConnectionInfo(writer, fdtType);

                    //Finish the buffer fragment
                    TechnologicalKernel.Shared.CommonTools.CloseBuffer(writer);

                    this.lastGetParametersChangedSent = buffer.ToString();

                    return (this.lastGetParametersChangedSent);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return (this.lastGetParametersChangedSent);
            }
            finally
            {
                this.freezeOnParameterChangedEvent = false;
            }
        }

        /// <summary>
        /// <para>Sets all or parts of the instance data with new parameter values.</para>
        /// <para>The data passed to the DTM are usually the complete instance data.</para>
        /// <para>Called by the FDT as interface function for each DTM instance.</para>
        /// </summary>
        /// <param name="parameterPath">For future use: Xml fragment to identify the parameters to write</param>
        /// <param name="fdtXmlDocument">XML-formatet data referring the BDT Profile begining with the FDT tag.</param>
        /// <returns>True is Buffer is compatible with this DTM ; False otherwise.</returns>
        public bool SetParameters(string parameterPath, string fdtXmlDocument)
        {
            bool res = false;
            if (CanLaunchFunction(DtmFunctions.SetParameters))
            {
                if (userLevel != null && userLevel != USER_LEVEL_OBSERVER)
                {
                    bool modification;

                    res = this.communicationManager.SetParameters(fdtXmlDocument, out modification);

                    ApplyNewDataSetStateFromFunction(DtmFunctions.SetParameters);

                    // Not calling uselessly OnParameterChanged (in case of no modification) is better.
                    if (modification)
                    {
                        CallOnParameterChanged();

                        this.CurrentStorageState = StorageState.Transient;

						// If new parameters are set, then we force the DTM to save it before releasing. Otherwise modifications might be lost.
						this.coreManager.SaveBeforeRelease = true;
                    }
                }

                if (!res)
                {
                    try
                    {
                        this.dtmEvents.OnErrorMessage(this.systemTag, "SetParameters : argument buffer is not valid.");
                    }
                    catch (ExecutionEngineException) { /* Do nothing, application is being closed. */ }
                    catch(Exception) {}
                }
            }

            return (res);
        }

		/// <summary>
		/// The communication responses reaching the DTM itself are handed to the protocol in use.
		/// </summary>
		public void OnAbort(string communicationReference)
		{
			IFdtCommunicationEvents protocol = this.communicationManager.CurrentProtocol;
			if (protocol != null)
			{
				protocol.OnAbort(communicationReference);
			}
		}

		public void OnConnectResponse(string invokeId, string response)
		{
			IFdtCommunicationEvents protocol = this.communicationManager.CurrentProtocol;
			if (protocol != null)
			{
				protocol.OnConnectResponse(invokeId, response);
			}
		}

		public void OnDisconnectResponse(string invokeId, string response)
		{
			IFdtCommunicationEvents protocol = this.communicationManager.CurrentProtocol;
			if (protocol != null)
			{
				protocol.OnDisconnectResponse(invokeId, response);
			}
		}

		public void OnTransactionResponse(string invokeId, string response)
		{
			IFdtCommunicationEvents protocol = this.communicationManager.CurrentProtocol;
			if (protocol != null)
			{
				protocol.OnTransactionResponse(invokeId, response);
			}
		}

		#endregion FDT Callbacks

		#region FDT Dtm Interface

		/// <summary>
		/// Sets the result
		/// </summary>
		/// <returns></returns>
		public bool Verify() {
			return true;
		}

        /// <summary>
        /// Initiates the compare and introduces DTM into the "Compare" state. 
        /// </summary>
		/// <param name="toCompareSystemTag">The system tag of the device instance to compare with this one.</param>
		/// <returns>true: the compare is being made; false otherwise.</returns>
		public bool InitCompare(String toCompareSystemTag) {
			return (this.coreManager.InitCompare(toCompareSystemTag));
		}

        /// <summary>
        /// Releases the compare and leaves introduced DTM into the "Compare" state.
        /// </summary>
		/// <returns>true: it works; false otherwise.</returns>
        public bool ReleaseCompare()
		{
			return (this.coreManager.ReleaseCompare());
		}

		bool IDtmDiagnosis.Compare() {
			return (this.coreManager.Compare());
		}

        /// <summary>
        /// Compares.
        /// </summary>
		/// <returns>A Xml string that defines the result of the compare.</returns>
        public String Compare() {
            return (communicationManager.OnlineCompare());
		}
        /// <summary>
        /// Gets the device status.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceStatus() {
            return ("");
        }

        /// <summary>
        /// Gets the import export format.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="operationType">Type of the operation.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        private string GetImportExportFormat(System.Runtime.InteropServices.UCOMIStream stream, string operationType, ref string format)
		{
			string importedData = string.Empty;
			format = DEFAULT_IMPORT_EXPORT_FORMAT;
			string domain = this.informationManager.GetFdtDomainId();

            if (!string.IsNullOrEmpty(domain))
			{
				format = this.informationManager.GetRemoteInformation(domain, IMPORT_EXPORT_FORMAT); 
			}

            if (string.IsNullOrEmpty(format))
			{
				format = DEFAULT_IMPORT_EXPORT_FORMAT;
			}
			if (operationType == "Import")
			{
				importedData = this.coreManager.GetImportFormat(stream, ref format);
			}
			return importedData;
		}

		private const string IMPORT_EXPORT_FORMAT = "ImportExportFormat";
		
		public bool Import(System.Runtime.InteropServices.UCOMIStream stream)
		{
			bool result = false;
			if (stream != null)
			{
				string fileFormat = null;
				string importedData = this.GetImportExportFormat(stream, "Import", ref fileFormat);
				if (fileFormat == DEFAULT_IMPORT_EXPORT_FORMAT)
				{
					result = this.ImportStd(fileFormat, importedData);
				}
				else
				{
					result = this.ImportCustom(fileFormat, importedData);
				}
			}

			return result;
		}

		/// <summary>
		/// Imports the STD.
		/// </summary>
		/// <param name="fileFormat">The file format.</param>
		/// <param name="importedData">The imported data.</param>
		/// <returns>the imported </returns>
		private bool ImportStd(string fileFormat, string importedData)
		{
			bool res = false;
			bool can = CanLaunchFunction(DtmFunctions.ComSave);

            if (userLevel != null && userLevel != USER_LEVEL_OBSERVER)
			{
				if (can && !this.isLoaded)
				{
                    res = this.archiLayer.SetDataToLoad(importedData);
				}
			}

			return res;
		}

		/// <summary>
		/// Imports the custom.
		/// </summary>
		/// <param name="fileFormat">The file format.</param>
		/// <param name="dataToImport">The data to import.</param>
		/// <returns>The data Imported</returns>
		private bool ImportCustom(string fileFormat, string dataToImport)
		{
			return (this.coreManager.Import(dataToImport, fileFormat));
		}

		public bool Export(System.Runtime.InteropServices.UCOMIStream stream)
		{
			bool result = false;
			if (stream != null)
			{
				string fileFormat = null;
				this.GetImportExportFormat(stream, "Export", ref fileFormat);
				if (fileFormat == DEFAULT_IMPORT_EXPORT_FORMAT)
				{
					result = this.ExportStd(stream);
				}
				else
				{
					result = this.ExportCustom(fileFormat, stream);
				}
			}
			
			return result;
		}

		/// <summary>
		/// Export in a stream the std orthemis format
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		private bool ExportStd(System.Runtime.InteropServices.UCOMIStream stream)
		{
			bool res = false;
			bool can = CanLaunchFunction(DtmFunctions.ComSave);
            if (userLevel != null && userLevel != USER_LEVEL_OBSERVER)
            {
				if (can)
					{
						// Gets the data to save from archilayer.
						String dataToSave = this.archiLayer.GetDataToSave();
						byte[] bytes = Encoding.UTF8.GetBytes(dataToSave);
						stream.Write(bytes, bytes.Length, IntPtr.Zero);
						res = true;
					}
			}
			return res;
		}

		/// <summary>
		/// Exports the custom.
		/// </summary>
		/// <param name="fileFormat">The file format.</param>
		/// <param name="stream">The stream.</param>
		/// <returns>The result of the export</returns>
		private bool ExportCustom(string fileFormat, System.Runtime.InteropServices.UCOMIStream stream)
		{
			return (this.coreManager.Export(stream, fileFormat));
		}

		/// <summary>
		/// Starts the application.
		/// </summary>
		/// <param name="invokeId">The invoke id.</param>
		/// <param name="functionCall">The function call.</param>
		/// <param name="windowTitle">The window title.</param>
		/// <returns></returns>
		public bool StartApplication(string invokeId, string functionCall, string windowTitle)
		{
			bool res = false;

            if (XmlReader.Create(new StringReader(functionCall)).ReadToFollowing("FDTFunctionCall"))
			{
				res = true;
				this.functionManager.StartApplication(invokeId, functionCall, windowTitle);
			}
			return res;
		}

		/// <summary>
		/// Exits the application.
		/// </summary>
		/// <param name="invokeId">The invoke id.</param>
		/// <returns></returns>
		public bool ExitApplication(string invokeId)
		{
			return this.functionManager.ExitApplication(invokeId);
		}

        /// <summary>
        /// Cancels the request.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <returns></returns>
        public bool CancelRequest(string invokeId)
        {
            return true;
        }

        /// <summary>
        /// Items the list request.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        public void ItemListRequest(string invokeId)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ItemListResponse));
            thread.Start(invokeId);
        }

        /// <summary>
        /// Items the list response.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        private void ItemListResponse(Object invokeId)
		{
			((IDtmSingleDeviceDataAccessEvents)(this.fdtContainer))
					        .OnItemListResponse(
					        (string)invokeId,
                            "<FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmItemInfoList/></FDT>"
															);
		}

        /// <summary>
        /// Reads the request.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <param name="itemSelectionList">The item selection list.</param>
        public void ReadRequest(string invokeId, string itemSelectionList)
        {}

        /// <summary>
        /// Writes the request.
        /// </summary>
        /// <param name="invokeId">The invoke id.</param>
        /// <param name="itemList">The item list.</param>
        public void WriteRequest(string invokeId, string itemList)
        {}

        /// <summary>
        /// Gets the item list.
        /// </summary>
        /// <returns></returns>
        public string GetItemList()
        {
            String retVal = "<FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmItemInfoList/></FDT>";
            
            object[] values = this.servicesProvider.ExecuteInternalService("ManageItemListService", new object[] { "Get" });

            if (values != null && values.Length > 0)
            {
                retVal = values[0] as String;
            }

            return retVal;
        }

        /// <summary>
        /// Reads the specified item selection list.
        /// </summary>
        /// <param name="itemSelectionList">The item selection list.</param>
        /// <returns></returns>
        public string Read(string itemSelectionList)
        {
            String retVal = string.Empty;
            
            object[] values = this.servicesProvider.ExecuteInternalService("ManageItemListService", new object[] { "Read" });

            if (values != null && values.Length > 0)
            {
                retVal = values[0] as String;
            }

            return retVal;
        }

        /// <summary>
        /// Writes the specified item list.
        /// </summary>
        /// <param name="itemList">The item list.</param>
        /// <returns></returns>
        public string Write(string itemList)
        {
            String retVal = string.Empty;
            
            object[] values = this.servicesProvider.ExecuteInternalService("ManageItemListService", new object[] { "Write", itemList });

            if (values != null && values.Length > 0)
            {
                retVal = values[0] as String;
            }

            return retVal;
        }

        #endregion FDT Dtm Interface

		#region AK Callbacks

		/// <summary>
		/// Called by akSwDevice on onParametrChanged to flash asynchronous parameters change
		/// </summary>
		public void FlushOnParameterChanged()
		{
			if (this.pendingOnParameterChanged || this.coreManager.SaveBeforeRelease)
			{
				CallOnParameterChanged();
                this.pendingOnParameterChanged = false;
			}
		}

		/// <summary>
		/// Used by components to declare parameters have been changed and that we need
		/// to save before the RELEASE_COMMUNICATION event.
		/// </summary>
		public void CallOnParameterChanged()
		{
			if (!this.uploading && !this.translating)
			{
				new Thread(new ParameterizedThreadStart(OnParameterChanged)) { Name = "OnParameterChanged" }.Start();
			}
			else
			{
				this.pendingOnParameterChanged = true;
			}
		}


		/// <summary>
		/// <para>Raise the OnParameterChanged event to the container.</para>
		/// </summary>
		/// <param name="parameterPath">Used to know which parameters have been modified.</param>
		private void OnParameterChanged(Object parameterPath)
		{
            if (this.freezeOnParameterChangedEvent == false && CanThrowEvent("OnParameterChanged"))
			{
				try
				{
                    lock (this.paramChangedNotifySyncObject)
                    {
                        if (this.PrepareToReleaseDone)
                        {
                            return;
                        }
                        this.dtmEvents.OnParameterChanged(this.systemTag, String.Empty);

						// If values have been changed since user has not saved them, then save them (in the frame, and thus send them to RC) before releasing so that RC can release the device with these values.
							if (this.CurrentStorageState == StorageState.Transient)
							{
								this.coreManager.SaveBeforeRelease = true;
							}
                    }
				}
				catch (ExecutionEngineException) { /* Do nothing, application is being closed. */ }
				catch(Exception) {}
			}
		}

		#endregion AK Callbacks

		#region DTM parameters operations
        /// <summary>
        /// Gets the data to compare.
        /// </summary>
        /// <returns></returns>
        public string GetDataToCompare()
        {
            return this.servicesProvider.ExecuteInternalService("GetInstanceData", "");
        }

        /// <summary>
        /// Compares the data.
        /// </summary>
        /// <param name="dataToCompare">The data to compare.</param>
        /// <returns></returns>
        public bool CompareData(String dataToCompare)
        {
            bool ret = false;
            String value = this.servicesProvider.ExecuteInternalService("CompareInstanceData", dataToCompare);
            if (value != null)
                {
                Boolean.TryParse(value, out ret);
            }
            return ret;
            }
        #endregion DTM parameters operations
		#region UI response/events

        public IAsyncResult BeginSendMessages(UiComRequestMessage[] comRequests, ProgressCallback progress, Boolean callbackSendCompleteIsNeeded, Object asyncState)
		{
			// Core UI can accepts only one request type, so convert in the right type
			UiRequestMessage[] messages = new KernelInterfaces.Techno.UiRequestMessage[comRequests.Length];
			AsyncCallback NotifyFinish = null;
			if (callbackSendCompleteIsNeeded)
			{
				NotifyFinish = new AsyncCallback(this.NotifyWhenAsyncMessageExecutionFinish);
			}
			for(ushort i=0; i<messages.Length; i++)
			{
				IUiMessage deserializedObject = (IUiMessage)comRequests[i].Deserialize();
				UiRequestMessage message = (UiRequestMessage)deserializedObject;
				messages[i] = message;
			}

			return (this.uiMessenger.BeginSendMessages(messages, NotifyFinish, asyncState));
		}

		// Gets the event occured and notify the COMHost
        public void CancelSendMessages(IAsyncResult asyncResult)
		{
			this.uiMessenger.CancelSendMessages(asyncResult);
		}

        //Warning : Do not forget to update after any interface change (IDTMUIMessaging.IDtmUiMessaging)
        public void EndSendMessages(IAsyncResult asyncResult, out IUIComMessage[] pComResponses)
		{
            UiResponseMessage[] responses = this.uiMessenger.EndSendMessages(asyncResult);

			if (responses == null)
			{
				pComResponses = new UiComResponseMessage[0];
			}
			else
			{
                pComResponses = new UiComResponseMessage[responses.Length];
				for(ushort i=0; i<responses.Length; i++)
				{
                    pComResponses[i] = new UiComResponseMessage(responses[i]);
				}
			}
		}


		/// <summary>
        /// Registers the callback messaging.
		/// </summary>
        /// <param name="callbackMessaging">The callback messaging.</param>
        public void RegisterUICallbackMessaging(IDtmUICallbackMessaging callbackMessaging)
		{
			lock (this.listLockObj)
			{
				if (!this.uiCallbackMessengerList.ContainsKey(callbackMessaging.Id))
				{
					this.uiCallbackMessengerList.Add(callbackMessaging.Id, callbackMessaging);
				}
			}
		}

        
        /// <summary>
        /// Registers the NoCom callback messaging.
        /// </summary>
        /// <param name="noComUICallBackMessaging">The callback messaging.</param>
        public void RegisterNoComUICallbackMessaging(INoComUICallBackMessaging noComUICallBackMessaging)
        {
            lock (this.listLockObj)
            {
                if (!this.uiCallbackNoComMessengerList.ContainsKey(noComUICallBackMessaging.Id))
                {
                    this.uiCallbackNoComMessengerList.Add(noComUICallBackMessaging.Id, noComUICallBackMessaging);
                }
            }
        }

		/// <summary>
		/// Unregisters the callback messaging.
		/// </summary>
		/// <param name="callbackMessaging">The callback messaging.</param>
		public void UnRegisterUICallbackMessaging(IDtmUICallbackMessaging callbackMessaging)
		{
			lock (this.listLockObj)
			{
				if (this.uiCallbackMessengerList.ContainsKey(callbackMessaging.Id))
				{
					this.uiCallbackMessengerList.Remove(callbackMessaging.Id);
				}
			}
		}

        
        /// <summary>
        /// Unregisters the NoCom callback messaging.
        /// </summary>
        /// <param name="noComUICallBackMessaging">The callback messaging.</param>
        public void UnregisterNoComUICallbackMessaging(INoComUICallBackMessaging noComUICallBackMessaging)
        {
            lock (this.listLockObj)
            {
                if (this.uiCallbackNoComMessengerList.ContainsKey(noComUICallBackMessaging.Id))
                {
                    this.uiCallbackNoComMessengerList.Remove(noComUICallBackMessaging.Id);
                }
            }
        }

		private void OnEventMessagesOccured(KernelInterfaces.Techno.UiEventMessage[] eventMessages)
		{
            Dictionary<string, INoComUICallBackMessaging> noComUiCallbackMessengerList = null;
            Dictionary<string, IDtmUICallbackMessaging> uiCallbackMessengerList = null;
            lock (this.listLockObj)
            {
                noComUiCallbackMessengerList = new Dictionary<string, INoComUICallBackMessaging>(this.uiCallbackNoComMessengerList);
                uiCallbackMessengerList = new Dictionary<string, IDtmUICallbackMessaging>(this.uiCallbackMessengerList);
            }

			if (noComUiCallbackMessengerList != null && noComUiCallbackMessengerList.Count > 0)
			{	
				foreach (var pair in noComUiCallbackMessengerList)
				{
					bool messageRecipientIsThisCallback = false;
					lock (this.listLockObj)
					{
						if ((pair.Key != null) &&
							(this.uiCallbackNoComMessengerList.ContainsKey(pair.Key)))
						{
							messageRecipientIsThisCallback = true;
						}
					}

					if (messageRecipientIsThisCallback && pair.Value != null)
					{
						pair.Value.DtmNoComEventOccured(eventMessages);
					}
				}
			}
            else if (uiCallbackMessengerList != null && uiCallbackMessengerList.Count > 0)
			{
                //Warning : Do not forget to update after any interface change (IDTMUIMessaging.IDtmUICallbackMessaging)
                IDTMUIMessaging.UIComMessage[] comEventMessages = new IDTMUIMessaging.UIComMessage[eventMessages.Length];

				try {

				// We have to convert eventMessages to ComMessageRequest
				// 2009:03:09 - We need to be conform to the IDtmUiMessaging and so handle each callback in UIFrame
				for (ushort i = 0;i < comEventMessages.Length; i++)
				{
					IDTMUIMessaging.UIComMessage networkMessage = new IDTMUIMessaging.UIComMessage(eventMessages[i]);
					comEventMessages[i] = networkMessage;
				}

				foreach(var pair in uiCallbackMessengerList)
				{
					bool messageRecipientisThisCallback = false;
					lock (this.listLockObj)
					{
						if ((pair.Key != null) &&
                            (this.uiCallbackMessengerList.ContainsKey(pair.Key)))
						{
							messageRecipientisThisCallback = true;
						}
					}

					if (messageRecipientisThisCallback && pair.Value != null)
					{
						pair.Value.DtmEventOccured(comEventMessages);
					}
				}
				} catch {
					lock (this.listLockObj)
					{
						noComUiCallbackMessengerList = new Dictionary<string, INoComUICallBackMessaging>(this.uiCallbackNoComMessengerList);
					}

					foreach (var pair in noComUiCallbackMessengerList)
					{
						bool messageRecipientIsThisCallback = false;
						lock (this.listLockObj)
						{
							if ((pair.Key != null) &&
								(this.uiCallbackNoComMessengerList.ContainsKey(pair.Key)))
							{
								messageRecipientIsThisCallback = true;
							}
						}

						if (messageRecipientIsThisCallback && pair.Value != null)
						{
							pair.Value.DtmNoComEventOccured(eventMessages);
						}
					}
				}
			}
		}

        /// <summary>
        /// See MVCN CR D25 asynchonous handling
        /// </summary>
        /// <param name="asyncResult"></param>
        private void NotifyWhenAsyncMessageExecutionFinish(IAsyncResult asyncResult)
        {
            if (asyncResult != null)
            {
                CustomAsyncResult customAsyncResult = (CustomAsyncResult)asyncResult;
                try
                {
                    UiResponseMessage[] responses = (UiResponseMessage[])customAsyncResult.Result;
                    String id = (String)asyncResult.AsyncState;
                    UIMessagesLibrary.UISpecificMessages.UIDtmAsyncResponseEvent message = new UIMessagesLibrary.UISpecificMessages.UIDtmAsyncResponseEvent("NotUse", id, responses);

                    IDTMUIMessaging.UIComMessage comMessage = new IDTMUIMessaging.UIComMessage(message);
                    
                    foreach (var pair in this.uiCallbackMessengerList)
                    {
                        if (pair.Value != null)
                        {
                            pair.Value.DtmAsynchronousResponseOccured(comMessage);
                        }
                    }
                }
				catch (Exception)
				{ 
					// Callback is already dead... Not possible to notify...
				}
			}
        }
		#endregion UI response/events

		#region NOCom

		/// <summary>
        /// Start Async Request management by the kernel
		/// </summary>
		/// <param name="requests">List of requests</param>
        /// <returns>The IAsyncResult object associated</returns>
        public IAsyncResult BeginSendNoComMessages(UiRequestMessage[] requests)
        {
            return this.uiMessenger.BeginSendMessages(requests, null, null);
        }

        /// <summary>
        /// Manage a synchronous request handling
        /// </summary>
        /// <param name="requests">Requests list</param>
        /// <returns>Responses list</returns>
        public KernelInterfaces.Techno.UiResponseMessage[] SendNoComMessages(KernelInterfaces.Techno.UiRequestMessage[] requests)
        {
            return this.uiMessenger.SendMessages(requests);
        }

        /// <summary>
        /// Start Async Request management by the kernel
        /// </summary>
        /// <param name="requests">List of requests</param>
        /// <param name="progress">Progress information</param>
        /// <param name="callbackSendCompleteIsNeeded">Should the kernel call a callback when the message is finished?</param>
        /// <param name="asyncState">Will be given with the response when the message is finished</param>
        /// <returns>The IAsyncResult object associated</returns>
        public IAsyncResult BeginSendNoComMessages(UiRequestMessage[] requests, object progress, Boolean callbackSendCompleteIsNeeded, Object asyncState  )
        {
            AsyncCallback NotifyFinish = null;
            if (callbackSendCompleteIsNeeded)
            {
                NotifyFinish = new AsyncCallback(this.NotifyWhenNoCOMAsyncMessageExecutionFinish);
            }

            return this.uiMessenger.BeginSendMessages(requests, NotifyFinish, asyncState);
        }

        /// <summary>
        /// Collect Async Request responses from the kernel
        /// </summary>
        /// <param name="asyncResult">The IAsyncResult we are answering</param>
        /// <returns>The responses associated</returns>
        public UiResponseMessage[] EndSendNoComMessages(IAsyncResult asyncResult)
        {
            return this.uiMessenger.EndSendMessages(asyncResult);
        }

        private void NotifyWhenNoCOMAsyncMessageExecutionFinish(IAsyncResult asyncResult)
        {
            if (asyncResult != null)
            {
                CustomAsyncResult customAsyncResult = (CustomAsyncResult)asyncResult;
                try
                {
                    UiResponseMessage[] responses = (UiResponseMessage[])customAsyncResult.Result;
                    String id = (String)asyncResult.AsyncState;
                    UIDtmNoCOMAsyncResponseEvent message = new UIDtmNoCOMAsyncResponseEvent("NotUse", id, responses);

                    foreach (var pair in this.uiCallbackNoComMessengerList)
                    {
                        if (pair.Value != null)
                        {
                            pair.Value.DtmAsynchronousResponseOccured(message);
                        }
                    }
                }
                catch (Exception)
                {
                    // Callback is already dead... Not possible to notify...
                }
            }
        }

        #endregion NOCom

        #region Control

        #region ICetControlDtmCore Members

        /// <summary>
        /// <para>Indicates to the FDT which instance data are modified since the last upload by the user.</para>
        /// <para>The field contains an XML fragment, which class the modified data.</para>
        /// <para>'$none' means, no modification.</para>
        /// </summary>
		/// <param name="pbstrXmlModification">Indicates wich field are modified since last upload.</param>
		/// <param name="pbRet">return true.</param>
        public void GetLastModification(out string pbstrXmlModification, out bool pbRet)
        {
            pbstrXmlModification = coreManager.GetLastModification();
            pbRet = true;
		}

        /// <summary>
        /// <para>The FDT notifies the Gateway about a check recommendation for the local instance data of its subDtm by providing a list of modified fields.</para>
        /// <para>Allows the Gateway to rollback if necessary.</para>
        /// <para>Controls refer to the same property keys than in the DataSet interface.</para>
        /// </summary>
		/// <param name="bstrSystemTag">Unique tag of the Dtm instance in the FDT Application.</param>
		/// <param name="bstrXmlModification">Indicates wich field are modified since last upload.</param>
		/// <param name="pbRet">Will return false.</param>
        public void OnChildValidateModification(string bstrSystemTag, string bstrXmlModification, out bool pbRet)
        {
			/* -- Not used -- So return false */
			pbRet = false;
        }

        /// <summary>
        /// <para>Returns the current control parameters.</para>
        /// <para>Control parameters are some defined values affecting the control of the device, e.g. cycle time or application ID.</para> 
        /// </summary>
		/// <param name="bstrParameterPath">Field name to get as a XML fragment</param>
		/// <param name="pbstrXmlControlParameter">Value of the field</param>
		/// <param name="pbRet">Return true.</param>
        public void GetControlParameters(string bstrParameterPath, out string pbstrXmlControlParameter, out bool pbRet)
        {
            pbstrXmlControlParameter = servicesProvider.ExecuteInternalService("GetControlParameters", "");
            pbRet = true;
		}

        /// <summary>
        /// <para>Sets the current control parameters.</para>
        /// <para>Control parameters are some defined values affecting the control of the device, e.g. cycle time or application ID.</para> 
        /// </summary>
		/// <param name="bstrXmlControlParameter">Field name to set as a XML fragment</param>
		/// <param name="pbRet">Return true.</param>
        public void SetControlParameters(string bstrXmlControlParameter, out bool pbRet)
        {
			servicesProvider.ExecuteInternalService("SetControlParameters", bstrXmlControlParameter);
            pbRet = true;
        }        

        #endregion

        #region ICetControlDtmCore2 Members

        /// <summary>
        /// Gives control points to the FDT to know which control the device is able to do.
        /// </summary>
		/// <param name="pbstrXmlControlInterfaceDescription">An XML fragment that describes control the device is able to do.</param>
		/// <param name="pbRet">Return true if an information was found.</param>
		public void GetControlInterfaceDescription(out string pbstrXmlControlInterfaceDescription, out bool pbRet)
		{
			pbRet = false;
			pbstrXmlControlInterfaceDescription = string.Empty;

			object[] args = this.servicesProvider.ExecuteInternalService("CetControlInterfaceDescription", new object[] { "CetControlInterfaceDescription" });

			if (args != null && args.Length > 0)
			{
				pbstrXmlControlInterfaceDescription = args[0] as string;
				pbRet = true;
			}
		}

        #endregion 

        #region ICetControlDtmProfile Members

        /// <summary>
        /// Get the current name of the DDP.
        /// </summary>
		/// <param name="pbstrXmlActiveProfile">The XML fragment file in which the name of the current DDP is retrieved</param>
		/// <param name="pbRet">True if the command has been successful, false otherwise.</param>
        public void GetActiveProfile(out string pbstrXmlActiveProfile, out bool pbRet)
        {
			pbRet = false;
			pbstrXmlActiveProfile = string.Empty;

			object[] args = this.servicesProvider.ExecuteInternalService("CetControlDtmProfile", new object[] { "GetActiveProfile" });

			if (args != null && args.Length > 0)
			{
				pbstrXmlActiveProfile = args[0] as string;
				pbRet = true;
			}
		}

        /// <summary>
        /// Get the DDP schema.
        /// </summary>
		/// <param name="pbstrXmlProfileDescription">The DDP schema</param>
		/// <param name="pbRet">True if the command has been successful, false otherwise.</param>
        public void GetProfileDesciption(out string pbstrXmlProfileDescription, out bool pbRet)
        {
			pbRet = false;
			pbstrXmlProfileDescription = string.Empty;

			object[] args = this.servicesProvider.ExecuteInternalService("CetControlInterfaceDescription", new object[] { "GetProfileDesciption" });

			if (args != null && args.Length > 0)
			{
				pbstrXmlProfileDescription = args[0] as string;
				pbRet = true;
			}
		}

        /// <summary>
        /// Set the DDP in case of change.
        /// </summary>
		/// <param name="bstrXmlActiveProfile">The XML fragment file in which the name of the new active DDP is written.</param>
		/// <param name="pbRet">True if the command has been successful, false otherwise.</param>
        public void SetActiveProfile(string bstrXmlActiveProfile, out bool pbRet)
        {
			pbRet = false;

			object[] args = this.servicesProvider.ExecuteInternalService("CetControlDtmProfile", new object[] { "SetActiveProfile", bstrXmlActiveProfile });

			if ((args != null) && (args.Length > 0) && ("true".Equals(args[0]) == true))
			{
				pbRet = true;
			}
        }

        #endregion
        #endregion
    }
}

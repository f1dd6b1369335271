using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture.Shared;
using ArchitectureLayer.Services;
using GUIManager.Services;
using GUIManager.Informations;
using GUIManager.Common;
using CommonDomain.HelpManager.Architecture;
using DependenciesEngine;

namespace GUIManager.Architecture
{
    public class GUIManagerBrick : Brick, IGUIProvider
    {
        #region Constants Properties
        private const string _DependenciesEnginePortName = "DependenciesEngine";
        private const string _EXCEPTION_PANEL_LOADING_FAILED = "GUIManagerPort : Loading of the panel from the assembly (%1) is failed. %2";
        private const string _EXCEPTION_REFERENCED_PANEL_UNKNOWN = "GUIManagerPort : Loading is failed (%1) the referenced Panel unknown : panel owner:%1 / identifier:%2";
        protected const string _FunctionNameLoadGraphicalViews = "LoadGraphicalViews";
        protected const string _ErrorMsgNotAValidBrickContext = "{0}-{1} : the context for this brick is not valid.";
        private const string _PANELS_XML_NODE_NAME = "Panels";
		private const string _PANEL_XML_NODE_NAME = "Panel";
        private const string _VIEWS_XML_NODE_NAME = "Views";
        private const string _VIEW_XML_NODE_NAME = "View";
        public const string REFERENCED_PANEL_TAG = "#ReferencedPanel#";
        /// <summary>
        /// Constant of the GUIManager Root node
        /// </summary>
        public const string GUIMANAGER_ROOT_NODE = "GUIMANAGER_ROOT_NODE";
        /// <summary>
        /// GUIManager No owner specified for the HMI
        /// </summary>
        public const IArchitectureElement NO_USER_OWNER = null;
		private TimeSpan totalDuration;
        #endregion Constants Properties

        #region Public Properties
        /// <summary>
        /// Indicates the Panel container on the GUI
        /// </summary>
        public const string _GUIManagerPanelContainerGuiPropertyId = "GUI_MANAGER";
        /// <summary>
        /// Parameters Manager Port Name
        /// </summary>
        private const string _ParametersManagerPortName = "ParametersManager";
        #endregion Public Properties

        #region Private and protected Properties
        private const string _VIEWS_XML_VALIDATION_SCHEMA_NAME = ".\\data\\Schemas\\CommonFmk\\CommonDomain\\GUIManager\\CD.GUI.ViewsSchema.xsd";
		
        private const string GUI_CULTURE_PORT = "GUICulturePort";
        private const string GUI_MANAGER_PORT = "GUIManagerPort";
        private CultureInfo m_currentCulture = new CultureInfo("en-US");
        #endregion Private and protected Properties

        #region Ports declaration

        /// <summary>
        /// this brick (GUIManager) uses the services of the component (DependenciesEngine)
        /// </summary>
        [ConsumedPort(_DependenciesEnginePortName)]
        public IDependenciesEngine dependenciesEngine;
        [ProvidedPort(GUI_CULTURE_PORT)]
        public GUICulturePort guiCulturePort;
        /// <summary>
        /// HelpManager port
        /// </summary>
        public IHelpManagerPort helpManagerPort;
        /// <summary>
        /// gui manager usefull to provide the interface for other brick to communicate with
        /// GUI manager
        /// </summary>
        private GUIManager.Manager.GUIManager guiManager;
        [ProvidedPort(GUI_MANAGER_PORT)]
        public GUIManagerPort guiManagerPort;

        /// <summary>
        /// PM port, set to null if the related component is not available.
        /// </summary>
        [ConsumedPort(_ParametersManagerPortName)]
        public ParametersManager.Architecture.IParametersManagerPort parametersManager;

        /// <summary>
        /// Gets the private dialog border style information
        /// </summary>
        [ProvidedInformation]
        private PrivateDialogBorderStyleInfo privateDialogBorderStyleInfo;
        #endregion end Ports

        #region Private and Protected Properties
        private DictionnaryPanels panelsCollection;
        private Dictionary<string, Dictionary<string, ViewData>> viewsCollection;
        private bool isPanelsLoadingDisabled;
        private ParametersManager.Architecture.IParametersManagerPort extraDataParametersManager;
        private UIMessenger.BusinessUIMessaging businessUiMessaging;
        #endregion Private and Protected Properties

        #region Constructors

        /// <summary>
        /// Constructor. Creates an instance of the <see cref="GUIManagerBrick"/> class.
        /// </summary>
		public GUIManagerBrick()
            : base()
		{
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
		}

        /// <summary>
        /// Currents the domain_ assembly resolve.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ResolveEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly assembly = null;
            if (kernel != null && !string.IsNullOrEmpty(args.Name) && (args.Name.Split(',').Length > 0))
            {
                string assemblyPath = kernel.GetFullAbsoluteBinPath(args.Name.Split(',')[0]) + ".dll";
                if (File.Exists(assemblyPath))
                {
                    assembly = System.Reflection.Assembly.LoadFrom(assemblyPath);
                    // Check the assembly signature
                    if(!CsUtils.CheckAssemblySignature(assembly))
                    {
                        return null;
                    }
                }
            }
            return assembly;
        }

        #endregion Constructors

        #region Callbacks

        /// <summary>
        /// Loading Callback
        /// </summary>
        /// <param name="doc">Root XML Data</param>
        protected override void Loading(XmlDocument doc)
        {
            guiManager = new GUIManager.Manager.GUIManager(this);
			
            guiManagerPort = new GUIManagerPort(this);
            guiCulturePort = new GUICulturePort(this);
            businessUiMessaging = new UIMessenger.BusinessUIMessaging(guiManager);

            privateDialogBorderStyleInfo = new PrivateDialogBorderStyleInfo(this);
        }

        /// <summary>
        /// Initializing Callback
        /// </summary>
        protected override void Initializing()
        {
            dependenciesEngine.RegisterAttributeProvider(parametersManager);
            panelsCollection = guiManager.GetPanelsCollection();
            viewsCollection = new Dictionary<string, Dictionary<string, ViewData>>();
        }

        /// <summary>
        /// LoadingData Callback
        /// </summary>
        protected override void LoadingData(XmlElement dataElement)
        {
        }

        /// <summary>
        /// Releasing Callback
        /// </summary>
        protected override void Releasing()
        {
            // Unregister from the show help attribute changes
            if (extraDataParametersManager != null)
            {
                ParametersManager.Valorizations.Attributes.IAttribute showdtm =
                    extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ShowDTMHelp");
                if (showdtm != null)
                {
                    showdtm.ValueChanged -= attribute_ValueChanged;
                }
            }
            if (dependenciesEngine != null && parametersManager != null)
            {
                dependenciesEngine.UnregisterAttributeProvider(parametersManager);
            }

            List<OwnerUI> uiownerList = new List<OwnerUI>();

            foreach (KeyValuePair<string, Dictionary<string, PanelData>> uiOwner in panelsCollection.GetUIOwnersList())
            {
                uiownerList.Add(new OwnerUI(NO_USER_OWNER, uiOwner.Key));
            }

            foreach (OwnerUI uiOwner in uiownerList)
            {
                UnLoadGraphicalViews(uiOwner);
            }
            panelsCollection = null;
            viewsCollection = null;
            guiManager = null;
            guiManagerPort = null;
            guiCulturePort = null;

            businessUiMessaging.Stop();
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Saving Callback
        /// </summary>
        /// <param name="savedDataElement">Saved data</param>
        protected override void Saving(XmlElement savedDataElement)
        {
        }

        /// <summary>
        /// PortReleasing Callback
        /// </summary>
        /// <param name="consumedPortId">The consumed port id.</param>
        /// <param name="releasingFunctionalPort">releasingFunctionalPort</param>
        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
            if (dependenciesEngine != null && parametersManager != null)
            {
                dependenciesEngine.UnregisterAttributeProvider(parametersManager);
            }
        }
		
        
        /// <summary>
        /// This method is executed before the brick release
        /// Overload with your call back code
        /// </summary>
        public override void BeforeRelease()
        {
        }

        /// <summary>
        /// This method is executed after the brick initialization
        /// Overload with your call back code
        /// </summary>
        public override void Start()
        {
        }

        /// <summary>
        /// This method is executed before the brick suspension
        /// Overload with your call back code
        /// </summary>
        public override void Stop()
        {
        }

        /// <summary>
        /// OnLoadContext Callback
        /// </summary>
        /// <param name="elementContext">Context data</param>
        protected override void OnLoadContext(XmlElement elementContext)
        {

        }

        /// <summary>
        /// PortInitialized Callback
        /// </summary>
        /// <param name="consumedPortId">The port id.</param>
        /// <param name="initializedFunctionalPort">The functional port.</param>
        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }

        #region Callback called by DomainInformationBroker
        /// <summary>
        /// DomainInformationsListChanged Callback
        /// </summary>
        /// <param name="domainId">The domain id.</param>
        /// <param name="addedInformations">List of added informations</param>
        /// <param name="removedInformations">List of removed informations</param>
        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
        }

        /// <summary>
        /// RemoteDomainAdded Callback
        /// </summary>
        /// <param name="addedRemoteDomainId">The added remote domain id.</param>
        /// <param name="addedRemoteDomainInformationsList">List of information of added remote domain</param>
        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
        }

        /// <summary>
        /// RemoteDomainRemoved Callback
        /// </summary>
        /// <param name="removedRemoteDomainId">The removed remote domain id.</param>
        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }

        #endregion
        #endregion Callbacks

        #region Public methods

        /// <summary>
        /// Loads the graphical views.
        /// </summary>
        /// <param name="uiOwner"> identifier of the views to load. </param>
		/// <param name="xmlViewsBuffer">
        /// XML buffer containing the description of the Views and the Panels that are associated to them. 
        /// </param>
        public bool LoadGraphicalViews(OwnerUI uiOwner, string xmlViewsBuffer)
        {
            DateTime currentTime = DateTime.Now;

            if(!isPanelsLoadingDisabled) 
            {
				string[] xmlValidationSchemaFilePath = new string[] {base.Kernel.GetFullAbsoluteDataPath(null, _VIEWS_XML_VALIDATION_SCHEMA_NAME)};

                // Create validation for file validation
				Tools.Xml.ValidationEventHandlerState state = new Tools.Xml.ValidationEventHandlerState();
                state.UserMessage = string.Format(
                    CultureInfo.InvariantCulture, _ErrorMsgNotAValidBrickContext, 
                    GetType().FullName, _FunctionNameLoadGraphicalViews);

				XmlReaderSettings settings=null;
				if(kernel!=null)
				{
					settings = kernel.FilesManager.BuildXmlReaderSettings(xmlValidationSchemaFilePath[0], state.ValidationEventHandler);
				}
			
                XmlReader xmlIhmReader = XmlReader.Create(new StringReader(xmlViewsBuffer), settings);
				xmlIhmReader.Read();
				if (xmlIhmReader.Name != _PANELS_XML_NODE_NAME)
				{
					xmlIhmReader.ReadToFollowing(_PANELS_XML_NODE_NAME);
				}

                // Load the Panels and parse the informations on the panels 
                LoadAndParsePanels(uiOwner, xmlIhmReader.ReadSubtree());

                //get back to the _VIEWS_XML_NODE_NAME of the uiParameters
				xmlIhmReader.ReadToFollowing(_VIEWS_XML_NODE_NAME);

                //Load and parse the informations on the views
                LoadViews(uiOwner, xmlIhmReader.ReadSubtree());
						
            }

            TimeSpan difference = DateTime.Now - currentTime;
            totalDuration += difference;

            return true;

        }

		/// <summary>
		/// Loads the graphical view using the model file path rather than the buffer.
		/// </summary>
		/// <param name="moduleId">The module id where the model is located.</param>
		/// <param name="uiOwner">The UI owner.</param>
		/// <param name="xmlViewsBufferFilePath">The model file path.</param>
		/// <returns></returns>
		public bool LoadGraphicalViews(string moduleId, OwnerUI uiOwner, string xmlViewsBufferFilePath)
		{
			if(!isPanelsLoadingDisabled) 
			{
				string xmlValidationSchemaFilePath = base.Kernel.GetFullAbsoluteDataPath(null, _VIEWS_XML_VALIDATION_SCHEMA_NAME);

                string message = string.Format("Model file {0} is not valid against the schema {1}", xmlViewsBufferFilePath, xmlValidationSchemaFilePath);

			    string tempFile;
                XmlReader xmlIhmReader = base.CheckAndUpdateModuleId(moduleId, xmlViewsBufferFilePath, xmlValidationSchemaFilePath, message, out tempFile);

                try
			{
				xmlIhmReader.Read();
				if (xmlIhmReader.Name != _PANELS_XML_NODE_NAME)
				{
					xmlIhmReader.ReadToFollowing(_PANELS_XML_NODE_NAME);
				}

                // Load the Panels and parse the informations on the panels 
                LoadAndParsePanels(uiOwner, xmlIhmReader.ReadSubtree());

                //get back to the _VIEWS_XML_NODE_NAME of the uiParameters
				xmlIhmReader.ReadToFollowing(_VIEWS_XML_NODE_NAME);

                //Load and parse the informations on the views
                LoadViews(uiOwner, xmlIhmReader.ReadSubtree());
			}
				finally
				{
                    // Ensure that all resources are disposed.
                    if (xmlIhmReader != null)
                    {
                        base.Kernel.FilesManager.DisposeZipFile();
                        xmlIhmReader.Close();
                    }

                    if (tempFile != null)
                    {
                        //Clean up the temp file.
                        base.DeleteIsolatedStorageFile(tempFile);
                    }
				}
			}

            return true;
		}

        /// <summary>
        /// unLoad the graphical views.
        /// </summary>
        /// <param name="uiOwner"> identifier of the views to unload. </param>
        /// <returns> true if it succeeds; false if it fails. </returns>
        public bool UnLoadGraphicalViews(OwnerUI uiOwner)
        {
            bool result = false;
            // Delete all the services views of the dictionnary
            if (viewsCollection.ContainsKey(uiOwner.UIOwnerId))
            {
                foreach (KeyValuePair<string, ViewData> view in viewsCollection[uiOwner.UIOwnerId])
                {
                    kernel.ServicesManager.UnregisterGraphicalService(view.Key);
                }
                // Clear views's collection 
                viewsCollection[uiOwner.UIOwnerId].Clear();
                viewsCollection.Remove(uiOwner.UIOwnerId);

            }
			RemoveScreenFromCollection(uiOwner.UIOwnerId);
            // Release the panels of this UI owner
            if (panelsCollection.ContainsKey(uiOwner.UIOwnerId))
            {
                result = true;
                
                foreach (KeyValuePair<string, PanelData> panel in panelsCollection.GetPanelsByUIOwner(uiOwner.UIOwnerId))
                {
                    panel.Value.Release();
                }
                // Clear panel's collection 
                panelsCollection.RemoveUIOwner(uiOwner.UIOwnerId);
            }
            return result;
        }

        /// <summary>
        /// Loads the graphical screen.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <returns>Always true</returns>
        public bool LoadGraphicalScreen(string panelId)
        {
            return RetrieveThePanel(panelId);
        }

		/// <summary>
		/// Loads the graphical screen.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <param name="controlSize">Size of the control.</param>
		/// <returns></returns>
		public bool LoadGraphicalScreen(string panelId, out Size controlSize)
		{
			return RetrieveThePanel(panelId, out controlSize);
		}

        /// <summary>
        /// This function creates a panel control corresponding to the panelId parameter
        /// into a view corresponding to the global parameter of the LoadGraphicalScreen
        /// function. The parent control must be a valid control loaded in the GUI.
        /// Limitation: this function can only load panels whithin the same assembly as the ViewsHolder
        /// as specified in composite client applications configuration file.
        /// </summary>
        /// <seealso cref="LoadGraphicalScreen(string)"/>
        /// <param name="panelId"> Identifier of the panel to load. </param>
        /// <returns> true if it succeeds; false if it fails. </returns>
        public bool RegisterViewToDisplay(string panelId)
        {
		    return LoadGraphicalScreen(panelId);
        }

		/// <summary>
		/// This function creates a panel control corresponding to the panelId parameter
		/// into a view corresponding to the global parameter of the LoadGraphicalScreen
		/// function. The parent control must be a valid control loaded in the GUI.
		/// Limitation: this function can only load panels whithin the same assembly as the ViewsHolder
		/// as specified in composite client applications configuration file.
		/// </summary>
		/// <seealso cref="LoadGraphicalScreen(string, out Size)"/>
		/// <param name="panelId">Identifier of the panel to load.</param>
		/// <param name="controlSize">Size of the control.</param>
		/// <returns> true if it succeeds; false if it fails. </returns>
		public bool RegisterViewToDisplay(string panelId, out Size controlSize)
		{
			return LoadGraphicalScreen(panelId, out controlSize);
		}
        
        /// <summary>
        /// Retrieves the the panel.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <returns></returns>
        private bool RetrieveThePanel(string panelId)
        {
			PanelData panelData = LoadPanelData(panelId);
			if(panelData != null)
			{
                SetUserDataToDialogBox(panelId, panelData.UserData);
			}
			return true;
        }

		/// <summary>
		///  retrieves the the panel.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <param name="controlSize">Size of the control.</param>
		/// <returns></returns>
		private bool RetrieveThePanel(string panelId, out Size controlSize)
		{
			controlSize = new Size(500, 700);
			PanelData panelData = LoadPanelData(panelId);
			if (panelData != null)
			{
				controlSize = panelData.ControlSize;
				SetUserDataToDialogBox(panelId, panelData.UserData);
			}
			return true;
		}
		
        /// <summary>
        /// Disables the panels loading.
        /// </summary>
        public void DisablePanelsLoading()
        {
            isPanelsLoadingDisabled = true;
        }

        /// <summary>
        /// Is the panel a dialog box
        /// </summary>
        /// <param name="panelId">Panel ID</param>
        /// <returns>Boolean if the panel is a dialogbox, else false</returns>
        public bool IsDialogBox(string panelId)
        {
            bool ret = false;
            // Load panels from the dictionnary or look for
            // the panel that has the reference found
            if (panelsCollection.GetPanelIdsList().ContainsKey(panelId))
            {
                ret = panelsCollection.GetPanelIdsList()[panelId].IsDialogBox;
            }
            return ret;
        }

        /// <summary>
        /// Set the user data to a dialog box
        /// </summary>
        /// <param name="dialogBoxId">dialog box Identifier</param>
        /// <param name="userData">user data of the dialog box</param>
        public void SetUserDataToDialogBox(string dialogBoxId, object[] userData)
        {
            if (this.IsDialogBox(dialogBoxId))
            {
                // the userdata can be set only when the panel is created or overwritten by the presenter
                if (panelsCollection.GetPanelIdsList()[dialogBoxId].UserData == null)
                {
                    panelsCollection.GetPanelIdsList()[dialogBoxId].UserData = userData;
                }
                if ((panelsCollection.GetPanelIdsList()[dialogBoxId].Presenter != null)
                    && typeof(GUILibraryInterfaces.UIPresenter.PSDialogBoxGenericPresenter).IsAssignableFrom(panelsCollection.GetPanelIdsList()[dialogBoxId].Presenter.GetType()))
                {
                    (panelsCollection.GetPanelIdsList()[dialogBoxId].Presenter as GUILibraryInterfaces.UIPresenter.PSDialogBoxGenericPresenter).SetUserData(userData);
                }
            }
        }

        /// <summary>
        /// Get the dialog box result
        /// </summary>
        /// <param name="panelId">Panel ID of the dialog box</param>
        /// <returns>Dialog box result</returns>
        public object[] GetDialogBoxResult(string panelId)
        {
            object[] result = null;
            if (this.IsDialogBox(panelId))
            {
                if ((panelsCollection.GetPanelIdsList()[panelId].Presenter as GUILibraryInterfaces.UIPresenter.PSDialogBoxGenericPresenter) != null)
                {
                    result = (panelsCollection.GetPanelIdsList()[panelId].Presenter as GUILibraryInterfaces.UIPresenter.PSDialogBoxGenericPresenter).Result;
                }
            }
            return result;
        }

        /// <summary>
        /// Get the dialog box title.
        /// </summary>
        /// <param name="panelId">Panel ID of the dialog box</param>
        /// <returns>Dialog box title</returns>
        /// <remarks>Not used since functionnal property isn't used to change the window title isn't used but this function is mandatory</remarks>
        [Obsolete]
        public string GetDialogBoxTitle(string panelId)
        {
            return string.Empty;
        }

		/// <summary>
		/// Gets the dialog box list.
		/// </summary>
		/// <param name="uiOwner">The UI owner.</param>
		/// <returns></returns>
        public List<string> GetDialogBoxList(OwnerUI uiOwner)
        {
            List<string> dialogBox = new List<string>();
            if (panelsCollection.ContainsKey(uiOwner.UIOwnerId))
            {
                foreach (KeyValuePair<string, PanelData> panel in panelsCollection.GetPanelsByUIOwner(uiOwner.UIOwnerId))
                {
                    if (panel.Value.IsDialogBox && !dialogBox.Contains(panel.Key) )
                    {
                        dialogBox.Add(panel.Key);
                    }
                }
            }
            return dialogBox;
        }

        /// <summary>
        /// sets the functional property.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public void SetFunctionalProperty(string panelId, string propertyName, object propertyValue)
        {
            PanelData panelData = panelsCollection.GetPanelData(panelId);
            if(panelData != null)
            {
                ApplyFunctionalProperty(false, panelData, propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Sets the functional property to all panels.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public void SetFunctionalProperty(string propertyName, object propertyValue)
        {
            foreach (KeyValuePair<string, PanelData> panelData in panelsCollection)
            {
                ApplyFunctionalProperty(true, panelData.Value, propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Sets the functional property.
        /// </summary>
        /// <param name="ownerUI">DN of the OwnerUI</param>
        /// <param name="panelId">Panel ID</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <remarks>Turn Around for Drawing Editor</remarks>
        [Obsolete]
        public void SetFunctionalProperty(OwnerUI ownerUI, string panelId, string propertyName, object propertyValue)
        {
            PanelData panelData = panelsCollection.GetPanelData(ownerUI.UIOwnerId, panelId);
            if (panelData != null)
            {
                ApplyFunctionalProperty(false, panelData, propertyName, propertyValue);
            }
        }

		/// <summary>
		/// Applies the functional property.
		/// </summary>
		/// <param name="checkIfPropertySupported">if set to <c>true</c> [check if property supported].</param>
		/// <param name="panelData">The panel data.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="propertyValue">The property value.</param>
        private void ApplyFunctionalProperty(bool checkIfPropertySupported, PanelData panelData, string propertyName, object propertyValue)
        {
            FunctionalProperty functionalProperty = new FunctionalProperty(propertyName, propertyValue, checkIfPropertySupported); 

            if (panelData.Presenter == null)
            {
                // Keep functionnalProperty in the current panel
                panelData.StoreFunctionnalProperty(functionalProperty);
            }
            else
            {                    
                if (panelData.Presenter != null)
                {
                    panelData.SetFunctionnalProperty(functionalProperty);
                    foreach (KeyValuePair<string, PanelData> linkedPanelData in panelsCollection)
                    {
                        if (linkedPanelData.Key.Contains(panelData.Id + REFERENCED_PANEL_TAG))
                        {
                            linkedPanelData.Value.SetFunctionnalProperty(functionalProperty);
                        }
                    }
                }
            }
        }

        #endregion Public methods

        #region private methods

        /// <summary>
        /// Loads and parses the panels.
        /// </summary>
        /// <param name="uiOwner">The UI owner.</param>
        /// <param name="xmlIhmReader">The XML ihm reader.</param>
		private void LoadAndParsePanels(OwnerUI uiOwner, XmlReader xmlIhmReader)
		{
			string panelId = "";
			bool multiProcIsSupored = false;
            string assemblyName = "";
            string fullNameType = "";
            string presenterAssemblyName = string.Empty;
            string presenterFullNameType = string.Empty;
            bool isDialogBox = false;
            string configuration = "";
            Size controlSize=new Size(500, 700);
            string helpContext = "";

			xmlIhmReader.Read();

			while (xmlIhmReader.ReadToFollowing(_PANEL_XML_NODE_NAME)) 
			{
				// Parse XML Data of this panel
                ParseXMLDataOfPanel(xmlIhmReader, ref panelId, ref multiProcIsSupored,
					ref assemblyName, ref fullNameType, ref presenterAssemblyName, ref presenterFullNameType, 
                    ref isDialogBox, ref configuration, ref controlSize, ref helpContext);
                // Load panel if it's not already loaded
                if (panelsCollection.GetPanelData(panelId) == null)
                {
                    try
                    {
                        PanelData panelData = new PanelData(kernel, uiOwner.UIOwnerId, panelId, multiProcIsSupored,
                            assemblyName, fullNameType, presenterAssemblyName, presenterFullNameType, isDialogBox,
                            configuration, null, this.guiManager, controlSize, helpContext);
                        panelsCollection.Add(panelData.OwnerUIModule, panelData);
                        // Dialog boxes are registered as graphical services, only if not already registered
                        if (isDialogBox && !kernel.ServicesManager.GraphicalServiceRegistered(panelId))
                        {
                            kernel.ServicesManager.RegisterGraphicalService(new GUIManager.Services.GUIGraphicalService(this, panelId, uiOwner.OwnerOfViews, null));
                        }
                    }
                    catch (Exception ex)
                    {
                        string exceptionMessage;
                        if (ex.InnerException != null)
                        {
                            exceptionMessage = ex.Message + ex.InnerException;
                        }
                        else
                        {
                            exceptionMessage = ex.Message;
                        }
                        kernel.ServicesManager.NotifyError(
                            ErrorLevel.UserError, _EXCEPTION_PANEL_LOADING_FAILED.Replace("%1", assemblyName + " " + fullNameType).Replace("%2", exceptionMessage));
                    }
                }
                else
                {
                    kernel.ServicesManager.NotifyError(ErrorLevel.UserError, _EXCEPTION_REFERENCED_PANEL_UNKNOWN.Replace("%1", panelId));
                }
			}


		}

        /// <summary>
        /// Loads the presenter.
        /// </summary>
        /// <param name="panelData">The panel data to load the presenter for.</param>
        public void LoadPresenter_Internal(PanelData panelData)
        {
            if (panelData != null && panelData.Presenter == null)
            {
                GUILibraryInterfaces.UIPresenter.IBusinessPresenter bpresenter = InitializeNewPresenter(panelData);
                if (bpresenter != null)
                {
                    panelData.Presenter = bpresenter;
                }

                // For multiple instanciation the property has to be recover from the original panel
                if (panelData.Presenter != null)
                {
                    SetFunctionnalProperties(panelData);
                    panelData.IsLinked = true;
                }
            }
        }

		/// <summary>
		/// For new hmi manager
		/// </summary>
		/// <param name="eventId"></param>
		/// <param name="value"></param>
		public void SendEventToHmiManager(string eventId, object value)
		{
			if(this.businessUiMessaging != null)
			{
				this.businessUiMessaging.NotifyDtmEventOccured(new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(null, eventId, value));
			}
		}

		/// <summary>
		/// Initializes the new presenter.
		/// </summary>
		/// <param name="panelData">The panel data.</param>
		/// <returns></returns>
        private GUILibraryInterfaces.UIPresenter.IBusinessPresenter InitializeNewPresenter(PanelData panelData)
        {
            if (!string.IsNullOrEmpty(panelData.PresenterAssembly) && !string.IsNullOrEmpty(panelData.PresenterFullTypeName))
            {
                return (GUILibraryInterfaces.UIPresenter.IBusinessPresenter)Tools.Reflection.Load.InstanciateByReflection(GetAssemblyPath(panelData.PresenterAssembly), panelData.PresenterFullTypeName);
            }
			else if(panelData.IsDialogBox)
			{
				return new GUILibraryInterfaces.UIPresenter.PSDialogBoxGenericDefaultPresenter();
			}
			else
			{
				return new GUILibraryInterfaces.UIPresenter.BusinessPresenterGeneric();
			}
        }

		private string GetAssemblyPath(string assembly)
		{
			StringBuilder assemblyName = new StringBuilder(base.Kernel.GetFullAbsoluteBinPath(""));
			assemblyName.Append(assembly);

			return assemblyName.ToString();
		}
		

        /// <summary>
        /// Loads the panel data.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <returns> Panel Data</returns>
        private PanelData LoadPanelData(string panelId)
        {
            PanelData panelData = panelsCollection.GetPanelData(panelId);
            LoadPresenter_Internal(panelData);

			return panelData;
        }

		/// <summary>
		/// Removes the screen from collection.
		/// </summary>
		/// <param name="uiOwner">The UI owner.</param>
		private void RemoveScreenFromCollection(string uiOwner)
		{
			businessUiMessaging.NotifyDtmEventOccured(new UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage(null, "RemoveScreenCollectionFromUIOwner", uiOwner));
		}
		
        /// <summary>
        /// Suspend the GUI for modal support
        /// </summary>
        public void SupendUI()
        {
            businessUiMessaging.NotifyDtmEventOccured(new UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage(null, "suspendUIEvent"));
        }

        /// <summary>
        /// Resume the GUI for modal support
        /// </summary>
        public void ResumeUI()
        {
            businessUiMessaging.NotifyDtmEventOccured(new UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage(null, "resumeUIEvent"));
        }

		/// <summary>
		/// Changes the UI culture.
		/// </summary>
		/// <param name="newCulture">The new culture.</param>
		public void ChangeUICulture(CultureInfo newCulture)
		{
			if (!(Equals(m_currentCulture, newCulture)))
			{
				// Change the thread UI culture
				Thread.CurrentThread.CurrentUICulture = newCulture;

                businessUiMessaging.NotifyDtmEventOccured(new UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage(null, "changeUICultureEvent", newCulture.LCID));
				m_currentCulture = newCulture;	
			}
		}


        /// <summary>
        /// Sets the functionnal properties.
        /// </summary>
        /// <param name="panelData">The panel data.</param>
        private void SetFunctionnalProperties(PanelData panelData)
        {
            panelData.Presenter.SetKernel(this.kernel);
            panelData.SetFunctionnalProperty(new FunctionalProperty("KERNEL", this.kernel, false));
            panelData.SetFunctionnalProperty(new FunctionalProperty("GUI_MANAGER_PROPERTY", guiManagerPort, false));
            panelData.SetFunctionnalProperty(new FunctionalProperty("UI_OWNER_ID_NAME_PROPERTY", panelData.OwnerUIModule, false));
            foreach (KeyValuePair<string, System.Collections.Generic.List<FunctionalProperty>> functionalProperies in panelData.GetFunctionnalProperties())
            {
                panelData.SetFunctionnalProperty(functionalProperies.Value);
            }
            if (panelData.OriginalPanel != null)
            {
                foreach (KeyValuePair<string, System.Collections.Generic.List<FunctionalProperty>> functionalProperies in panelData.OriginalPanel.GetFunctionnalProperties())
                {
                    panelData.SetFunctionnalProperty(functionalProperies.Value);
                }
            }
        }

        /// <summary>
        /// Loads the views.
        /// </summary>
        /// <param name="uiOwner">The UI owner.</param>
        /// <param name="xmlIhmReader">The XML ihm reader.</param>
		private void LoadViews(OwnerUI uiOwner, XmlReader xmlIhmReader)
		{
			string viewId = "";
			string panelId = "";

			while (xmlIhmReader.ReadToFollowing(_VIEW_XML_NODE_NAME)) 
			{
				ParseXMLView(xmlIhmReader, ref viewId, ref panelId);
				// Create a graphical service from the id of the view.
                // Only register it if it isn't already registered
                if (!kernel.ServicesManager.GraphicalServiceRegistered(viewId))
                {
                    kernel.ServicesManager.RegisterGraphicalService(new GUIManager.Services.GUIGraphicalService(this, viewId, uiOwner.OwnerOfViews, null));
                }

				// Register this new view for future loading of screens in.
                if (!viewsCollection.ContainsKey(uiOwner.UIOwnerId))
                {
                    viewsCollection.Add(uiOwner.UIOwnerId, new Dictionary<string, ViewData>());
                }
                ViewData view = new ViewData(viewId, (GUIManager.Services.GUIGraphicalService)kernel.ServicesManager.GetRegisterGraphicalService(viewId));
                viewsCollection[uiOwner.UIOwnerId].Add(viewId, view);
			}
		}

        /// <summary>
        /// Parses the XML data of panel.
        /// </summary>
        /// <param name="inputReader">The input reader.</param>
        /// <param name="panelId">The panel id.</param>
        /// <param name="multiProcIsSupored">if set to <c>true</c> [multi proc is supored].</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="fullNameType">Full name of the type.</param>
        /// <param name="presenterAssemblyName">Assembly of the presenter</param>
        /// <param name="presenterFullNameType">FullName of the presenter</param>
        /// <param name="isDialogBox">if set to <c>true</c> [is dialog box].</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="controlSize">Size of the control.</param>
        /// <param name="helpContext">Help context</param>
        private void ParseXMLDataOfPanel(XmlReader inputReader, ref string panelId, ref bool multiProcIsSupored, ref string assemblyName, ref string fullNameType, ref string presenterAssemblyName, ref string presenterFullNameType, ref bool isDialogBox, ref string configuration, ref Size controlSize, ref string helpContext)
        {
		    controlSize=new Size(500,700);
            configuration = "";

            panelId = inputReader.GetAttribute("id");
            bool.TryParse((inputReader.GetAttribute("isMultiProcPanel")), out multiProcIsSupored);
            assemblyName = inputReader.GetAttribute("assembly");
            fullNameType = inputReader.GetAttribute("className");
            presenterAssemblyName = inputReader.GetAttribute("presenterAssemblyName");
            presenterFullNameType = inputReader.GetAttribute("presenterClassName");
            isDialogBox = bool.Parse(inputReader.GetAttribute("isDialogBox"));
			string controlSizeString = inputReader.GetAttribute("size");
			if(!string.IsNullOrEmpty(controlSizeString))
			{
				string[] controlPropertyArray = controlSizeString.Split(':');
				int x;
				int y;
				if(controlPropertyArray.Length == 2 && int.TryParse(controlPropertyArray[0].Trim(), out x) && int.TryParse(controlPropertyArray[1].Trim(), out y))
				{
					controlSize=new Size(x, y);
				}
			}

            helpContext = inputReader.GetAttribute("helpContext");

            if (inputReader.ReadToDescendant("Configuration"))
            {
                configuration = inputReader.ReadOuterXml();
            }
        }

        /// <summary>
        /// Parses the XML view.
        /// </summary>
        /// <param name="inputReader">The input reader.</param>
        /// <param name="viewId">The view id.</param>
        /// <param name="panelId">The panel id.</param>
        private void ParseXMLView(XmlReader inputReader, ref string viewId, ref string panelId)
        {
            viewId = inputReader.GetAttribute("id");

            panelId = inputReader.GetAttribute("panelId");
        }
        #endregion private methods


        #region IGUIProvider Members

        /// <summary>
        /// Returns the properties of the panels with the specified panel Id
        /// </summary>
        /// <param name="panelId"> Panel Id</param>
        /// <returns> Panel Properties</returns>
        public PanelData GetPanelData(string panelId)
        {
            PanelData pannelData = null;
            if (panelsCollection.GetPanelIdsList().ContainsKey(panelId))
            {
                pannelData = panelsCollection.GetPanelIdsList()[panelId];
            }

            return pannelData;
        }

        /// <summary>
        /// get the help data object
        /// </summary>
        /// <param name="deviceID">device ID</param>
        /// <returns>the help data object</returns>
        public Object[] GetHelpData(string deviceID)
        {
            return this.helpManagerPort.GetHelpData(deviceID);
        }

        #region Attribute Support

        public object GetFromExtraDataPM(string attributeFullPath)
        {
            return extraDataParametersManager.GetAttribute(attributeFullPath).AsObject();
        }

        /// <summary>
        /// Gets the help context by panel id.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <returns></returns>
        public string GetHelpContextByPanelId(string panelId)
        {
            return panelsCollection.GetPanelData(panelId).HelpContext ?? "";
        }

		/// <summary>
		/// Changes the panel visibility.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		public void ChangePanelVisibility(string panelId, bool visible)
		{
			PanelData panelData = GetPanelData(panelId);
			if (panelData != null)
			{
				panelData.Visible = visible;
				if (panelData.Presenter != null)
				{
					panelData.Presenter.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(panelId,"Visible", visible) });
				}
			}
		}

		/// <summary>
		/// Applies the panel's enabled state event.
		/// </summary>
		/// <param name="panelData">The panel data.</param>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		private void ApplyPanelEnabledState(PanelData panelData, bool enable)
		{
			if (panelData != null)
			{
				panelData.IsEnabled = enable;
				if (panelData.Presenter != null)
				{
					panelData.Presenter.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(panelData.Id, "Enabled", panelData.IsEnabled) });
				}
			}
		}

		/// <summary>
		/// apply the panel modification state.
		/// </summary>
		/// <param name="panelData">The panel data.</param>
		/// <param name="allowModification">if set to <c>true</c> [allow modification].</param>
        private void ApplyPanelModificationState(PanelData panelData, bool allowModification)
        {
            if (panelData != null)
            {
                panelData.AllowModification = allowModification;
                if (panelData.Presenter != null)
                {
                    panelData.Presenter.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.AllowModificationEventMessage(panelData.Id, "AllowModification", panelData.AllowModification) }, false);
                }
            }
        }

		/// <summary>
		/// Changes the panel enable state.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
        public void ChangePanelEnableState(string panelId, bool enable)
        {
            if (panelsCollection.GetPanelIdsList().ContainsKey(panelId))
            {
                PanelData panelData = panelsCollection.GetPanelIdsList()[panelId];
                ApplyPanelEnabledState(panelData, enable);
            }
        }

		/// <summary>
		/// Changes all panels state.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
        public void ChangeAllPanelsState(bool enable)
        {
            foreach (PanelData panelData in panelsCollection.GetPanelIdsList().Values)
            {
                ApplyPanelEnabledState(panelData, enable);
            }
        }

		/// <summary>
		/// Changes all panels modification state.
		/// </summary>
		/// <param name="allowModification">if set to <c>true</c> [allow modification].</param>
        public void ChangeAllPanelsModificationState(bool allowModification)
        {
            foreach (PanelData panelData in panelsCollection.GetPanelIdsList().Values)
            {
                ApplyPanelModificationState(panelData, allowModification);
            }
        }

		/// <summary>
		/// Changes the can be closed status.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <param name="canBeClosed">if set to <c>true</c> [can be closed].</param>
		public void ChangeCanBeClosedStatus(string panelId, bool canBeClosed)
		{
			PanelData panelData = GetPanelData(panelId);
			if (panelData != null)
			{
				panelData.CanBeClosed = canBeClosed;
				if (panelData.Presenter != null)
				{
					panelData.Presenter.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(panelId, "CanBeClosed", canBeClosed) });
				}
			}
		}

		/// <summary>
		/// Gets the can be closed status.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <returns></returns>
		public bool GetCanBeClosedStatus(string panelId)
		{
			bool canBeClosed = false;
			PanelData panelData = GetPanelData(panelId);
			if (panelData != null)
			{
				canBeClosed = panelData.CanBeClosed;
			}
			return canBeClosed;
		}

		/// <summary>
		/// Changes the display warning before closing status.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <param name="displayWarningBeforeClosing">if set to <c>true</c> [display warning before closing].</param>
		public void ChangeDisplayWarningBeforeClosingStatus(string panelId, bool displayWarningBeforeClosing)
		{
			PanelData panelData = GetPanelData(panelId);
			if (panelData != null)
			{
				panelData.DisplayWarningBeforeClosing = displayWarningBeforeClosing;
				if (panelData.Presenter != null)
				{
					panelData.Presenter.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(panelId, "DisplayWarningBeforeClosing", displayWarningBeforeClosing) });
				}
			}
		}

		/// <summary>
		/// Gets the display warning before closing status.
		/// </summary>
		/// <param name="panelId">The panel id.</param>
		/// <returns></returns>
		public bool GetDisplayWarningBeforeClosingStatus(string panelId)
		{
			bool displayWarningBeforeClosing = false;
			PanelData panelData = GetPanelData(panelId);
			if (panelData != null)
			{
				displayWarningBeforeClosing = panelData.DisplayWarningBeforeClosing;
			}
			return displayWarningBeforeClosing;
		}

        /// <summary>
        /// Sets the help manager port.
        /// </summary>
        /// <param name="helpManagerPort">The help manager port.</param>
        public void SetHelpManagerPort(IHelpManagerPort helpManagerPort)
        {
            this.helpManagerPort = helpManagerPort;
        }

        /// <summary>
        /// Sets the extra data parameters manager.
        /// </summary>
        /// <param name="extraDataPM">The extra data PM.</param>
        public void SetExtraDataParametersManager(ParametersManager.Architecture.IParametersManagerPort extraDataPM)
        {
            this.extraDataParametersManager = extraDataPM;
            if (extraDataParametersManager != null)
            {
                ParametersManager.Valorizations.Attributes.IAttribute showdtm =
                    extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ShowDTMHelp");
                if (showdtm != null)
                {
                    // Registration for changes on the attribute.
                    showdtm.ValueChanged += attribute_ValueChanged;

                    bool show = showdtm.AsBoolean();
                    this.guiManager.SetShowHelp(show);
                }
            }
        }

        /// <summary>
        /// Event raised when the show help attribute changes
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The changed attribute.</param>
        private void attribute_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            bool show = attribute.AsBoolean();
            this.guiManager.SetShowHelp(show);
        }


        /// <summary>
        /// Gets the business UI messaging.
        /// </summary>
        /// <returns></returns>
        public KernelInterfaces.Techno.IAKUIMessaging GetBusinessUiMessaging()
        {
            return this.businessUiMessaging;
        }
	
        #endregion 
        #endregion
    }
}

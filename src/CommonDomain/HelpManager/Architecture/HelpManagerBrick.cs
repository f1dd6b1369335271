using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Win32;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Languages;
using CommonDomain.HelpManager.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using CommonDomain.HelpManager.Descriptors; 
    
namespace CommonDomain.HelpManager.Architecture
{
    /// <summary>
    /// Brick that is responsible for registering and dispatching Help requests
    /// </summary>
    public class HelpManagerBrick : Brick
    {
        #region Port Definitions

        /// <summary>
        /// Variable used to declare a variable that consumes the IParameterPort
        /// </summary>
        [ConsumedPort(Constants._PARAMETER_MANAGER_PORT_ID, InitializationRequired.Mandatory)]
        public IParametersManagerPort parameterPort;

        /// <summary>
        /// Help manager port provided by this brick
        /// </summary>
        [ProvidedPort(Constants._HELP_MANAGER_PORT_ID)]
        public IHelpManagerPort iHelpManagerPort;

        #endregion

        #region Private Members

        /// <summary>
        /// Declaring an instance of the HelpAccessor class
        /// </summary>
        private HelpAccessor objHelpAccessor;

        /// <summary>
        /// Owner Id
        /// </summary>
        private string OwnerID;

        /// <summary>
        /// Extra data parameter manager
        /// </summary>
        private IParametersManagerPort extraDataParametersManager;

        /// <summary>
        /// tool name attribute
        /// </summary>
        private IAttribute toolNameAttr;

        /// <summary>
        /// unity help path
        /// </summary>
        private String unityHelpPath;
        #endregion

        #region Help Definitions

        /// <summary>
        /// Resiter Help Brick
        /// </summary>
        /// <param name="owner">Owner</param>
        /// <param name="HelpXmlBuffer">Help model xml</param>
        /// <param name="HelpMenuXmlBuffer">Help menu xml</param>
        public void RegisterHelpBrick(IArchitectureElement owner, string HelpXmlBuffer, string HelpMenuXmlBuffer)
        {
            if (this.objHelpAccessor == null)
            {
                this.objHelpAccessor = new HelpAccessor();
            }

            this.OwnerID = owner.Id;
            if (!string.IsNullOrEmpty(HelpXmlBuffer))
            {
                if (this.parameterPort != null)
                {
                    //Register Help Configuration
                    this.parameterPort.LoadModelFromResource(HelpXmlBuffer, null);
                    this.objHelpAccessor.InitializeHelpParameters(this.parameterPort.GetModel(Constants._HELPMODEL_ID), this.kernel);

                    // Init the menu(tree menu)
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(HelpMenuXmlBuffer);

                    this.objHelpAccessor.InitializeHelpMenu(xmlDoc.OuterXml);
                }
                else
                {
                    this.Notify(ErrorLevel.Error, new ArgumentNullException(Constants._EXCEPTION_PARAMETERPORT).Message);
                }
            }
        }

        /// <summary>
        /// UnRegister Help Brick
        /// </summary>
        /// <param name="owner">Owner</param>
        internal void UnRegisterHelp(IArchitectureElement owner)
        {
            this.objHelpAccessor = null;
        }
        #endregion

        #region Port Event Handlers
        private void iHelpManagerPort_HelpManualActionEvents(string TopicId)
        {
        }
        #endregion

        /// <summary>
        /// Get Help Context
        /// </summary>
        /// <param name="displayID">Display id of the control</param>
        /// <returns>Help file path, navigation type, help context and mime type</returns>
        public object[] GetHelpData(string displayID)
        {
            object[] helpData = new object[4];

            if (objHelpAccessor == null)
            {
                return null;
            }

            string currentLanguage = GetCurrentLanguageSet();

            string controlDisplayID = objHelpAccessor.GetSubDeviceId(displayID);

            ILocalizedInfo localizedInfo = objHelpAccessor.GetSubDeviceHelpPath(this.OwnerID, controlDisplayID, currentLanguage);
            displayID = objHelpAccessor.ChangeSubDeviceIdByLanguage(displayID, currentLanguage);
            if (localizedInfo != null)
            {
                string filePath = TreatFilePath(localizedInfo.Path, currentLanguage);

                if (!File.Exists(filePath))
                {
                    ILocalizedInfo localizedInfoEN = objHelpAccessor.GetSubDeviceHelpPath(this.OwnerID, controlDisplayID, "1033");
                    if (localizedInfoEN != null)
                    {
                        displayID = objHelpAccessor.ChangeSubDeviceIdByLanguage(displayID, "1033");
                        filePath = TreatFilePath(localizedInfoEN.Path, "1033");
                    }
                }

                helpData[0] = filePath;

                uint navType = 0;
                string helpContext = objHelpAccessor.GetHelpContext(this.OwnerID, displayID, out navType);

                helpData[1] = navType;
                helpData[2] = helpContext;
                helpData[3] = localizedInfo.MimeType;
            }

            return helpData;
        }

        /// <summary>
        /// Treat the file path to support language based help file
        /// </summary>
        /// <param name="relativePath">Relative Path</param>
        /// <param name="currentLanguage">Current Language</param>
        /// <returns>Absolute path</returns>
        private string TreatFilePath(string relativePath, string currentLanguage)
        {
            string filePath = this.kernel.GetFullAbsoluteBinPath(relativePath);

            string updatedFilePath;
            
            if (this.toolNameAttr == null)
            {
                string sdElementId = this.kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
                ParametersManagerBrick pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(sdElementId);

                if (pmBrick != null)
                {
                    this.toolNameAttr = pmBrick.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#FdtToolIdentification|ATB#Name") as IAttribute;
                } //if (pmBrick != null)
            }
            
            updatedFilePath = null;
            // Special case for Unity tools to use specific language based help file
            if (this.toolNameAttr != null && this.toolNameAttr.AsString().StartsWith("Unity"))
            {
                updatedFilePath = GetUnityHelpPath();
                updatedFilePath = System.IO.Path.Combine(updatedFilePath, currentLanguage);

                string fileName = System.IO.Path.GetFileName(filePath);
                updatedFilePath = System.IO.Path.Combine(updatedFilePath, fileName);
            }


            // If specific help file does not exist use the base help file
            if (System.IO.File.Exists(updatedFilePath))
            {
                filePath = updatedFilePath;
            }
            
            return filePath;
        }

        
        /// <summary>
        /// Gets the unity help path.
        /// </summary>
        /// <returns>Help folder of the installed tool</returns>
        private string GetUnityHelpPath()
        {
            if (string.IsNullOrEmpty(unityHelpPath))
            {
                string regKeyPath;
                if (ProductDataBaseAccess.Is64Bit())
                {
                    regKeyPath = string.Format("SOFTWARE\\Wow6432Node\\Zallanex Electric\\{0}\\ProductVersion0\\Install", this.toolNameAttr.AsString());
                }
                else
                {
                    regKeyPath = string.Format("SOFTWARE\\Zallanex Electric\\{0}\\ProductVersion0\\Install", this.toolNameAttr.AsString());
                }

                RegistryKey key = (Registry.LocalMachine).OpenSubKey(regKeyPath);
                if (key != null)
                {
                    this.unityHelpPath = key.GetValue("HelpPath") as string;
                }
            }

            return unityHelpPath;
        }

        /// <summary>
        /// Gets the current language id.
        /// </summary>
        /// <returns>Current language id</returns>
        private string GetCurrentLanguageSet()
        {
            string currentLanguage = "1033";
            IList<ILanguagesManager> iLanguagesManagerList = this.kernel.ElementsProvider.GetElements<ILanguagesManager>();

            if (iLanguagesManagerList.Count == 1)
            {
                currentLanguage = iLanguagesManagerList[0].GetCurrentLanguageId();
            }
            return currentLanguage;
        }
        #region Brick Specific Methods

        #region Loading and Initialisation
        /// <summary>
        /// Called when the Brick is loaded.
        /// </summary>
        /// <param name="architectureElementConfiguration">XmlDocument architectureElementConfiguration</param>
        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            this.iHelpManagerPort = new HelpManagerPort(this);

            this.iHelpManagerPort.HelpManualActionEvents += iHelpManagerPort_HelpManualActionEvents;
        }

        /// <summary>
        /// Called by the Kernel after Loading all the Bricks
        /// </summary>
        protected override void Initializing()
        {
        }

        /// <summary>
        /// XmlElement dataElement
        /// </summary>
        /// <param name="dataElement"></param>
        protected override void LoadingData(XmlElement dataElement)
        {
        }
        #endregion

        #region Releasing and Saving
        /// <summary>
        /// Releasing
        /// </summary>
        protected override void Releasing()
        {
            this.iHelpManagerPort.HelpManualActionEvents -= iHelpManagerPort_HelpManualActionEvents;
        }

        /// <summary>
        /// Saving a XmlElement
        /// </summary>
        /// <param name="savedDataElement">XmlElement savedDataElement</param>
        protected override void Saving(XmlElement savedDataElement)
        {
        }
        #endregion

        #region Port

        /// <summary>
        /// PortReleasing
        /// </summary>
        /// <param name="consumedPortId">Pass the consumed port id</param>
        /// <param name="releasingFunctionalPort">Pass the release functional port</param>
        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        /// <summary>
        /// PortInitialized
        /// </summary>
        /// <param name="consumedPortId">Pass the Consumed port id</param>
        /// <param name="initializedFunctionalPort">Pass the initialized port</param>
        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }
        #endregion

        #region Brick State

        /// <summary>
        /// Domain InformationsList Changed
        /// </summary>
        /// <param name="domainId">Pass the domain id</param>
        /// <param name="addedInformations">Pass the added informations as list</param>
        /// <param name="removedInformations">Pass the removed informations as list</param>
        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
        }

        /// <summary>
        /// Remote domain added
        /// </summary>
        /// <param name="addedRemoteDomainId">Pass the remote domain id</param>
        /// <param name="addedRemoteDomainInformationsList">Pass the remote domain informations as list</param>
        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
        }

        /// <summary>
        /// Remote Domain Removed
        /// </summary>
        /// <param name="removedRemoteDomainId">Pass the remote domain id</param>
        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }
        #endregion

        /// <summary>
        /// Before release of the brick
        /// </summary>
        public override void BeforeRelease()
        {
        }

        /// <summary>
        /// Start Help
        /// </summary>
        public override void Start()
        {
        }

        /// <summary>
        /// Stop Help
        /// </summary>
        public override void Stop()
        {
        }

        /// <summary>
        /// On Load a Context XmlElement
        /// </summary>
        /// <param name="elementContext">XmlElement elementContext</param>
        protected override void OnLoadContext(XmlElement elementContext)
        {
        }
        #endregion

        /// <summary>
        /// Pass the error level and message.
        /// </summary>
        /// <param name="errorLevel">Pass the error level</param>
        /// <param name="message">Pass the message</param>
        private void Notify(ErrorLevel errorLevel, string message)
        {
            this.kernel.ServicesManager.NotifyError(errorLevel, message);
        }
    }
}

/*
 * Wraps a LanguagesManager object as an architecture brick. Loading creates the manager,
 * Initializing passes it the consumed translation parameters manager, dependencies engine and GUI
 * culture port, and the public language methods forward to it unchanged. The current language id
 * is written to saved data by Saving and read back by LoadingData; it reaches the manager only if
 * LoadingData runs before Initializing. Start and Stop switch the manager's pause state off and
 * on.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Architecture.Attributes;
using System.Xml;
using ArchitectureLayer.Languages;
using ParametersManager.Architecture;
using DependenciesEngine;
using GUIManager.Architecture;

namespace CommonDomain.LanguagesManager
{
    public class LanguagesManagerBrick : Brick, ILanguagesManager, IAccessible
    {
        //language manager
        #region LM constants
        private const string LM_SAVED_DATA_ROOT_NODE = "LanguagesSavedData";
        private const string LM_SAVED_DATA_CURRENT_LANGUAGE = "current";
        /// <summary>
        /// Consumes PM providing parametre related to language
        /// </summary>
        private const string TRANSLATION_PM_PORT_ID = "TranslationsPm";
        /// <summary>
        /// Consumes Dependencies Engine to manage language application
        /// </summary>
        private const string DEPENDENCIES_ENGINE_PORT_ID = "DependenciesEngine";
        /// <summary>
        /// Provides language mananger to set and change language
        /// </summary>
        private const string LANGUAGES_MANAGER_PORT_ID = "LanguagesManager";
        /// <summary>
        /// GuiManager to send culure change notifications
        /// </summary>
        private const string GUI_MANAGER_PORT_ID = "GuiManager";
        #endregion
        
        [ConsumedPort(TRANSLATION_PM_PORT_ID, InitializationRequired.Yes)]
        public IParametersManagerPort translationPm;

        [ConsumedPort(DEPENDENCIES_ENGINE_PORT_ID, InitializationRequired.Yes)]
        public IDependenciesEngine dependenciesEngine;

        [ConsumedPort(GUI_MANAGER_PORT_ID, InitializationRequired.Yes)]
        public IGUICulturePort guiManager;

        [ProvidedPort(LANGUAGES_MANAGER_PORT_ID)]
        public global::CommonDomain.LanguagesManager.LanguagesManager languagesManager;

        /// <summary>
        /// Holds the id read by LoadingData until Initializing hands it to the manager; it stays
        /// null when no saved data was loaded.
        /// </summary>
        private string savedLanguageId;

        public LanguagesManagerBrick()
        {
            this.savedLanguageId = null;
            
        }

        protected override void Initializing()
        {
            // The manager only exists once Loading has run, so this step depends on Loading coming
            // first; the consumed ports are given here rather than at construction because they
            // are initialized by then.
            this.languagesManager.Initialize(this.translationPm, this.dependenciesEngine, savedLanguageId, this.guiManager);
            // Registers the translations parameters manager with the engine as an attribute
            // provider, after the manager has received it.
            dependenciesEngine.RegisterAttributeProvider(this.translationPm);
        }

        protected override void LoadingData(XmlElement dataElement)
        {
            // Expects the LanguagesSavedData child that Saving writes; the XmlElement indexer
            // yields null when no child has that name.
            XmlElement xmlSavedData = dataElement[LM_SAVED_DATA_ROOT_NODE];
            // GetAttribute returns an empty string, not null, when the attribute is absent.
            savedLanguageId = xmlSavedData.GetAttribute(LM_SAVED_DATA_CURRENT_LANGUAGE);
        }

        protected override void Releasing()
        {
        }

        protected override void Saving(XmlElement savedDataElement)
        {
            string currentLanguageId = this.languagesManager.GetCurrentLanguageId();
            // The node is created through the owner document because an XmlNode can only be
            // appended inside the document that created it.
            XmlElement lmSavedDataRootNode = savedDataElement.OwnerDocument.CreateElement(LM_SAVED_DATA_ROOT_NODE);
            lmSavedDataRootNode.SetAttribute(LM_SAVED_DATA_CURRENT_LANGUAGE, currentLanguageId);
            savedDataElement.AppendChild(lmSavedDataRootNode);
        }

        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        public override void BeforeRelease()
        {
        }

        public override void Start()
        {
            // Start lifts the pause that Stop sets.
            this.languagesManager.Pause(false);
        }

        public override void Stop()
        {
            this.languagesManager.Pause(true);
        }

        protected override void  OnLoadContext(System.Xml.XmlElement elementContext)
        {
 	    }

        protected override void  DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
 	    }

        protected override void  RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
 	    }

        protected override void  RemoteDomainRemoved(string removedRemoteDomainId)
        {
 	    }

        protected override void  Loading(System.Xml.XmlDocument architectureElementConfiguration)
        {
            // The brick and its kernel are passed now; the ports follow in Initializing.
            languagesManager = new global::CommonDomain.LanguagesManager.LanguagesManager(this, this.kernel);
 	    }

        protected override void  PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
 	    }

        /// <summary>
        /// This and the methods below delegate straight to the wrapped manager, so they need
        /// Loading to have created it.
        /// </summary>
        public IEnumerable<int> GetSupportedLanguages()
        {
            return this.languagesManager.GetSupportedLanguages();
        }

        public void SetCurrentLanguage(int languageId)
        {
            this.languagesManager.SetCurrentLanguage(languageId);
        }

        public void AddTranslationsFromFiles(string ownerId, string[] rulesPath)
        {
            this.languagesManager.AddTranslationsFromFiles(ownerId, rulesPath);
        }

        public void AddTranslationsFromBuffer(int languageId, string rulesBuffer, string ownerId)
        {
            this.languagesManager.AddTranslationsFromBuffer(languageId, rulesBuffer, ownerId);
        }

        public void RemoveTranslation(string ownerId)
        {
            this.languagesManager.RemoveTranslation(ownerId);
        }

        public string GetCurrentLanguageId()
        {
            return this.languagesManager.GetCurrentLanguageId();
        }
        /// <summary>
        /// Activation is forwarded as well, with no checks of its own.
        /// </summary>
        public void Activate()
        {
            this.languagesManager.Activate();
        }
    }
}

/*
 * Hosts the wizard manager as an architecture brick. It consumes the dependency-engine,
 * GUI-manager and parameters-manager ports, and provides the wizard port, which Loading fills with
 * a WizardManager built around this brick. Registering a provider looks up the provider's
 * wizard-set configuration in the first parameters model and reads the panel id from it. It then
 * attaches both the configuration and the provider to that panel's data. Each successful
 * registration is recorded in _serviceIdDict under the configuration id; unregistering, or the
 * release of a consumed port, removes those records.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using GUIManager.Architecture;
using GUIManager.Common;
using ParametersManager.Architecture;
using DependenciesEngine;
using CommonDomain.WizardManager.Common;

namespace CommonDomain.WizardManager.Architecture
{
    public class WizardManagerBrick : Brick
    {
        #region ATTRIBUTES
        #region Consumed Ports
        /// <summary>
        /// Only PortReleasing uses this port, to unregister the parameters port as an attribute
        /// provider when both ports are bound.
        /// </summary>
        [ConsumedPort(Constants._DEPENDENCY_ENGINE_PORT_ID)]
        public IDependenciesEngine dependencyPort = null;

        /// <summary>
        /// Used to fetch the panel data of a wizard set during registration. PortReleasing clears
        /// registrations only while it is set, and Releasing sets it to null.
        /// </summary>
        [ConsumedPort(Constants._GUIMANAGER_PORT_ID)]
        public IGUIManagerPort guiManagerPort = null;

        /// <summary>
        /// Source of the models from which wizard-set configurations are read; registration throws
        /// ArgumentNullException while it is null.
        /// </summary>
        [ConsumedPort(Constants._PARAMETER_MANAGER_PORT_ID)]
        public IParametersManagerPort parameterPort = null;

        #endregion

        #region Provided Ports
        /// <summary>
        /// Null until Loading assigns a new WizardManager, and set back to null by Releasing.
        /// </summary>
        [ProvidedPort(Constants._WIZARD_MANAGER_PORT_ID)]
        public IWizardManager wizardPort;

        #endregion

        //Local variables
        private readonly Dictionary<String, OwnerUI> _serviceIdDict = new Dictionary<string, OwnerUI>();

        #endregion

        #region METHODS
        /// <summary>
        /// Returns true only when the provider's configuration and panel were both found and the
        /// registration was recorded. A null provider returns false and does nothing, but the owner
        /// and parameters-port checks run first and throw.
        /// </summary>
        public bool RegisterWizardProvider(IArchitectureElement owner, IWizardProvider iWizardProvider)
        {
            bool boRetVal = false;

            if (owner == null)
            {
                throw new ArgumentNullException(Constants._EXCEPTION_OWNER);
            }
            if (this.parameterPort == null)
            {
                throw new ArgumentNullException(Constants._EXCEPTION_PARAMETERPORT);
            }
            if (iWizardProvider != null)
            {
                boRetVal = RegisterWizardSet(owner, iWizardProvider);
            }
            return boRetVal;
        }

        /// <summary>
        /// Removes the record keyed by the provider's WizardSetId. It matches a registration only
        /// when that id equals the configuration Id used as key in RegisterWizardSet; null
        /// providers and unknown ids are ignored.
        /// </summary>
        public void UnRegisterWizard(IWizardProvider wizardProvider)
        {
            if (wizardProvider != null)
            {
                this.UnregisterWizardSet(wizardProvider.WizardSetId);
            }
        }
        #region Brick implementaion

        #region Loading

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            // Creates the provided port object at load time; the XML configuration passed in is
            // not read.
            this.wizardPort = new WizardManager(this);
        }


        #endregion
        #region Initializing
        protected override void Initializing()
        {
        }


        #endregion

        #region Loading data

        protected override void LoadingData(XmlElement dataElement)
        {
        }
        #endregion

        #region Releasing

        protected override void Releasing()
        {
            // Drops the GUI and provided port references; _serviceIdDict and the other consumed
            // ports keep their values.
            this.guiManagerPort = null;
            wizardPort = null;
        }

        #endregion

        #region Saving
        protected override void Saving(XmlElement savedDataElement)
        {
        }

        #endregion

        #region PortReleasing
        /// <summary>
        /// Runs for the release of any consumed port, whatever id is passed. It first unregisters
        /// the parameters port from the dependency engine when both are bound, then forgets every
        /// wizard registration while the GUI and parameters ports are still bound.
        /// </summary>
        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
            if (this.dependencyPort != null && this.parameterPort != null)
            {
                this.dependencyPort.UnregisterAttributeProvider(this.parameterPort); 
            }
            if (this.guiManagerPort != null && this.parameterPort != null)
            {
                // Iterates over a copy of the keys because UnregisterWizardSet removes entries,
                // and removing from a Dictionary while enumerating it throws
                // InvalidOperationException.
                foreach (String wizardSetId in new List<String>(this._serviceIdDict.Keys))
                {
                    this.UnregisterWizardSet(wizardSetId);
                }
                this._serviceIdDict.Clear();
            }
        }
        #endregion

        #region PortInitialized

        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }

        #endregion

        #region DomainInformationsListChanged

        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
        }

        #endregion

        #region RemoteDomainAdded

        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
        }

        #endregion

        #region RemoteDomainRemoved

        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }

        #endregion

        #region BeforeRelease

        public override void BeforeRelease()
        {
        }

        #endregion

        #region Start

        public override void Start()
        {
        }

        #endregion

        #region Stop

        public override void Stop()
        {
        }

        #endregion

        #region OnLoadContext

        protected override void OnLoadContext(XmlElement elementContext)
        {
        }

        #endregion

        #endregion Brick implementaion

        #region USEFUL METHODS

        #region RegisterWizardSet


        /// <summary>
        /// Resolves configuration, then panel id, then panel data; if the configuration or panel
        /// data is null, it returns false and records nothing. The OwnerUI is built before these
        /// checks and is kept only on success.
        /// </summary>
        private bool RegisterWizardSet(IArchitectureElement owner, IWizardProvider iWizardProvider)
        {
            bool boRetVal = false;

            OwnerUI ownerUI = new OwnerUI(owner, owner.Id);

            // Get configuration of the wizard service to register
            ParametersManager.Valorizations.Configurations.IConfiguration wizardSetConfig = GetWizardSetConfiguration(iWizardProvider.WizardSetId);
            if (wizardSetConfig != null)
            {
                string strPanelId = GetWizardSetPanelId(wizardSetConfig);

                // When the configuration has no PanelId attribute, an empty panel id is passed
                // here, and the outcome depends on the GUI manager's lookup.
                PanelData panelData = this.guiManagerPort.GetPanelData(strPanelId);
                if (panelData != null)
                {
                    // Store information related to the current configuration
                    panelData.StoreFunctionnalProperty(new FunctionalProperty("iConfig", wizardSetConfig, false));
                    panelData.StoreFunctionnalProperty(new FunctionalProperty("iWizardProvider", iWizardProvider, false));
                    boRetVal = true;
                }

                if (boRetVal)
                {
                    // Dictionary.Add throws ArgumentException if this configuration id is already
                    // registered, so a wizard set must be unregistered before it is registered
                    // again. By then the panel properties have already been stored.
                    _serviceIdDict.Add(wizardSetConfig.Id, ownerUI);
                }
            }

            return boRetVal;
        }


        #endregion

        #region UnRegisterWizardSet


        private void UnregisterWizardSet(String wizardSetId)
        {
            if (this._serviceIdDict.ContainsKey(wizardSetId))
            {
                this._serviceIdDict.Remove(wizardSetId);
            }
        }

        #endregion

        /// <summary>
        /// Summary:
        ///     This method gets the configuration of the wizard set from the first model.
        /// Parameters:
        ///     Requires the wizard set id
        /// Returns:
        ///     Wizard's configuration
        /// </summary>
        /// <returns></returns>
        private ParametersManager.Valorizations.Configurations.IConfiguration GetWizardSetConfiguration(string strWizardSetId)
        {
            // With no models the result stays null, and RegisterWizardSet then returns false.
            ParametersManager.Valorizations.Configurations.IConfiguration iConfig = null;
            ParametersManager.Valorizations.Model.IModel iModel;

            System.Collections.Generic.IList<ParametersManager.Valorizations.Model.IModel> iModels = this.parameterPort.GetModels();
            if (iModels.Count > 0)
            {
                iModel = iModels[0];
                iConfig = iModel.GetConfiguration(strWizardSetId);
            }
            return iConfig;
        }

        /// <summary>
        /// Returns the PanelId attribute as a string, or an empty string when the configuration has
        /// no such attribute.
        /// </summary>
        private static string GetWizardSetPanelId(ParametersManager.Valorizations.Configurations.IConfiguration wizardSetConfig)
        {
            string strPanelId = string.Empty;
            ParametersManager.Valorizations.Attributes.IExtendedAttribute panelIdAttribute = wizardSetConfig.GetAttribute(Constants._PANELID);
            if (panelIdAttribute != null)
            {
                strPanelId = panelIdAttribute.AsString();
            }
            return strPanelId;
        }


        #endregion

        #endregion
    }
}

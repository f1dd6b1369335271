/*
 * Drives the device topology dialog from the business side. InitializePresenter reads the system
 * device, the topology parameters manager and the creation flag from presenter properties. It then
 * subscribes to a boolean attribute in the environment parameters manager that enables or disables
 * the dialog, and prepares the device for editing. TreatCurrentRequest dispatches requests by
 * exact type to the action, get-info and set-info handlers. A set-info call marks the dataset as
 * modified, and a later ValidateModification asks the parameters manager service whether that
 * change is accepted. ReleasePresenter detaches the attribute handler and drops the device
 * references.
 */
using System;


using RENLAVO.SysDev.Architecture;

using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Path;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

using KernelInterfaces.Techno;


using GUILibraryInterfaces.UIPresenter;

using UIMessagesLibrary.UISpecificMessages;


namespace GUIDeviceLibrary.TopologyPanel2
{
    public class TopologyBusinessPresenter : FunctionalBusinessPresenter
    {
        #region constants

        // Attribute path in XML of the topology OK button state
        private const string TOPOLOGY_OK_BUTTON_STATE_VALUE_ATT_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";

        #endregion constants

        #region attributes

        protected IParametersManagerPort topologyPM;
        protected ISystemDevice systemDevice;
        /// <summary>
        /// Path of the environment parameters manager, built from the kernel domain id and the
        /// default extra path.
        /// </summary>
        private string extraDataPM = "";
        private ParametersManagerBrick envPM = null;
        /// <summary>
        /// Attribute whose boolean value is forwarded as HMI_ENABLED; it stays null when the
        /// manager or the attribute is absent, and then no handler is attached.
        /// </summary>
        private IAttribute topology_OK_Button_State_ValueAtt = null;
        /// <summary>
        /// True when the MODE property equals ViewFactory.CREATE; passed to PrepareForEditTopology
        /// and ApplyTopology.
        /// </summary>
        protected bool creationModeActivated;

        // Internal composant validation use 30/10/07
        private TypeOfDatasetChange _typeOfDataChanged;        

        #endregion attributes

        #region FunctionalBusinessPresenter overridden methods

        /// <summary>
        /// Initializes the presenter.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <returns></returns>
        public override bool InitializePresenter(string panelId)
        {
            this.panelId = panelId;
            // Properties are read only when no device is held yet; ReleasePresenter clears
            // systemDevice, so a later initialization reads them again.
            if (this.systemDevice == null)
            {
                this.systemDevice = this.GetPropertyValue("SYSTEM_DEVICE") as ISystemDevice;
                this.topologyPM = this.GetPropertyValue("TOPOLOGY_PM") as IParametersManagerPort;           
                this.creationModeActivated = ((string)this.GetPropertyValue("MODE") == GUIDeviceLibrary.ViewManager.ViewFactory.CREATE);
            }

            this.extraDataPM = this.kernel.DomainId + ParametersManagerConstants.DEFAULT_EXTRA_PM_PATH;
            this.envPM = this.kernel.ElementsProvider.GetElement(this.extraDataPM) as ParametersManagerBrick;
            if (this.envPM != null)
            {
                this.topology_OK_Button_State_ValueAtt = this.envPM.GetElement(TOPOLOGY_OK_BUTTON_STATE_VALUE_ATT_PATH) as IAttribute;
                if (this.topology_OK_Button_State_ValueAtt != null)
                {
                    // Later value changes reach the view through
                    // Topology_OK_Button_State_ValueChanged.
                    this.topology_OK_Button_State_ValueAtt.ValueChanged += new IAttributeValueChangedHandler(Topology_OK_Button_State_ValueChanged);
                    // Premier accès ici car on en a besoin tout de suite
                    this.NotifyHMIEventOccured(new HMIEventMessage(this.panelId, HMIEventMessage.HMI_ENABLED, this.topology_OK_Button_State_ValueAtt.AsBoolean()));
                }
            }

            // Runs on every initialization, whether or not the properties were re-read.
            this.systemDevice.PrepareForEditTopology(this.creationModeActivated);

            return true;
        }

        /// <summary>
        /// Releases the presenter.
        /// </summary>
        /// <returns></returns>
        public override bool ReleasePresenter()
        {
            
            // Detaching with a new delegate removes the earlier one, since delegates with the same
            // target and method compare equal.
            if (this.topology_OK_Button_State_ValueAtt != null)
            {
                this.topology_OK_Button_State_ValueAtt.ValueChanged -= new IAttributeValueChangedHandler(Topology_OK_Button_State_ValueChanged);
            }
            
            this.topologyPM = null;
            this.systemDevice = null;

            return true;
        }

        /// <summary>
        /// Gets Topology Parameters manager of device
        /// </summary>
        public IParametersManagerPort TopologyPM
        {
            get { return this.topologyPM; }
        }

        /// <summary>
        /// Treats the type of the current request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;
            string infoId;

            // Types are compared exactly, so a subclass of a request type matches none of the
            // branches, and an unmatched request returns null. The three types are distinct, so at
            // most one branch sets the response.
            if (request.GetType() == typeof(GetInfoRqst))
            {
                infoId = ((GetInfoRqst)request).InfoId;
                response = this.GetInfoIdValue(infoId);
            }
            if (request.GetType() == typeof(PerformActionRqst))
            {
                string actionId = ((PerformActionRqst)request).ActionId;
                object args = ((PerformActionRqst)request).Arguments;
                response = this.PerformAction(actionId, args);
            }
            if (request.GetType() == typeof(SetInfoRqst))
            {
                infoId = ((SetInfoRqst)request).InfoId;
                object newValue = ((SetInfoRqst)request).Value;
                response = this.SetInfoIdValue(infoId, newValue);
            }
            return response;
        }

        #endregion FunctionalBusinessPresenter overridden methods

        #region Private methods

        /// <summary>
        /// Performs the action.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        protected virtual UiResponseMessage PerformAction(string actionId, object args)
        {
            // The response always carries the id CreateTopologyDialog; Success is set only for
            // ApplyTopology, so an unknown action returns the response with Success untouched.
            PerformActionRsp response = new PerformActionRsp("CreateTopologyDialog");
            
            switch (actionId)
            {   
                case "ApplyTopology":
                    this.systemDevice.ApplyTopology(this.creationModeActivated);
                    response.Success = true;
                    break;
            }
            return response;
        }

        /// <summary>
        /// Gets the info id value.
        /// </summary>
        /// <param name="infoId">The info id.</param>
        /// <returns></returns>
        protected virtual UiResponseMessage GetInfoIdValue(string infoId)
        {
            // An unknown infoId returns a response that carries only the panel id, with no InfoId
            // or Value assigned.
            GetInfoRsp response = new GetInfoRsp(this.panelId);
            
            switch (infoId)
            {
                case "IsPS3FDT":
                    response.Value = this.systemDevice.IsPS3FDT();
                    response.InfoId = "IsPS3FDT";
                    break;
                case "CreationModeActivated":
                    response.Value = this.creationModeActivated;
                    response.InfoId = "CreationModeActivated";
                    break;
                case "ValidateModification":
                    response.InfoId = "ValidateModification";
                    response.Value = this.ValidateModification();
                    break;
            }
            return response;
        }


        /// <summary>
        /// Sets the info id value.
        /// </summary>
        /// <param name="infoId">The info id.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns></returns>
        protected virtual UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            // Only UpdateModifiedDataType is recognized; newValue is not read and every call
            // returns null.
            switch (infoId)
            {
                case "UpdateModifiedDataType":
                    this.UpdateModifiedDataType();
                    break;
            }

            return null;
        }

        #endregion Private methods

        #region Multilanguage

        private void Topology_OK_Button_State_ValueChanged(object sender, IAttribute attribute)
        {
            // The attribute is cast directly, so the changed attribute must be a BooleanAttribute.
            BooleanAttribute booleanAttribute = (BooleanAttribute)attribute;
            this.NotifyHMIEventOccured(new HMIEventMessage(this.panelId, HMIEventMessage.HMI_ENABLED, booleanAttribute.AsBoolean()));
        }
        #endregion Multilanguage

        #region IValidationService property

        /// <summary>
        /// Get/Set DD modification type
        /// </summary>
        protected TypeOfDatasetChange TypeOfDataChanged
        {
            get { return this._typeOfDataChanged; }
            set { this._typeOfDataChanged = value; }
        }
        #endregion IValidationService property

        #region IValidationService method

        /// <summary>
        /// Process some treatment before valide dataset are modified in local storage
        /// </summary>
        protected virtual void UpdateModifiedDataType()
        {
            this.TypeOfDataChanged = TypeOfDatasetChange.MODIFIED;
        }

        /// <summary>
        /// Validate modation using validation service
        /// </summary>
        protected bool ValidateModification()
        {
            bool validate = true;
            // With no recorded change, the service is not called and the modification is accepted.
            if (this.TypeOfDataChanged != TypeOfDatasetChange.NONE)
            {
                string serviceName = "ParametersManagerServices";
                if (this.kernel.ServicesManager.SynchronousServiceRegistered(serviceName))
                {
                    object[] arrayArgs = new object[2] { PMServicesType.GS_VALORIZATION_COMPLETED, this.TypeOfDataChanged };
                    object[] resultArray = this.kernel.ServicesManager.ExecuteInternalService(serviceName, arrayArgs);
                    // An unregistered service, or any other result shape, leaves validate at true.
                    // Example: a result of { false } rejects the modification, while an empty
                    // array accepts it.
                    if (resultArray != null && resultArray.Length > 0 && resultArray[0] is bool)
                    {
                        validate = (bool)resultArray[0];
                    }
                }
            }
            return validate;
        }
        #endregion IValidationService
    }
}

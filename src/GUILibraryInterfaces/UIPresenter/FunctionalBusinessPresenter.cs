using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using KernelInterfaces;

namespace GUILibraryInterfaces.UIPresenter
{
    public abstract class FunctionalBusinessPresenter : BusinessPresenter
    {
        #region Constants

        public const string KERNEL_PROPERTY = "KERNEL";

        public const string GUI_MANAGER_PROPERTY = "GUI_MANAGER_PROPERTY";

        public const string UI_OWNER_ID_NAME_PROPERTY = "UI_OWNER_ID_NAME_PROPERTY";

        #endregion

        #region Attributes

        private readonly Dictionary<string, object> functionalProperties = new Dictionary<string, object>();

        #endregion
        #region Methods

        /// <summary>
        /// This method is the main method of a presenter to function <br/>
        /// All requests from the outside are treated here
        /// </summary>
        /// <param name="request">The received request that needs to be treated</param>
        public abstract override UiResponseMessage TreatCurrentRequest(UiRequestMessage request);

        public override void ApplyProperty(string panelId, string propertyName, object propertyValue)
        {
            SetPropertyValue(panelId, propertyName, propertyValue);
        }

        public override void SetPropertyValue(string panelId, string propertyName, object propertyValue)
        {
            functionalProperties[propertyName] = propertyValue;
            
            HMIEventMessage hmiMessage = new HMIEventMessage(panelId, propertyName, propertyValue);
            UiEventMessage[] eventList = { hmiMessage };
            NotifyHMIEventOccured(eventList);
        }

        public override object GetPropertyValue(string propertyName)
        {
            object myResult = null;
            if (functionalProperties.ContainsKey(propertyName))
                myResult = functionalProperties[propertyName];
            return myResult;
        }

        /// <summary>
        /// Return true if the property is supported
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override bool IsPropertySupported(string propertyName)
        {
            return false;
        }

        /// <summary>
        /// Register new properties by external ( read by the ProcessService or other ... )
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns>True if the update is complete</returns>
        public override bool UpdatePropertyValue(string propertyName, object propertyValue)
        {
            bool myRegisterResult = false;
            if (functionalProperties.ContainsKey(propertyName))
            {
                functionalProperties[propertyName] = propertyValue;
                myRegisterResult = true;
            }
            return myRegisterResult;
        }

        public override Dictionary<string, object> GetPropertiesValues()
        {
            return functionalProperties;
        }

        public override void Unload()
        {
            base.Unload();
            functionalProperties.Clear();
        }

        #endregion
    }
}

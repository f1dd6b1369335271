/*
 * A generic presenter that keeps named property values in a dictionary and raises an HMI event for
 * each property change. Requests get no response, initialisation only records the panel id, and
 * release has nothing to undo.
 */
using System;
using System.Collections.Generic;
using KernelInterfaces;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace GUILibraryInterfaces.UIPresenter
{
    public class BusinessPresenterGeneric : BusinessPresenter
    {
        #region Attributs

        /// <summary>
        /// Keyed by property name. Registration entries are removed by a matching unregister name
        /// rather than stored under that name.
        /// </summary>
        private readonly Dictionary<string, object> functionalProperties = new Dictionary<string, object>();

        #endregion

        #region Methods

        /// <summary>
        /// Method which do nothing
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            return null;
        }


        /// <summary>
        /// Method which do nothing
        /// </summary>
        /// <param name="id"></param>
        public override bool InitializePresenter(string id)
        {
            panelId = id;
            return true;
        }


        public override bool ReleasePresenter()
        {
            return true;
        }


        /// <summary>
        /// for temporatry use
        /// </summary>
        /// <param name="panelId"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        public override void SetPropertyValue(string panelId, string propertyName, object propertyValue)
        {
            // An unregister name removes the matching register entry and stores nothing. For
            // example, "UNREGISTER_CLIENT#abc" removes "REGISTER_CLIENT#abc". Replace rewrites
            // every occurrence of the substring, not only the first.
            if (propertyName.Contains("UNREGISTER_CLIENT#"))
            {
                string key = propertyName.Replace("UNREGISTER_CLIENT", "REGISTER_CLIENT");
                if (functionalProperties.ContainsKey(key))
                    functionalProperties.Remove(key);            
            }
            else if(!functionalProperties.ContainsKey(propertyName))
            {
                functionalProperties.Add(propertyName, propertyValue);
            }
            else
            {
                // Overwrites an existing key, so a name never appears twice.
                functionalProperties[propertyName] = propertyValue;
            }
                

            #region build the UiEventMessage

            // The event is raised in every branch, including unregister, and carries the original
            // property name and value.
            HMIEventMessage hmiMessage = new HMIEventMessage(panelId, propertyName,
                                                             propertyValue);

            UiEventMessage[] eventList = { hmiMessage };

            #endregion

            NotifyHMIEventOccured(eventList, false);
        }

        public override Dictionary<string, object> GetFunctionnalProperties()
        {
            // Returns the live dictionary, so callers' changes affect the presenter's stored
            // properties.
            return functionalProperties;
        }

        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            // The cast requires a string objectId; any other type throws InvalidCastException.
            // panelId is the value recorded by InitializePresenter.
            var hmiMessage = new NotificationLinkedPropertyChanged(panelId) { PropertyName = (String)objectId, PropertyValue = newValue };
            UiEventMessage[] eventList = { hmiMessage };
            NotifyHMIEventOccured(eventList);
        }
        #endregion
    }
}

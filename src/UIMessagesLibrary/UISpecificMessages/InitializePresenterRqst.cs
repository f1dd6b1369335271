/*
 * Serializable request that sends, for a panel, a list of property names. The panel id goes to the
 * UIDtmRequestMessage base, and the overrides store and restore the list under the key
 * listPSPropertiesAttribute.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;
using System.Collections.Generic;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Asks the GUI manager to initialize the business presenter of the panel, linking the PS properties listed
    /// </summary>
    [Serializable]
    public class InitializePresenterRqst : UIDtmRequestMessage
    {
        /// <summary>
        /// This public field stays null until it is set. A null list survives serialization as
        /// null, since the cast in the restore step accepts it.
        /// </summary>
        public List<string> listPSPropertiesAttribute;

        public InitializePresenterRqst(string panelId)
            : base(panelId)
        {
        }

        protected InitializePresenterRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("listPSPropertiesAttribute", listPSPropertiesAttribute);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            listPSPropertiesAttribute = (List<string>)info.GetValue("listPSPropertiesAttribute", typeof(List<string>));
        }

        #endregion
    }
}

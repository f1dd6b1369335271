/*
 * A request message carrying a property name and a value for the panel's business presenter,
 * serialized as two named values.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Sets a PS property of the panel on its business presenter
    /// </summary>
    [Serializable]
    public class SetPSPropertyRqst : UIDtmRequestMessage
    {
        public string PropertyName { get; set; }
        /// <summary>
        /// Typed as object so that any value can be sent. It is serialized with the message, so it
        /// must itself be serializable. GetValue returns it as object, leaving the receiver to cast
        /// it to the property's type.
        /// </summary>
        public object PropertyValue { get; set; }

        public SetPSPropertyRqst(string panelId)
            : base(panelId)
        {
        }

        protected SetPSPropertyRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("PropertyName", PropertyName);
            info.AddValue("PropertyValue", PropertyValue);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            PropertyName = info.GetString("PropertyName");
            PropertyValue = info.GetValue("PropertyValue", typeof(object));
        }

        #endregion
    }
}

/*
 * Serializable event message that carries, for a panel, a property name and its new value. The
 * panel id goes to the UIDtmEventMessage base, and the overrides store and restore both under
 * fixed keys.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Notifies the panel that a property linked to its business presenter changed
    /// </summary>
    [Serializable]
    public class NotificationLinkedPropertyChanged : UIDtmEventMessage
    {
        public string PropertyName { get; set; }
        /// <summary>
        /// Because this is typed as object, any value set here must be of a serializable type for
        /// the message to serialize.
        /// </summary>
        public object PropertyValue { get; set; }

        public NotificationLinkedPropertyChanged(string panelId)
            : base(panelId)
        {
        }

        protected NotificationLinkedPropertyChanged(SerializationInfo info, StreamingContext context)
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
            // Reading with typeof(object) gives back the stored value without conversion.
            PropertyValue = info.GetValue("PropertyValue", typeof(object));
        }

        #endregion
    }
}

/*
 * Serializable request that carries an event name and a service id for a panel. The panel id goes
 * to the UIDtmRequestMessage base, and the two overrides store and restore the two strings under
 * fixed keys.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Runs the synchronous service of a widget action
    /// </summary>
    [Serializable]
    public class ExecuteSyncActionRqst : UIDtmRequestMessage
    {
        public string EventName { get; set; }
        public string ServiceId { get; set; }

        public ExecuteSyncActionRqst(string panelId)
            : base(panelId)
        {
        }

        protected ExecuteSyncActionRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("EventName", EventName);
            info.AddValue("ServiceId", ServiceId);
        }

        /// <summary>
        /// These keys must match the ones added above, because GetString throws
        /// SerializationException when a key is missing from the stream.
        /// </summary>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            EventName = info.GetString("EventName");
            ServiceId = info.GetString("ServiceId");
        }

        #endregion
    }
}

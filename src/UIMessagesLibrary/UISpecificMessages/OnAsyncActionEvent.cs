/*
 * Carries the outcome of a widget action's asynchronous service: the trigger, the ids of the
 * asynchronous and synchronous services, and a result array for each service.
 * BuildSerializedSpecificData writes these five values by name, and UnbuildSerializedSpecificData
 * reads them back under the same names. The panel id goes through the base constructors.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Sent when the asynchronous service of a widget action is finished, with its results
    /// </summary>
    [Serializable]
    public class OnAsyncActionEvent : UIDtmEventMessage
    {
        public string EventTrigger { get; set; }
        public string AsynchronousServiceId { get; set; }
        public string SynchronousServiceId { get; set; }
        /// <summary>
        /// Every element of both result arrays is serialized with the message, so each element must
        /// itself be serializable. A null array is stored and read back as null.
        /// </summary>
        public object[] AsyncResult { get; set; }
        public object[] SyncResult { get; set; }

        public OnAsyncActionEvent(string panelId)
            : base(panelId)
        {
        }

        protected OnAsyncActionEvent(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("EventTrigger", EventTrigger);
            info.AddValue("AsynchronousServiceId", AsynchronousServiceId);
            info.AddValue("SynchronousServiceId", SynchronousServiceId);
            info.AddValue("AsyncResult", AsyncResult);
            info.AddValue("SyncResult", SyncResult);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            EventTrigger = info.GetString("EventTrigger");
            AsynchronousServiceId = info.GetString("AsynchronousServiceId");
            SynchronousServiceId = info.GetString("SynchronousServiceId");
            // GetValue returns object, so the cast restores the array type. A key missing from the
            // stream makes GetValue throw SerializationException.
            AsyncResult = (object[])info.GetValue("AsyncResult", typeof(object[]));
            SyncResult = (object[])info.GetValue("SyncResult", typeof(object[]));
        }

        #endregion
    }
}

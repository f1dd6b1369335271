/*
 * A request that names an event together with an asynchronous and a synchronous service id. All
 * three strings are written and read through the serialization hooks under keys equal to the
 * property names.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using System.Runtime.Serialization;


namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class OnExecuteAsyncActionRqst : UIDtmRequestMessage
    {
        public string EventName { get; set; }
        public string AsynchronousServiceId { get; set; }
        public string SynchronousServiceId { get; set; }

        public OnExecuteAsyncActionRqst(string panelId)
            : base(panelId)
        {
            // Empty strings rather than null, so a request sent without setting these still
            // serializes text.
            EventName = string.Empty;
            AsynchronousServiceId = string.Empty;
            SynchronousServiceId = string.Empty;
        }

        /// <summary>
        /// Unlike the public constructor, this leaves the properties null unless
        /// UnbuildSerializedSpecificData assigns them from the stored values.
        /// </summary>
        protected OnExecuteAsyncActionRqst(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("EventName", EventName);
            info.AddValue("AsynchronousServiceId", AsynchronousServiceId);
            info.AddValue("SynchronousServiceId", SynchronousServiceId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Lookups are by name, so the read order need not match the write order; a missing key
            // throws SerializationException.
            EventName = info.GetString("EventName");
            AsynchronousServiceId = info.GetString("AsynchronousServiceId");
            SynchronousServiceId = info.GetString("SynchronousServiceId");
        }

        #endregion
    }
}

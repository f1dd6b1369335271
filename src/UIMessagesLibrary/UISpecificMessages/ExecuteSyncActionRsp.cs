/*
 * Serializable response that returns, for a panel, a synchronous service id and an object array of
 * results. The panel id goes to the UIDtmResponseMessage base, and the overrides write and read
 * the two values under fixed keys.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Result of the synchronous service of a widget action
    /// </summary>
    [Serializable]
    public class ExecuteSyncActionRsp : UIDtmResponseMessage
    {
        public string SynchronousServiceId { get; set; }
        public object[] SyncResult { get; set; }

        public ExecuteSyncActionRsp(string panelId)
            : base(panelId)
        {
        }

        protected ExecuteSyncActionRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SynchronousServiceId", SynchronousServiceId);
            // Every element of SyncResult must itself be serializable, or serializing the message
            // fails. A null array is stored as null and the cast in the restore step gives null
            // back.
            info.AddValue("SyncResult", SyncResult);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            SynchronousServiceId = info.GetString("SynchronousServiceId");
            SyncResult = (object[])info.GetValue("SyncResult", typeof(object[]));
        }

        #endregion
    }
}

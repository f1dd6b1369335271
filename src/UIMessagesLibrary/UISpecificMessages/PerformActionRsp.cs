/*
 * A response message pairing an action id with whether that action succeeded. PerformActionRspExt
 * adds a result to it and reuses these two keys through its base calls.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the action ActionId succeeded
    /// </summary>
    [Serializable]
    public class PerformActionRsp : UIDtmResponseMessage
    {
        public string ActionId { get; set; }
        /// <summary>
        /// Stays false unless set, so an unset response reads as a failed action.
        /// </summary>
        public bool Success { get; set; }

        public PerformActionRsp(string panelId)
            : base(panelId)
        {
        }

        protected PerformActionRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ActionId", ActionId);
            info.AddValue("Success", Success);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            ActionId = info.GetString("ActionId");
            Success = info.GetBoolean("Success");
        }

        #endregion
    }
}

/*
 * A response message telling whether a widget action's asynchronous service was started. The
 * action id and the flag are written and read under their property names, beside the panel id held
 * by the base.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the asynchronous service of a widget action was started
    /// </summary>
    [Serializable]
    public class OnExecuteAsyncActionRsp : UIDtmResponseMessage
    {
        public string ActionId { get; set; }
        /// <summary>
        /// Stays false unless set, so a response sent without setting it reports that the service
        /// was not started.
        /// </summary>
        public bool Success { get; set; }

        public OnExecuteAsyncActionRsp(string panelId)
            : base(panelId)
        {
        }

        protected OnExecuteAsyncActionRsp(SerializationInfo info, StreamingContext context)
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

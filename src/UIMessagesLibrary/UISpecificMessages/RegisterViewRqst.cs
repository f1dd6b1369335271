using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Asks the GUI manager for the view of a panel (by panel id, or by function id when it is not -1)
    /// </summary>
    [Serializable]
    public class RegisterViewRqst : UIDtmRequestMessage
    {
        public int FunctionId { get; set; }

        public RegisterViewRqst(string panelId, int functionId)
            : base(panelId)
        {
            FunctionId = functionId;
        }

        protected RegisterViewRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FunctionId", FunctionId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            FunctionId = info.GetInt32("FunctionId");
        }

        #endregion
    }
}

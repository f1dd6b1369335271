/*
 * A response message telling whether a panel's view was released, with the outcome supplied at
 * construction.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the view of the panel was released
    /// </summary>
    [Serializable]
    public class UnRegisterViewRsp : UIDtmResponseMessage
    {
        public bool Success { get; set; }

        /// <summary>
        /// Unlike the other responses here, the outcome is a required argument. The protected
        /// constructor below sets nothing itself, so after deserializing, Success holds only what
        /// UnbuildSerializedSpecificData reads.
        /// </summary>
        public UnRegisterViewRsp(string panelId, bool success)
            : base(panelId)
        {
            Success = success;
        }

        protected UnRegisterViewRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Success", Success);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            Success = info.GetBoolean("Success");
        }

        #endregion
    }
}

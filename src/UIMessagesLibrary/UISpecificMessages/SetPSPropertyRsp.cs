/*
 * A response message with a single Success flag, written and read under the key "Success" beside
 * the base's panel id.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the PS property was set
    /// </summary>
    [Serializable]
    public class SetPSPropertyRsp : UIDtmResponseMessage
    {
        /// <summary>
        /// Stays false unless set, so a response sent without it reports that the property was not
        /// set.
        /// </summary>
        public bool Success { get; set; }

        public SetPSPropertyRsp(string panelId)
            : base(panelId)
        {
        }

        protected SetPSPropertyRsp(SerializationInfo info, StreamingContext context)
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

/*
 * A response message telling whether the panel's business presenter was released. It carries a
 * single flag beside the base's panel id.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the business presenter of the panel was released
    /// </summary>
    [Serializable]
    public class ReleasePresenterRsp : UIDtmResponseMessage
    {
        /// <summary>
        /// This is a public field rather than a property, stored under the lowercase key "success",
        /// which the reading side matches. It stays false unless set.
        /// </summary>
        public bool success;

        public ReleasePresenterRsp(string panelId)
            : base(panelId)
        {
        }

        protected ReleasePresenterRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("success", success);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            success = info.GetBoolean("success");
        }

        #endregion
    }
}

/*
 * Two error messages with fixed ids: an internal request and a public response. Each passes a
 * constant panel id to its base and adds no fields or serialization hooks of its own.
 */
using System;
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using System.Runtime.Serialization;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    internal class UIErrorsRequestMessages : UIDtmRequestMessage
    {
        /// <summary>
        /// Uses a hard-coded id, so every instance carries the same panel id.
        /// </summary>
        public UIErrorsRequestMessages()
            : base("errorRqst")
        {
        }

        protected UIErrorsRequestMessages(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class UIErrorsResponseMessages : UIDtmResponseMessage
    {
        /// <summary>
        /// Likewise fixed, so error responses cannot be told apart by panel id.
        /// </summary>
        public UIErrorsResponseMessages() : base("errorRsp")
        {
        }

        protected UIErrorsResponseMessages(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

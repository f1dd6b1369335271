using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Asks the GUI manager to release the business presenter of the panel
    /// </summary>
    [Serializable]
    public class ReleasePresenterRqst : UIDtmRequestMessage
    {
        public ReleasePresenterRqst(string panelId)
            : base(panelId)
        {
        }

        protected ReleasePresenterRqst(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

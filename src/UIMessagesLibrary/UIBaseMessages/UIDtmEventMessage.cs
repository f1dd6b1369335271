using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UIBaseMessages
{
    /// <summary>
    /// A base class for messages based on  Event Model
    /// </summary>
    public abstract class UIDtmEventMessage : UiEventMessage
    {
        #region Ctor
        protected UIDtmEventMessage(string panelId)
            : base(panelId)
        {
        }

        protected UIDtmEventMessage(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}

/*
 * Abstract base for response messages that adds no state or behavior of its own. Each of its three
 * protected constructors passes its arguments unchanged to UiResponseMessage.
 */
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UIBaseMessages
{
    /// <summary>
    /// A base class for messages based on Request/Response Model
    /// </summary>
    public abstract class UIDtmResponseMessage : UiResponseMessage
    {
        #region Ctor
        protected UIDtmResponseMessage(string panelId, bool isRequestForMonoProcPanel)
            : base(panelId, isRequestForMonoProcPanel)
        {
        }

        protected UIDtmResponseMessage(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Derived serializable responses chain their own deserialization constructor through this
        /// one.
        /// </summary>
        protected UIDtmResponseMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}

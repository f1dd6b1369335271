/*
 * Abstract base for request messages that adds no state or behavior of its own. Each of its three
 * protected constructors passes its arguments unchanged to UiRequestMessage.
 */
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UIBaseMessages
{
    /// <summary>
    /// A base class for messages based on Request/Response Model
    /// </summary>
    public abstract class UIDtmRequestMessage : UiRequestMessage
    {
        #region Ctor
        protected UIDtmRequestMessage(string panelId, bool isRequestForMonoProcPanel)
            : base(panelId, isRequestForMonoProcPanel)
        {
        }

        protected UIDtmRequestMessage(string panelId)
            : base(panelId)
        {
        }

        /// <summary>
        /// Derived serializable requests chain their own deserialization constructor through this
        /// one.
        /// </summary>
        protected UIDtmRequestMessage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}

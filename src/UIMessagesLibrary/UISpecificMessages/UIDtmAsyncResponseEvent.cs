/*
 * An event message that delivers an array of responses together with the id of the asynchronous
 * operation they answer. Both values go through the serialization hooks under the lowercase keys
 * "responses" and "asyncResponseId". The read hook fetches them in the opposite order, which is
 * harmless because SerializationInfo looks values up by name.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using System.Runtime.Serialization;


namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class UIDtmAsyncResponseEvent : UIDtmEventMessage
    {
        /// <summary>
        /// Every element must be serializable for the array to round-trip; a null array is stored
        /// and read back as null.
        /// </summary>
        public UiResponseMessage[] Responses { get; set; }

        public string AsyncResponseId { get; set; }
        #region Constructors

        protected UIDtmAsyncResponseEvent(SerializationInfo info, StreamingContext context):base(info,context)
        {

        }
        /// <summary>
        /// The array reference is stored as given, not copied, so later changes the caller makes to
        /// its elements show through this event.
        /// </summary>
        public UIDtmAsyncResponseEvent(string panelId, string asyncResponseId, UiResponseMessage[] responses) : base(panelId)
        {
            Responses = responses;
            AsyncResponseId = asyncResponseId;
        }

        #endregion

        #region ISerializable Membres

        protected override void  BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("responses", Responses);
            info.AddValue("asyncResponseId", AsyncResponseId);
        }

        protected override void  UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            AsyncResponseId = info.GetString("asyncResponseId");
            // A missing "responses" key throws SerializationException; a stored null comes back as
            // null through the cast.
            Responses = (UiResponseMessage[])info.GetValue("responses", typeof(UiResponseMessage[]));
        }

        #endregion
    }
}

/*
 * An event message carrying the responses to an asynchronous in-process request, together with the
 * id that matches them to it; it writes and reads both through the serialization overrides of its
 * base class.
 */
using System;
using System.Runtime.Serialization;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Event carrying the responses of an asynchronous in-process request
    /// </summary>
    [Serializable]
    public class UIDtmNoCOMAsyncResponseEvent : UiEventMessage
    {
        public UiResponseMessage[] Responses { get; set; }

        public string AsyncResponseId { get; set; }

        public UIDtmNoCOMAsyncResponseEvent(string panelId, string asyncResponseId, UiResponseMessage[] responses)
            : base(panelId)
        {
            Responses = responses;
            AsyncResponseId = asyncResponseId;
        }

        /// <summary>
        /// Adds no work of its own; Responses and AsyncResponseId are read back only in
        /// UnbuildSerializedSpecificData.
        /// </summary>
        protected UIDtmNoCOMAsyncResponseEvent(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The keys "responses" and "asyncResponseId" must match the ones read in
            // UnbuildSerializedSpecificData; renaming one side breaks the round trip.
            info.AddValue("responses", Responses);
            info.AddValue("asyncResponseId", AsyncResponseId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            AsyncResponseId = info.GetString("asyncResponseId");
            // GetValue returns object, so the cast restores the array type.
            Responses = (UiResponseMessage[])info.GetValue("responses", typeof(UiResponseMessage[]));
        }
    }
}

/*
 * Requests node representation availabilities for a root configuration name and a client owner,
 * and returns the result as one untyped object. The request's two strings and the response payload
 * go through the serialization hooks under keys equal to the field names. The payload is declared
 * as object, so its concrete type is whatever gets assigned, and it must be serializable to
 * survive the round trip.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetNodesRepresentationAvailabilitiesRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Both strings start uninitialized; null values are written and read back as null.
        /// </summary>
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetNodesRepresentationAvailabilitiesRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetNodesRepresentationAvailabilitiesRequest(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RootConfigName", this.RootConfigName);
            info.AddValue("ClientOwnerId", this.ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.RootConfigName = info.GetString("RootConfigName");
            this.ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }

    // -------------------------------------------------------------------------

    [Serializable]
    public class GetNodesRepresentationAvailabilitiesResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// A placeholder so a new response does not carry null before the real data is assigned.
        /// </summary>
        public object NodesRepresentationAvailabilities = new object();

        protected GetNodesRepresentationAvailabilitiesResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetNodesRepresentationAvailabilitiesResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Passing typeof(object) as the declared type lets any serializable value be stored
            // here.
            info.AddValue("NodesRepresentationAvailabilities", this.NodesRepresentationAvailabilities, typeof (object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Returns the stored value with its concrete type; callers cast it.
            this.NodesRepresentationAvailabilities = info.GetValue("NodesRepresentationAvailabilities", typeof (object));
        }
    }
}

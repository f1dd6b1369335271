/*
 * Requests the sub-groups of one group for a client owner and returns them as an untyped object.
 * The request's two strings and the response payload travel under keys equal to their field names.
 * Write and read hooks must use matching keys, or GetString or GetValue throws
 * SerializationException for the missing name.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetSubGroupsRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Neither id is initialized or checked; a null value is written and read back as null.
        /// </summary>
        public string GroupId;
        public string ClientOwnerId;

        protected GetSubGroupsRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetSubGroupsRequest(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("GroupId", this.GroupId);
            info.AddValue("ClientOwnerId", this.ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.GroupId = info.GetString("GroupId");
            this.ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }

    // -------------------------------------------------------------------------

    [Serializable]
    public class GetSubGroupsResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Has no placeholder, so it is null until assigned, and a null payload round-trips as
        /// null.
        /// </summary>
        public object SubGroups;

        protected GetSubGroupsResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetSubGroupsResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The declared type is object, so the concrete value assigned must be serializable or
            // writing fails.
            info.AddValue("SubGroups", this.SubGroups, typeof(object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.SubGroups = info.GetValue("SubGroups", typeof(object));
        }
    }
}

/*
 * Requests the tree view nodes of one group for a client owner and returns them as an untyped
 * object. The request's two strings and the response payload go through the serialization hooks
 * under keys equal to their field names, and each pair of write and read hooks must keep those
 * keys identical.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetTreeViewNodesRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Neither id is initialized or checked; nulls are written and read back as null.
        /// </summary>
        public string GroupId;
        public string ClientOwnerId;

        protected GetTreeViewNodesRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetTreeViewNodesRequest(string panelId) : base(panelId)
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
    public class GetTreeViewNodesResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Has no placeholder, so it is null until assigned, and a null payload round-trips as
        /// null.
        /// </summary>
        public object TreeNodes;

        protected GetTreeViewNodesResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetTreeViewNodesResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Declared as object, so the concrete node data assigned must be serializable or
            // writing fails.
            info.AddValue("TreeNodes", TreeNodes, typeof(object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Returns the stored value with its concrete type; callers cast it to the node
            // structure they expect.
            this.TreeNodes = info.GetValue("TreeNodes", typeof(object));
        }
    }
}

/*
 * Requests the tab links of a tree view structure for a root configuration name and a client
 * owner, and returns them as one untyped object. Each class moves its fields through the
 * serialization hooks under keys equal to the field names. The response payload is declared as
 * object, so whatever is assigned must be serializable for the round trip to work.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetTreeViewStructureTabLinksRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Both strings are uninitialized; null values are written and read back as null.
        /// </summary>
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetTreeViewStructureTabLinksRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetTreeViewStructureTabLinksRequest(string panelId) : base(panelId)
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
    public class GetTreeViewStructureTabLinksResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// A placeholder so a new response does not carry null before the tab links are assigned.
        /// </summary>
        public object TreeViewStructureTabLinks = new object();

        protected GetTreeViewStructureTabLinksResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetTreeViewStructureTabLinksResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Passing typeof(object) lets any serializable value be stored under this key.
            info.AddValue("TreeViewStructureTabLinks", this.TreeViewStructureTabLinks, typeof (object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The key must match the write hook exactly, or GetValue throws
            // SerializationException; the result keeps its runtime type and must be cast by
            // callers.
            this.TreeViewStructureTabLinks = info.GetValue("TreeViewStructureTabLinks", typeof (object));
        }
    }
}

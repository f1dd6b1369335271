using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    // Messages based on UIDtmRequestMessage and UIDtmResponseMessage have 
    // to be declared serializable and to respect some calling conventions.

    [Serializable]
    public class InitializeTreeNodeStructureRequest : UIDtmRequestMessage
    {
        public string GroupId;
        public string ClientOwnerId;

        protected InitializeTreeNodeStructureRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// For the parameters, please refenrece to the UIDtmRequestMessage class.
        /// </summary>
        public InitializeTreeNodeStructureRequest(string panelId) : base(panelId)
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

    // Messages based on UIDtmRequestMessage and UIDtmResponseMessage have 
    // to be declared serializable and to respect some calling conventions.

    [Serializable]
    public class InitializeTreeNodeStructureResponse : UIDtmResponseMessage
    {
        public object TreeNodeStructure;

        protected InitializeTreeNodeStructureResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// For the parameters, please reference to the UIDtmResponseMessage class.
        /// </summary>
        public InitializeTreeNodeStructureResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("TreeNodeStructure", TreeNodeStructure, typeof (object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.TreeNodeStructure = info.GetValue("TreeNodeStructure", typeof (object));
        }
    }
}

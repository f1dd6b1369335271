/*
 * Carries a request that describes two nodes to link for visibility settings, and a response that
 * reports whether this succeeded. The first node is given by a group, a data source and a client
 * owner, the second by a linker id. All four strings are written and read under keys matching
 * their names. The response stores its flag under "Status" rather than its field name, so anything
 * reading the serialized data must use that key.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    #region Link Node Visibility Settings Request msg.

    [Serializable]
    public class LinkNodeVisibilitySettingsRequest : UIDtmRequestMessage
    {
        // node 1
        public string GroupId;
        /// <summary>
        /// None of the four ids is initialized or checked; null values are written and read back as
        /// null.
        /// </summary>
        public string DataSourceId;
        public string ClientOwnerId;

        // node 2
        public string LinkerId;

        protected LinkNodeVisibilitySettingsRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public LinkNodeVisibilitySettingsRequest(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("GroupId", this.GroupId);
            info.AddValue("DataSourceId", this.DataSourceId);
            info.AddValue("ClientOwnerId", this.ClientOwnerId);
            info.AddValue("LinkerId", this.LinkerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.GroupId = info.GetString("GroupId");
            this.DataSourceId = info.GetString("DataSourceId");
            this.ClientOwnerId = info.GetString("ClientOwnerId");
            this.LinkerId = info.GetString("LinkerId");
        }
    }

    #endregion

    #region Link Node Visibility Settings Response msg.

    [Serializable]
    public class LinkNodeVisibilitySettingsResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Defaults to false, so a response sent without setting it reports failure.
        /// </summary>
        public bool IsSuccessful;

        protected LinkNodeVisibilitySettingsResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public LinkNodeVisibilitySettingsResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The key is "Status" here and in the read hook; renaming one without the other makes
            // GetBoolean throw SerializationException.
            info.AddValue("Status", IsSuccessful);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.IsSuccessful = info.GetBoolean("Status");
        }
    }

    #endregion
}

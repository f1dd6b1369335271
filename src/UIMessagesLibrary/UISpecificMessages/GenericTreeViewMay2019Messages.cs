/*
 * Pairs of serializable request and response messages for fetching tree view panel,
 * representation, tab, link and filter settings. Each request carries string identifiers: a client
 * owner id and, except for the tree view request, a root config name. Each response carries one or
 * two untyped object fields. Every class writes its own fields in BuildSerializedSpecificData and
 * reads them back under the same keys in UnbuildSerializedSpecificData, and the constructors only
 * forward to the UIDtm base classes. Keys must stay identical on both sides, because
 * SerializationInfo throws when a requested name is absent.
 */
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    #region GetTreeViewScreenPanelSettingsRequest
    /// <summary>
    /// Tree view panel settings request, and the only request here without a RootConfigName.
    /// </summary>
    [System.Serializable()]
    public class GetTreeViewScreenPanelSettingsRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Public field. A null value is written as null, and GetString returns null for it on
        /// reading.
        /// </summary>
        public string ClientOwnerId;

        /// <summary>
        /// The body reads nothing; ClientOwnerId is restored only in UnbuildSerializedSpecificData.
        /// </summary>
        protected GetTreeViewScreenPanelSettingsRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetTreeViewScreenPanelSettingsRequest(string panelId)
            : base(panelId)
        {
        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The key string must equal the one read below, since SerializationInfo matches values
            // by name, not by position.
            info.AddValue("ClientOwnerId", ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // GetString throws SerializationException when the key is missing, for example if the
            // writer used a different name.
            ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }
    #endregion

    #region GetTreeViewScreenPanelSettingsResponse
    /// <summary>
    /// Response paired with the tree view request; its only payload is an untyped settings object.
    /// </summary>
    [System.Serializable()]
    public class GetTreeViewScreenPanelSettingsResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Starts as a new object rather than null, so a response sent before settings are assigned
        /// still carries a non-null placeholder.
        /// </summary>
        public object TreeViewScreenPanelSettings = new object();

        protected GetTreeViewScreenPanelSettingsResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetTreeViewScreenPanelSettingsResponse(string panelId)
            : base(panelId)
        {
        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The explicit typeof(object) records the declared type as object, regardless of the
            // runtime type of the settings.
            info.AddValue("TreeViewScreenPanelSettings", TreeViewScreenPanelSettings, typeof(object));
        }
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Reading as object returns whatever was stored. Callers cast to the concrete settings
            // type themselves, so a wrong cast fails there and not here.
            TreeViewScreenPanelSettings = info.GetValue("TreeViewScreenPanelSettings", typeof(object));
        }
    }
    #endregion

    #region GetRepresentationSettingsRequest
    /// <summary>
    /// Representation settings request; the tab, link and filter requests below carry the same two
    /// strings under the same keys.
    /// </summary>
    [System.Serializable()]
    public class GetRepresentationSettingsRequest : UIDtmRequestMessage
    {
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetRepresentationSettingsRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetRepresentationSettingsRequest(string panelId)
            : base(panelId)
        {
        }
        /// <summary>
        /// Writes both strings. A null in either is allowed and comes back as null.
        /// </summary>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RootConfigName", RootConfigName);
            info.AddValue("ClientOwnerId", ClientOwnerId);
        }

        /// <summary>
        /// Values are read by name, so the order of these two calls need not mirror the writes.
        /// </summary>
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            RootConfigName = info.GetString("RootConfigName");
            ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }
    #endregion

    #region GetRepresentationSettingsResponse
    [System.Serializable()]
    public class GetRepresentationSettingsResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Initialised to a placeholder object, like the other settings responses.
        /// </summary>
        public object RepresentationSettings = new object();

        protected GetRepresentationSettingsResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetRepresentationSettingsResponse(string panelId)
            : base(panelId)
        {
        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RepresentationSettings", RepresentationSettings, typeof(object));
        }
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Any serialized object type is accepted here because object is requested.
            RepresentationSettings = info.GetValue("RepresentationSettings", typeof(object));
        }
    }
    #endregion

    #region GetTabSettingsRequest
    /// <summary>
    /// Tab settings request, identical in fields and keys to the representation request.
    /// </summary>
    [System.Serializable()]
    public class GetTabSettingsRequest : UIDtmRequestMessage
    {
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetTabSettingsRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetTabSettingsRequest(string panelId)
            : base(panelId)
        {

        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RootConfigName", RootConfigName);
            info.AddValue("ClientOwnerId", ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            RootConfigName = info.GetString("RootConfigName");
            ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }
    #endregion

    #region GetTabSettingsResponse
    [System.Serializable()]
    public class GetTabSettingsResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Non-null placeholder until assigned.
        /// </summary>
        public object TabSettings = new object();

        protected GetTabSettingsResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetTabSettingsResponse(string panelId)
            : base(panelId)
        {

        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("TabSettings", TabSettings, typeof(object));
        }
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            TabSettings = info.GetValue("TabSettings", typeof(object));
        }
    }
    #endregion

    #region GetLinkSettingsRequest
    [System.Serializable()]
    public class GetLinkSettingsRequest : UIDtmRequestMessage
    {
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetLinkSettingsRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetLinkSettingsRequest(string panelId)
            : base(panelId)
        {

        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RootConfigName", RootConfigName);
            info.AddValue("ClientOwnerId", ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            RootConfigName = info.GetString("RootConfigName");
            ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }
    #endregion

    #region GetLinkSettingsResponse
    /// <summary>
    /// The only response in this set with two payloads. A new field needs an AddValue here and a
    /// matching GetValue in UnbuildSerializedSpecificData.
    /// </summary>
    [System.Serializable()]
    public class GetLinkSettingsResponse : UIDtmResponseMessage
    {
        public object LinkSettings = new object();
        /// <summary>
        /// Placeholder object like LinkSettings; both are written and read with typeof(object).
        /// </summary>
        public object NodesRepresentationAvailabilities = new object();

        protected GetLinkSettingsResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetLinkSettingsResponse(string panelId)
            : base(panelId)
        {
        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("LinkSettings", LinkSettings, typeof(object));
            info.AddValue("NodesRepresentationAvailabilities", NodesRepresentationAvailabilities, typeof(object));
        }
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Each value is fetched by its own key, so one missing key throws even if the other is
            // present.
            LinkSettings = info.GetValue("LinkSettings", typeof(object));
            NodesRepresentationAvailabilities = info.GetValue("NodesRepresentationAvailabilities", typeof(object));
        }
    }
    #endregion

    #region GetFilterSettingsRequest
    /// <summary>
    /// Filter settings request with the same RootConfigName and ClientOwnerId keys as the other
    /// settings requests.
    /// </summary>
    [System.Serializable()]
    public class GetFilterSettingsRequest : UIDtmRequestMessage
    {
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetFilterSettingsRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetFilterSettingsRequest(string panelId)
            : base(panelId)
        {

        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RootConfigName", RootConfigName);
            info.AddValue("ClientOwnerId", ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            RootConfigName = info.GetString("RootConfigName");
            ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }
    #endregion

    #region GetFilterSettingsResponse
    /// <summary>
    /// Response for filter settings, following the single-payload pattern of the tab and
    /// representation responses.
    /// </summary>
    [System.Serializable()]
    public class GetFilterSettingsResponse : UIDtmResponseMessage
    {
        public object FilterSettings = new object();

        protected GetFilterSettingsResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GetFilterSettingsResponse(string panelId)
            : base(panelId)
        {

        }
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FilterSettings", FilterSettings, typeof(object));
        }
        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // As in the other responses, the value comes back typed only as object.
            FilterSettings = info.GetValue("FilterSettings", typeof(object));
        }
    }
    #endregion
}

/*
 * Keeps per-client avatar list panel data and turns changes in parameter-manager attributes into
 * HMI events. Clients join and leave through REGISTER_CLIENT#/UNREGISTER_CLIENT# property writes
 * in SetPropertyValue, which fill supportedDevicesAndModules and AvatarListViewPanelConfigurations
 * with each client's configuration and data source ports. GetLinkSettings, which derived classes
 * can call, reads link parameters from the configuration port and builds AvatarNode objects in
 * GetAvatarNode. That method subscribes to attribute changes and records each attribute in
 * dictionaries so the change handlers can map it back to its owner and push UPDATE_* or
 * AVATAR_POSITION_CHANGED events. The ActiveNode and ActiveTab system attributes are shared with
 * the player. InitializePresenter must succeed before a registration loads its panel at once;
 * ReleasePresenter detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DtmCommonShared;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Common;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using System.Linq;

namespace DtmCommonPresenter
{
    /// <summary>
    /// Derived classes supply the panel configuration loading and unloading, both for the whole
    /// panel and per client owner id.
    /// </summary>
    public abstract class AvatarListViewPresenter : DtmCommonBusinessPresenter
    {
        #region CONSTS
        protected const string _CONFIG_LINKS = "Links";

        /// <summary>
        /// Name of the model fetched from a client's configuration port in GetLinkSettings.
        /// </summary>
        private const string _EXTRA_DATA_PM = "ExtraDataPM";

        /// <summary>
        /// Attribute names read from each link parameter in GetLinkSettings; the data source, panel
        /// and node values are cast to StringAttribute, while the label is read with AsString.
        /// </summary>
        private const string _ATTRIB_DATASOURCEID = "dataSourceId";

        private const string _ATTRIB_DATASOURCELABEL = "dataSourceLabel";

        private const string _ATTRIB_PANELID = "panelId";

        private const string _ATTRIB_AVATARNODEID = "avatarNodeId";

        //variable that contains the attribute imposed by the HMI player with which the application state is shared
        private const string ActiveNodeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveNode";
     
        //Attribut Sysetm PM contenant l'onglet en cour d'utilisation. Cette attribut est partagé avec le player.
        private const string AVATAR_ACTIVE_TAB_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";
        #endregion

        /// <summary>
        /// Registered client owner ids in registration order; registration skips ids already
        /// present and unregistration removes them.
        /// </summary>
        protected IList<string> supportedDevicesAndModules = new List<string>();

        /// <summary>
        /// Keyed by client owner id; registering the same id again replaces the entry and drops its
        /// earlier panel settings.
        /// </summary>
        protected IDictionary<string, AvatarListViewPropertyData> AvatarListViewPanelConfigurations = new Dictionary<string, AvatarListViewPropertyData>();

        // to allow modification
        private Dictionary<string, NodeElements> ownerToNodeLink = new Dictionary<string, NodeElements>();

        // to avoid exception in referencing
        private Dictionary<IAttribute, NodeElements> attributeToNodeLink = new Dictionary<IAttribute, NodeElements>();

        // to avoid exception in referencing
        private Dictionary<IAttribute, IAttribute> attributeToAttribute = new Dictionary<IAttribute, IAttribute>();

        /// <summary>
        /// Slot id to its AvatarPosition attribute. A key here means OnAvatarPositionChanged is
        /// subscribed on that attribute, and GetPositionFromModel adds a slot only once.
        /// </summary>
        private Dictionary<string, IAttribute> avatarPositionList = new Dictionary<string, IAttribute>();

        /// <summary>
        /// Decides whether a registration or unregistration also loads or unloads the panel and
        /// notifies the HMI right away.
        /// </summary>
        private bool isPresenterInitialized;
        /// <summary>
        /// Shared active-node attribute; it stays null when the system device or its
        /// ExtraDataParametersManager is missing, which turns off all ActiveAvatarNode handling.
        /// </summary>
        private IAttribute activeNodeAttr;
        private IAttribute activeTabAttr;

        protected abstract void LoadPanelConfigurations();

        protected abstract void LoadPanelConfigurations(string supportedDevicesAndModule);

        protected abstract void UnloadPanelConfigurations(string supportedDevicesAndModule);

        /// <summary>
        /// Its value, with the dots removed, is searched for inside the active tab value; it must
        /// be set before either active attribute changes.
        /// </summary>
        public string RootConfigName { get; set; }

        /// <summary>
        /// With a null or empty id this returns false at once: no base initialization, no
        /// configuration loading and no subscriptions. panelId is still assigned.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            this.panelId = id;
            bool ret = false;

            if (!string.IsNullOrEmpty(this.panelId))
            {
                ret = base.InitializePresenter(id);
                // Runs before the settings are collected so the initial event carries what the
                // derived class loaded.
                LoadPanelConfigurations();

                // Prepare panel init data to HMI view
                var panelSetting = PrepareAvatarListViewPanelSettinsCollection();
                // The client list is sent as a copy, so owners registered later do not change this
                // payload.
                NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "SUPPORTED_DEVICES_AND_MODULES",
                    new object[] { new List<string>(this.supportedDevicesAndModules), panelSetting }) }, false);

                // Mark that presenter is now in initialized state
                this.isPresenterInitialized = ret;

                //get current app states
                this.activeNodeAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveNodeAttrPath);
                if(this.activeNodeAttr != null)
                {
                    this.activeNodeAttr.ValueChanged += ActiveNodeAttr_ValueChanged;
                }

                // Register the attribute of Active Tab
                this.activeTabAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(AVATAR_ACTIVE_TAB_PATH);
                if (this.activeTabAttr != null)
                {
                    this.activeTabAttr.ValueChanged += ActiveTabAttr_ValueChanged;
                }
            }

            return ret;
        }

        /// <summary>
        /// Resends the active node only when this view's tab is active. Example: RootConfigName
        /// "Avatar.List" becomes "AvatarList", and a tab value "TabAvatarList" matches.
        /// </summary>
        private void ActiveNodeAttr_ValueChanged(object sender, IAttribute attribute)
        {
            var activeTab = this.activeTabAttr?.AsString();
            if (!string.IsNullOrEmpty(activeTab) && this.activeNodeAttr != null && activeTab.Contains(this.RootConfigName.Replace(".", string.Empty)))
            {
                //send to HMI..
                this.SendInfoToHmi("ActiveAvatarNode", this.activeNodeAttr.AsString());
            }
        }

        /// <summary>
        /// Same test as the node handler, but the tab value comes from the changed attribute.
        /// Switching to this view's tab therefore resends the current active node.
        /// </summary>
        private void ActiveTabAttr_ValueChanged(object sender, IAttribute attribute)
        {
            var activeTab = attribute.AsString();
            if (!string.IsNullOrEmpty(activeTab) && this.activeNodeAttr != null && activeTab.Contains(this.RootConfigName.Replace(".", string.Empty)))
            {
                //send to HMI..
                this.SendInfoToHmi("ActiveAvatarNode", this.activeNodeAttr.AsString());
            }
        }

        /// <summary>
        /// Detaches every handler attached in InitializePresenter, GetAvatarNode and
        /// GetPositionFromModel, then empties the owner and position maps before the base release.
        /// </summary>
        public override bool ReleasePresenter()
        {
            #region Deregister Events

            if (this.ownerToNodeLink != null)
            {
                foreach (var item in this.ownerToNodeLink)
                {
                    var nodeElements = item.Value;
                    if (nodeElements != null)
                    {
                        // The type test also skips null attributes.
                        if (nodeElements.AvatarNameAttribute is IAttribute)
                        {
                            var aIAttribute = nodeElements.AvatarNameAttribute as IAttribute;
                            {
                                // avatarName
                                aIAttribute.ValueChanged -= OnAvatarNameChanged;
                                // Drops the device-attribute-to-description mapping so a late
                                // change cannot copy into a released description.
                                this.attributeToAttribute.Remove(aIAttribute);
                            }
                        }

                        if (nodeElements.DescriptionAttribute is IAttribute)
                        {
                            var aIAttribute = nodeElements.DescriptionAttribute as IAttribute;
                            {
                                // description
                                aIAttribute.ValueChanged -= OnDescriptionChanged;
                                // Description entries leave attributeToNodeLink here; Selectable
                                // and Status entries stay and are detached below by their Element
                                // tag.
                                this.attributeToNodeLink.Remove(aIAttribute);
                            }
                        }
                    }
                }
                this.ownerToNodeLink.Clear();
            }

            if (this.avatarPositionList != null)
            {
                foreach (var avpos in this.avatarPositionList)
                {
                    // Each stored position attribute is detached before the map is cleared.
                    avpos.Value.ValueChanged -= OnAvatarPositionChanged;
                }
                this.avatarPositionList.Clear();
            }

            //deregister
            if (this.activeNodeAttr != null)
            {
                this.activeNodeAttr.ValueChanged -= ActiveNodeAttr_ValueChanged;
            }
            if (this.activeTabAttr != null)
            {
                this.activeTabAttr.ValueChanged -= ActiveTabAttr_ValueChanged;
            }

            // Selects by the Element tag set in GetAvatarNode; ToList takes a snapshot before the
            // ForEach detaches handlers.
            this.attributeToNodeLink?.Where(x => x.Value.Element.Equals("Selectable"))?.ToList()?.ForEach(j => j.Key.ValueChanged -= OnSelectableChanged);
            this.attributeToNodeLink?.Where(x => x.Value.Element.Equals("Status"))?.ToList()?.ForEach(j => j.Key.ValueChanged -= OnStatusChanged);
            #endregion
            return base.ReleasePresenter();
        }

        /// <summary>
        /// INIT_DATA is answered with a two-element array: the live client list and a freshly built
        /// settings collection. Every other request goes to the base.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response;
            GetInfoRqst rqst;

            if ((rqst = request as GetInfoRqst) != null)
            {
                string strInfoId = rqst.InfoId;
                if (strInfoId == "INIT_DATA")
                {
                    var returnValue = new object[2];
                    returnValue[0] = this.supportedDevicesAndModules;
                    returnValue[1] = this.PrepareAvatarListViewPanelSettinsCollection();
                    response = new GetInfoRsp(this.panelId) { Value = returnValue };
                }
                else
                {
                    response = base.TreatCurrentRequest(request);
                }
            }
            else
            {
                response = base.TreatCurrentRequest(request);
            }

            return response;
        }

        /// <summary>
        /// Base handling runs first. IndexOf == 0 is a prefix test, so "UNREGISTER_CLIENT#..." does
        /// not match the register branch.
        /// </summary>
        public override void SetPropertyValue(string id, string propertyName, object propertyValue)
        {
            base.SetPropertyValue(id, propertyName, propertyValue);

            string strClientOwnerId = string.Empty;

            if (propertyName.IndexOf("REGISTER_CLIENT#") == 0)
            {
                if (propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
                {
                    // The payload is read as owner id, configuration port and data source port at
                    // indices 0, 1 and 2. The "as" casts leave a port null when its element has
                    // another type.
                    strClientOwnerId = ((object[])propertyValue)[0].ToString();
                    // Check origiwner id not empty and not already exists
                    if (!string.IsNullOrEmpty(strClientOwnerId))
                    {
                        if (!this.supportedDevicesAndModules.Contains(strClientOwnerId))
                        {
                            this.supportedDevicesAndModules.Add(strClientOwnerId);
                        }

                        this.AvatarListViewPanelConfigurations[strClientOwnerId] = new AvatarListViewPropertyData()
                        {
                            ConfigurationPMPort = ((object[])propertyValue)[1] as IParametersManagerPort,
                            DataSourcePMPort = ((object[])propertyValue)[2] as IParametersManagerPort,
                            AvatarListViewScreenPanelConfiguration = new AvatarListViewPanelSetting(strClientOwnerId)
                        };

                        // Before initialization the owner is only recorded; InitializePresenter
                        // later reports it in SUPPORTED_DEVICES_AND_MODULES.
                        if (this.isPresenterInitialized)
                        {
                            // send event to HMI by loading dynamic panel
                            this.LoadPanelConfigurations(strClientOwnerId);
                            // Event to HMI;
                            NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(id, "REGISTER_CLIENT", new object[] { strClientOwnerId , this.AvatarListViewPanelConfigurations[strClientOwnerId].AvatarListViewScreenPanelConfiguration }) }, false);
                        }
                    }
                }
            }
            else if (propertyName.IndexOf("UNREGISTER_CLIENT#") == 0)
            {
                if (propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
                {
                    strClientOwnerId = ((object[])propertyValue)[0].ToString();
                    // Check origiwner id not empty and not already exists
                    if (!string.IsNullOrEmpty(strClientOwnerId))
                    {
                        // Only known owners are unregistered. The HMI is told before the position
                        // link and panel configuration are removed.
                        if (this.supportedDevicesAndModules.Contains(strClientOwnerId))
                        {
                            if (this.isPresenterInitialized)
                            {
                                // ask  HMI to remove element
                                NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(id, "UNREGISTER_CLIENT", new object[] { strClientOwnerId }) }, false);
                                // Runs before UnloadPanelConfigurations so the position handler is
                                // detached while the owner's configuration still exists.
                                this.UnLinkSettings(strClientOwnerId);
                                this.UnloadPanelConfigurations(strClientOwnerId);
                            }
                            this.supportedDevicesAndModules.Remove(strClientOwnerId);
                        }
                    }
                }
                // remove link
                if (this.ownerToNodeLink.ContainsKey(strClientOwnerId))
                {
                    // Only the first NodeElements recorded for this owner is detached here.
                    var nodeElements = this.ownerToNodeLink[strClientOwnerId];

                    //unregister
                    if(nodeElements.AvatarNameAttribute is IAttribute)
                    {
                        var aIAttribute = nodeElements.AvatarNameAttribute as IAttribute;
                        {
                            // avatarName
                            aIAttribute.ValueChanged -= this.OnAvatarNameChanged;
                            this.attributeToAttribute.Remove(aIAttribute);
                        }
                    }

                    if (nodeElements.DescriptionAttribute is IAttribute)
                    {
                        var aIAttribute = nodeElements.DescriptionAttribute as IAttribute;
                        {
                            // description
                            aIAttribute.ValueChanged -= this.OnDescriptionChanged;
                            this.attributeToNodeLink.Remove(aIAttribute);
                        }
                    }

                    this.ownerToNodeLink.Remove(strClientOwnerId);
                }
            }
        }

        /// <summary>
        /// An ActiveAvatarNode write goes to the shared attribute with this presenter as the source
        /// and returns a null response. Other ids go to the base.
        /// </summary>
        protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            UiResponseMessage ret = null;

            if("ActiveAvatarNode".Equals(infoId) && this.activeNodeAttr != null)
            {
                this.activeNodeAttr.ChangeFrom(this, newValue, true);
            }
            else
            {
                ret = base.SetInfoIdValue(infoId, newValue);
            }

            return ret;
        }

        /// <summary>
        /// Only ActiveAvatarNode is answered; any other id, or a missing attribute, returns null
        /// without asking the base.
        /// </summary>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage ret = null;

            if ("ActiveAvatarNode".Equals(infoId) && this.activeNodeAttr != null)
            {
                ret = new GetInfoRsp(this.panelId) { Value = this.activeNodeAttr.AsString() };
            }

            return ret;
        }

        /// <summary>
        /// Builds link settings for one client from its configuration and data source ports. Every
        /// link uses the owner id as key, so the result holds at most one entry: the first link
        /// that yields a node. Later links still run GetAvatarNode and its subscriptions.
        /// </summary>
        protected Dictionary<string, AvatarListViewLinkSetting> GetLinkSettings(string configName, string clientOwnerId)
        {
            // Declared outside the loop, so a link missing one of these attributes keeps the
            // previous link's value.
            string dataSourceId = string.Empty;
            string dataSourceLabelAttribute = string.Empty;
            string panelId = string.Empty;
            string nodeId = string.Empty;

            var ret = new Dictionary<string, AvatarListViewLinkSetting>();

            IParametersManagerPort configParamManPort = null;
            IParametersManagerPort slavePmPort = null;

            if (this.AvatarListViewPanelConfigurations != null && this.AvatarListViewPanelConfigurations.ContainsKey(clientOwnerId) && this.AvatarListViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
            {
                configParamManPort = this.AvatarListViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
                slavePmPort = this.AvatarListViewPanelConfigurations[clientOwnerId].DataSourcePMPort as IParametersManagerPort;
            }

            // Both ports are required; otherwise an empty dictionary is returned.
            if (configParamManPort != null && slavePmPort != null)
            {
                IModel configModel = configParamManPort.GetModel(_EXTRA_DATA_PM);
                if (configModel != null)
                {
                    IConfiguration localConfig = configModel.GetConfiguration(configName);
                    if (localConfig != null)
                    {
                        IList<IParameter> links = localConfig.GetParameters();
                        if (links != null)
                        {
                            foreach (var link in links)
                            {
                                // A direct cast, so an attribute of another type throws
                                // InvalidCastException instead of being skipped.
                                var attr = (StringAttribute)link.GetAttribute(_ATTRIB_DATASOURCEID);
                                if (attr != null)
                                {
                                    dataSourceId = attr.Value;
                                }

                                var dataSourceLabel = link.GetAttribute(_ATTRIB_DATASOURCELABEL);
                                if (dataSourceLabel != null)
                                {
                                    dataSourceLabelAttribute = dataSourceLabel.AsString();
                                }

                                var attr2 = (StringAttribute)link.GetAttribute(_ATTRIB_PANELID);
                                if (attr2 != null)
                                {
                                    panelId = attr2.Value;
                                }

                                var attr3 = (StringAttribute)link.GetAttribute(_ATTRIB_AVATARNODEID);
                                if (attr3 != null)
                                {
                                    nodeId = attr3.Value;
                                }

                                // The node group is looked up by node id in the configuration
                                // model; a missing group gives a null node and the link adds
                                // nothing.
                                var avatarNodeGroup = configModel.GetGroup(nodeId);

                                AvatarNode avatarNode = GetAvatarNode(clientOwnerId, nodeId, avatarNodeGroup, slavePmPort.GetModel(DeviceParameters));

                                if (avatarNode != null)
                                {
                                    // Only the first call per owner returns the stored position;
                                    // later links of the same owner get 0, because the slot is
                                    // already in avatarPositionList.
                                    avatarNode.Position = this.GetPositionFromModel(clientOwnerId);

                                    string key = clientOwnerId;
                                    if (!ret.ContainsKey(key))
                                    {
                                        var setting = new AvatarListViewLinkSetting()
                                        {
                                            ClientOwnerId = clientOwnerId,
                                            DataSourceId = dataSourceId,
                                            DataSourceLabelAttrValue = dataSourceLabelAttribute,
                                            Id = link.Id,
                                            PanelId = panelId,
                                            NodeId = nodeId,
                                            AvatarNode = avatarNode
                                        };

                                        ret.Add(key, setting);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Copies display fields from the node group onto a new AvatarNode and wires change
        /// listeners. A missing attribute leaves that property at its default.
        /// </summary>
        private AvatarNode GetAvatarNode(string clientOwnerId, string nodeId, IGroup avatarNodeGroup, IModel deviceModel)
        {
            AvatarNode avatarNode = null;

            if (avatarNodeGroup != null)
            {
                avatarNode = new AvatarNode(avatarNodeGroup.Id);

                var bitmapFile = avatarNodeGroup.GetAttribute("bitmapFile");
                if (bitmapFile != null)
                {
                    // The stored file name is resolved through the kernel to an absolute bitmap
                    // path.
                    avatarNode.BitmapFile = this.kernel.GetFullAbsoluteBitmapsPath(bitmapFile.AsString());
                }

                var title = avatarNodeGroup.GetAttribute("title");
                if (title != null)
                {
                    avatarNode.Title = title.AsString();
                }

                var description = avatarNodeGroup.GetAttribute("description");
                if (description != null)
                {
                    // Sets up a listener to initializes the name of the device at each new slave controller slot creation.
                    IAttribute productPartNoSlavePmAttribute = deviceModel.GetConfiguration("IDENTIFICATION").GetParameter("D67").GetAttribute("Value");

                    // The first description recorded for a device attribute is kept.
                    if (!this.attributeToAttribute.ContainsKey(productPartNoSlavePmAttribute))
                    {
                        this.attributeToAttribute.Add(productPartNoSlavePmAttribute, description);
                    }
                    // Seeds the description with the device value before AsString is read below.
                    description.ChangeFrom(this, productPartNoSlavePmAttribute.AsString(), true);

                    // Sets up a listener to initializes the avatarName.
                    productPartNoSlavePmAttribute.ValueChanged += this.OnAvatarNameChanged;

                    // Sets up a listener on description.
                    if (!this.attributeToNodeLink.ContainsKey(description))
                    {
                        var setting = new NodeElements()
                        {
                            Element = "Description",
                            OwnerId = clientOwnerId,
                            NodeId = nodeId,
                            AvatarNameAttribute = productPartNoSlavePmAttribute,
                            DescriptionAttribute = description
                        };

                        // ownerToNodeLink keeps the first description link per owner;
                        // unregistration and release use it to detach handlers.
                        if (!this.ownerToNodeLink.ContainsKey(clientOwnerId))
                        {
                            this.ownerToNodeLink.Add(clientOwnerId, setting);
                        }

                        this.attributeToNodeLink.Add(description, setting);
                    }

                    description.ValueChanged += this.OnDescriptionChanged;
                    avatarNode.Description = description.AsString();
                }

                // Selected, CanDelete and CanDrag are read once with no listener; only Selectable,
                // AvatarStatus and description push later updates.
                var selected = avatarNodeGroup.GetAttribute("Selected");
                if (selected != null)
                {
                    avatarNode.Selected = selected.AsBoolean();
                }

                var selectable = avatarNodeGroup.GetAttribute("Selectable");
                if (selectable != null)
                {
                    selectable.ValueChanged += this.OnSelectableChanged;
                    avatarNode.Selectable = selectable.AsBoolean();

                    // store selectable object
                    if (!this.attributeToNodeLink.ContainsKey(selectable))
                    {
                        // The "Selectable" tag lets ReleasePresenter find and detach this handler.
                        this.attributeToNodeLink.Add(selectable, new NodeElements() { OwnerId = clientOwnerId, Element = "Selectable" });
                    }
                }

                var canDelete = avatarNodeGroup.GetAttribute("CanDelete");
                if (canDelete != null)
                {
                    avatarNode.CanDelete = canDelete.AsBoolean();
                }

                var boolFead = avatarNodeGroup.GetAttribute("CanDrag");
                if (boolFead != null)
                {
                    avatarNode.CanDrag = boolFead.AsBoolean();
                }

                var status = avatarNodeGroup.GetAttribute("AvatarStatus");
                if (status != null)
                {
                    avatarNode.Status = status.AsString();
                    status.ValueChanged += this.OnStatusChanged;

                    if (!this.attributeToNodeLink.ContainsKey(status))
                    {
                        // The "Status" tag lets ReleasePresenter find and detach this handler.
                        this.attributeToNodeLink.Add(status, new NodeElements() { OwnerId = clientOwnerId, Element = "Status" });
                    }
                }
            }
            return avatarNode;
        }

        /// <summary>
        /// Builds a new settings object per owner and copies that owner's link entries into it, so
        /// callers get a container apart from the stored configuration.
        /// </summary>
        private IDictionary<string, AvatarListViewPanelSetting> PrepareAvatarListViewPanelSettinsCollection()
        {
            var ret = new Dictionary<string, AvatarListViewPanelSetting>();

            foreach (var element in this.AvatarListViewPanelConfigurations)
            {
                ret[element.Key] = new AvatarListViewPanelSetting(element.Key);

                foreach (var item in element.Value.AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings)
                {
                    ret[element.Key].AvatarListViewLinkSettings.Add(item.Key, item.Value);
                }
            }

            return ret;
        }

        /// <summary>
        /// Reverse lookup from a device attribute to its description; attributes without a mapping
        /// are ignored.
        /// </summary>
        private void OnAvatarNameChanged(object sender, IAttribute attribute)
        {
            IAttribute avatarNameSlaveAttribute;
            if (this.attributeToAttribute.TryGetValue(attribute, out avatarNameSlaveAttribute) && avatarNameSlaveAttribute != null)
            {
                avatarNameSlaveAttribute.ChangeFrom(this, attribute.AsString(), true);
            }
        }

        /// <summary>
        /// Sends the owner id with the new description; attributes not in attributeToNodeLink are
        /// ignored.
        /// </summary>
        private void OnDescriptionChanged(object sender, IAttribute attribute)
        {
            NodeElements nodeElements;
            if (this.attributeToNodeLink.TryGetValue(attribute, out nodeElements) && nodeElements != null)
            {
                NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "UPDATE_DESCRIPTION", new object[] { nodeElements.OwnerId, attribute.AsString() }) }, true);
            }
        }

        /// <summary>
        /// Sends the owner id with the new boolean value of the Selectable attribute.
        /// </summary>
        private void OnSelectableChanged(object sender, IAttribute attribute)
        {
            NodeElements nodeElements;
            if (this.attributeToNodeLink.TryGetValue(attribute, out nodeElements) && nodeElements != null)
            {
                NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "UPDATE_SELECTABLE", new object[] { nodeElements.OwnerId, attribute.AsBoolean() }) }, true);
            }
        }

        /// <summary>
        /// Sends the owner id with the new AvatarStatus text.
        /// </summary>
        private void OnStatusChanged(object sender, IAttribute attribute)
        {
            NodeElements nodeElements;
            if (this.attributeToNodeLink.TryGetValue(attribute, out nodeElements) && nodeElements != null)
            {
                NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "UPDATE_STATUS", new object[] { nodeElements.OwnerId, attribute.AsString() }) }, true);
            }
        }

        /// <summary>
        /// Reads and subscribes to the owner's AvatarPosition attribute through a brick path built
        /// from the slot id. The value is parsed with ushort.Parse, so "12" gives 12 while
        /// non-numeric or out-of-range text throws. A missing brick or model, a missing attribute
        /// or an already tracked slot gives 0.
        /// </summary>
        private ushort GetPositionFromModel(string slotId)
        {
            ushort ret = 0;

            string avatarModulePmUrl = string.Format(PARAMETER_BRICK_PATH, slotId);
            var avatarPosition = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarModulePmUrl);
            if (avatarPosition != null)
            {
                var avatarModuleModel = avatarPosition.GetModel(DeviceParameters);
                if (avatarModuleModel != null)
                {
                    var avatarPositionAttribute = avatarModuleModel.GetConfiguration("AvatarModules").GetAttribute("AvatarPosition");
                    if (avatarPositionAttribute != null && !this.avatarPositionList.ContainsKey(slotId))
                    {
                        this.avatarPositionList.Add(slotId, avatarPositionAttribute);

                        avatarPositionAttribute.ValueChanged += this.OnAvatarPositionChanged;
                        ret = ushort.Parse(avatarPositionAttribute.AsString());
                    }
                    else
                    {
                        // Also reached when the attribute is null, not only when the slot is
                        // already tracked.
                        Trace.WriteLine("ESME::GetPositionFromModel() slot exists" + slotId);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes only the position subscription; node and description links are removed in
        /// SetPropertyValue.
        /// </summary>
        private void UnLinkSettings(string clientOwnerId)
        {
            // Remove Avatar position
            if (this.avatarPositionList != null && this.avatarPositionList.ContainsKey(clientOwnerId))
            {
                this.avatarPositionList[clientOwnerId].ValueChanged -= this.OnAvatarPositionChanged;
                this.avatarPositionList.Remove(clientOwnerId);
            }
        }

        /// <summary>
        /// Finds the slot by reference equality on the attribute, sends its new position text and
        /// stops at the first match.
        /// </summary>
        private void OnAvatarPositionChanged(object sender, IAttribute attribute)
        {
            foreach (var element in this.avatarPositionList)
            {
                if (element.Value == attribute)
                {
                    string slotId = element.Key;
                    NotifyHMIEventOccured(new UiEventMessage[] { new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "AVATAR_POSITION_CHANGED", new object[] { slotId, attribute.AsString() }) }, true);
                    break;
                }
            }
        }
    }
}

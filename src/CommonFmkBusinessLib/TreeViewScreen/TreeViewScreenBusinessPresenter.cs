using FilterSetting = ExtGUILibrary.Panels.TreeViewScreenPanelSettings.FilterSetting;
namespace CommonFmkBusinessLib.TreeViewScreen
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Drawing;
    using Linker;
    using GUILibraryInterfaces.Architecture;
    using GUILibraryInterfaces.DataObjects.Common;
    using GUILibraryInterfaces.DataObjects.ExtPSTreeView;
    using GUILibraryInterfaces.DataObjects.TreeViewScreenPanel;
    using GUILibraryInterfaces.UIPresenter;
    using KernelInterfaces.Techno;
    using ParametersManager.Valorizations.Attributes.Enum;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Parameters;
    using Parameters = ParametersManager.Valorizations;
    using SystemDevice = RENLAVO.SysDev.Architecture;
    using UIMessagesLibrary.UISpecificMessages;
    using ParametersManager.Architecture;

    /// <summary>
    /// 'Presenter' class for the TreeView screen panel
    /// </summary>
    public abstract class TreeViewScreenBusinessPresenter : FunctionalBusinessPresenter
    {
        /// <summary>
        /// Contains the last active node for each active tab.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _activeTabActiveNode = new System.Collections.Generic.Dictionary<string, string>();

        #region Protected Fields
        /// <summary>
        /// Contains the supported devices and modules at the Kernel level
        /// </summary>
        protected IList<string> SupportedDevicesAndModules = new List<string>();

        /// <summary>
        /// Contains the TreeView panel specific functional configurations for each device and device modules
        /// </summary>
        protected IDictionary<string, FunctionalPropertyData> TreeViewPanelConfigurations = new Dictionary<string, FunctionalPropertyData>();
        #endregion Protected Fields



        /// <summary>
        /// Gets the name of the TreeView Screen Panel root configuration.
        /// </summary>
        public string RootConfigName
        {
            get;
            set;
        }

        #region Public Methods
        /// <summary>
        /// Treats the current request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;

            // Is the request of type retrieve TreeView Screen Panel configuration settings for a particular Device?
            if (request is GetTreeViewScreenPanelSettingsRequest)
            {
                response = GetTreeViewScreenPanelSettings(request);
            }
            else if (request is GetRepresentationSettingsRequest)  // or retrieve Representation configurations?
            {
                response = GetRepresentationSettings(request);
            }
            else if (request is GetTabSettingsRequest)            // tab configurations?
            {
                response = GetTabSettings(request);
            }
            else if (request is GetLinkSettingsRequest)           // link configurations?
            {
                response = GetLinkSettings(request);
            }
            else if (request is GetFilterSettingsRequest)         // filter configurations?
            {
                response = GetFilterSettings(request);
            }
            else if (request is GetStylesSettingsRequest)         // or styles configurations?
            {
                response = GetStyleSettings(request);
            }
            else if (request is GetTreeViewStructureTabLinksRequest)  // treeview structure with tabs?
            {
                response = GetTreeViewStructureTabLinks(request);
            }
            else if (request is GetFullAbsoluteBitmapPathRequest)       // full absolute path of a bitmap image?
            {
                response = GetFullAbsoluteBitmapPath(request);
            }
            else if (request is GetTreeViewNodesRequest)                // treeview child nodes?
            {
                response = GetTreeViewNodes(request);
            }
            else if (request is GetRegisteredDeviceModulesRequest)        // registered device module list?
            {
                response = GetRegisteredDeviceModules(request);
            }
            else if (request is GetListFunctionnalPropertiesRqst)       // Functional properties list?
            {
                response = GetListFunctionnalProperties(request);
            }
            else if (request is GetSubGroupsRequest)                    // Sub Groups configured for a group?
            {
                response = GetSubGroups(request);
            }
            else if (request is LinkNodeVisibilitySettingsRequest)    // Show/Hide a group node mentioned in the .xml based on a link ?
            {
                response = LinkNodeVisibilitySettings(request);
            }
            else if (request is SetInfoRqst)    // Update the active node?
            {
                response = UpdateActiveNodeDataSource(request as SetInfoRqst);
            }
            return response;
        }

        /// <summary>
        /// Gets the registered device modules.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private UiResponseMessage GetRegisteredDeviceModules(UiRequestMessage request)
        {
            GetRegisteredDeviceModulesResponse response = new GetRegisteredDeviceModulesResponse(this.panelId);

            if (this.SupportedDevicesAndModules != null)
            {
                // Link the properties registered by the clients using the panel
                foreach (KeyValuePair<string, object> registeredItem in this.GetPropertiesValues())
                {
                    if (registeredItem.Key.IndexOf("REGISTER_CLIENT#") == 0)
                    {
                        string supportedDevice = ((object[])registeredItem.Value)[0].ToString();
                        if (!string.IsNullOrEmpty(supportedDevice))
                        {
                            // Check whether the Device or its module is already added in the Panels linking
                            if (!SupportedDevicesAndModules.Contains(supportedDevice))
                            {
                                this.SupportedDevicesAndModules.Add(supportedDevice);
                            }
                        }
                    }
                }

                response.RegisteredDeviceModules = this.SupportedDevicesAndModules;

            }

            return response;
        }

        /// <summary>
        /// Gets the treeview screen panel settings.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private UiResponseMessage GetTreeViewScreenPanelSettings(UiRequestMessage request)
        {
            GetTreeViewScreenPanelSettingsResponse response = new GetTreeViewScreenPanelSettingsResponse(this.panelId);

            // Retrieve the client owner id
            string clientOwnerId = ((GetTreeViewScreenPanelSettingsRequest)request).ClientOwnerId;

            // Does the settings for the ClientOwner is in scope?            
            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId))
            {
                response.TreeViewScreenPanelSettings = this.TreeViewPanelConfigurations[clientOwnerId].TreeViewScreenPanelConfiguration;
            }

            return response;
        }

        /// <summary>
        /// Updates the selected Node sent by the tab Linker.
        /// </summary>
        /// <param name="request">The SetInfoRqst object.</param>
        /// <returns></returns>
        private UiResponseMessage UpdateActiveNodeDataSource(SetInfoRqst request)
        {
            SetInfoRsp response = new SetInfoRsp(panelId) { Success = false };
            object value = request.Value;
            if (envPm != null)
            {
                // Set the active node value in the environment model.
                ParametersManager.Valorizations.Attributes.IAttribute activeNode = (ParametersManager.Valorizations.Attributes.IAttribute)envPm.GetElement(ActiveNodePath);
                if (activeNode != null)
                {
                    activeNode.ChangeFrom(this, value);
                    response.Success = true;
                }
            }

            _baseTabPage = activeTab.AsString();

            if (_activeTabActiveNode.ContainsKey(_baseTabPage))
            {
                _activeTabActiveNode[_baseTabPage] = value.ToString();
            }
            else
                _activeTabActiveNode.Add(_baseTabPage, value.ToString());

            return response;
        }

        /// <summary>
        /// Gets the linked Node visibiity settings.
        /// </summary>
        /// <param name="request">The LinkNodeVisibilitySettingsRequest which carries the Link Linker id and the data.</param>
        /// <returns></returns>
        private UiResponseMessage LinkNodeVisibilitySettings(UiRequestMessage request)
        {
            LinkNodeVisibilitySettingsResponse response = new LinkNodeVisibilitySettingsResponse(this.panelId) { IsSuccessful = false };
            string groupId = ((LinkNodeVisibilitySettingsRequest)request).GroupId;
            string dataSourceId = ((LinkNodeVisibilitySettingsRequest)request).DataSourceId;
            string clientOwnerId = ((LinkNodeVisibilitySettingsRequest)request).ClientOwnerId;
            string linkerId = ((LinkNodeVisibilitySettingsRequest)request).LinkerId;

            // Get the treeview configurations available with the corrosponding device
            IParametersManagerPort configurationPMPort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
            {
                configurationPMPort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (configurationPMPort != null)
            {
                this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    Parameters.Groups.IGroup group = this._model.GetGroup(groupId);

                    if (group != null)
                    {
                        // If the linked element is actually an attribute?
                        Parameters.Attributes.IAttribute hiddenElementTypeAttrib = group.GetAttribute(_HIDDEN_ELEMENT_TYPE_ID);
                        Parameters.Attributes.IAttribute hiddenElementAttribAttrib = group.GetAttribute(_HIDDEN_ELEMENT_ATTRIBUTE_NAME_ID);
                        Parameters.Attributes.IAttribute hiddenElementNameAttrib = group.GetAttribute(_HIDDEN_ELEMENT_NAME_ID);
                        bool isProperty = false;

                        if (hiddenElementTypeAttrib != null && "Property".Equals(hiddenElementTypeAttrib.AsString()))
                        {
                            isProperty = true;
                        }

                        if (hiddenElementAttribAttrib != null && hiddenElementNameAttrib != null)
                        {
                            string attribElementName = hiddenElementAttribAttrib.AsString();
                            string attribsElementName = hiddenElementNameAttrib.AsString();
                            ParametersManager.Valorizations.Model.IModel model = null;

                            IParametersManagerPort dataSourcePMPort = this.TreeViewPanelConfigurations[clientOwnerId].DataSourcePMPort as IParametersManagerPort;

                            if (dataSourcePMPort != null)
                            {
                                model = dataSourcePMPort.GetModel(_DEFAULT_DEVICE_PARAMETER_MODEL_ID);
                            }

                            if (model != null)
                            {
                                Parameters.Groups.IGroup dataModelGroup = model.GetGroup(dataSourceId);
                                if (dataModelGroup != null)
                                {
                                    IList<Parameters.Parameters.IParameter> parameters = dataModelGroup.GetParameters();
                                    if (parameters.Count == 1)                                                                      // only 1 parameter should be there.
                                    {
                                        Parameters.Parameters.IParameter dataModelParameter = parameters[0];
                                        Parameters.Attributes.IAttribute linkedPropertyValue = null;

                                        if (isProperty)
                                        {
                                            linkedPropertyValue = dataModelParameter.GetAttribute(attribsElementName).GetProperty(attribElementName);
                                        }
                                        else
                                        {
                                            linkedPropertyValue = dataModelParameter.GetAttribute(attribElementName);
                                        }

                                        if ((linkedPropertyValue != null) && (this.kernel != null))
                                        {
                                            ILinker linker = new Linker(this, this.kernel);
                                            linker.RegisterLink(linkerId, linkedPropertyValue.PMId + "|" + linkedPropertyValue.Path);
                                            response.IsSuccessful = true;
                                        }
                                    }

                                    // else do nothing...
                                }
                            }
                        }
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Gets the description of the sub group added to the particular group.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private UiResponseMessage GetSubGroups(UiRequestMessage request)
        {
            GetSubGroupsResponse response = new GetSubGroupsResponse(this.panelId);

            string groupId = ((GetSubGroupsRequest)request).GroupId;
            IList<String> subGroups = new List<String>();

            if (this._model != null)
            {
                Parameters.Groups.IGroup parentGroup = this._model.GetGroup(groupId);
                if (parentGroup != null)
                {
                    foreach (Parameters.Groups.IGroup subGroup in parentGroup.GetSubgroups())
                    {
                        subGroups.Add(subGroup.Id);

                    }
                }

            }

            response.SubGroups = subGroups;
            return response;
        }

        /// <summary>
        /// Notifications the linked data has changed.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <param name="newValue">The new value.</param>
        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            base.NotificationLinkedDataHasChanged(objectId, newValue);

            // Notify the HMI of the UpdationOfElements
            this.NotifyHMIEventOccured(new HMIEventMessage[] {
                new HMIEventMessage (this.panelId, "LinkedDataChanged", new object[]{objectId, newValue})});
        }

        #region Required in Future

        /// <summary>
        /// Gets the list functionnal properties.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private UiResponseMessage GetListFunctionnalProperties(UiRequestMessage request)
        {
            UiResponseMessage response = new GetFunctionnalPropertiesResponse(this.panelId);
            ((GetFunctionnalPropertiesResponse)response).FunctionalProperties = this.GetPropertiesValues();

            return response;
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public override void SetPropertyValue(string panelId, string propertyName, object propertyValue)
        {
            string supportedDevice = "";

            // Support overloading of functional properties
            base.SetPropertyValue(panelId, propertyName, propertyValue);

            // Added a device which needs to be controlled by the panel functionalities
            if (propertyName.IndexOf("REGISTER_CLIENT#") == 0)
            {
                if (propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
                {
                    supportedDevice = ((object[])propertyValue)[0].ToString();
                    if (!string.IsNullOrEmpty(supportedDevice))
                    {
                        // Check whether the Device or its module is already added in the Panels linking
                        if (!this.SupportedDevicesAndModules.Contains(supportedDevice))
                        {
                            this.SupportedDevicesAndModules.Add(supportedDevice);
                        }

                        this.TreeViewPanelConfigurations[supportedDevice] = new FunctionalPropertyData()
                        {
                            ConfigurationPMPort = ((object[])propertyValue)[1] as IParametersManagerPort,
                            DataSourcePMPort = ((object[])propertyValue)[2] as IParametersManagerPort,
                            TreeViewScreenPanelConfiguration = new TreeViewScreenPanelSetting()
                        };

                        if (this.isPresenterInitialized)
                        {
                            // Load the corrosponding panel configurations for the suported device and its modules
                            this.LoadPanelConfigurations(supportedDevice);

                            this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "REGISTER_CLIENT", new object[]{supportedDevice, this.TreeViewPanelConfigurations[supportedDevice].TreeViewScreenPanelConfiguration})}, false);
                        }
                    }
                }
            }

            // If the device is un-registered?
            else if (propertyName.IndexOf("UNREGISTER_CLIENT#") == 0)
            {
                if (propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
                {
                    supportedDevice = ((object[])propertyValue)[0].ToString();
                    if (!string.IsNullOrEmpty(supportedDevice))
                    {
                        // Check whether the Device or its module is already added in the Panels linking
                        if (this.SupportedDevicesAndModules.Contains(supportedDevice))
                        {
                            this.SupportedDevicesAndModules.Remove(supportedDevice);
                        }

                        if (this.isPresenterInitialized)
                        {
                            // unload the corrosponding panel configurations for the suported device and its modules
                            this.UnloadPanelConfigurations(supportedDevice);

                            this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "UNREGISTER_CLIENT", new object[]{supportedDevice})}, false);
                        }
                    }
                }
            }
            else if (propertyName.IndexOf("SELECT_NODE") == 0)
            {
                if (propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
                {
                    this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "SELECT_NODE", new object[]{propertyValue})}, false);
                }
            }
        }

        /// <summary>
        /// Sent when the attribute_Expanded ValueChanged.
        /// </summary>
        /// <param name="sender">The source object .</param>
        /// <param name="attribute">The attribute.</param>
        private void attribExpanded_ValueChanged(object sender, Parameters.Attributes.IAttribute attribute)
        {
            if (attribute != null)
            {
                Parameters.IElement nodeElement = attribute.Parent;
                if (nodeElement != null)
                {
                    object[] eventData = new object[] { nodeElement.Id, attribute.AsBoolean() };

                    this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "EXPANDED_VALUE_CHANGED", eventData)}, false);
                }
            }
        }

        /// <summary>
        /// Sent when the attribute_Selected ValueChanged.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="attribute">The attribute.</param>
        private void attribSelected_ValueChanged(object sender, Parameters.Attributes.IAttribute attribute)
        {
            if (attribute != null)
            {
                Parameters.IElement nodeElement = attribute.Parent;
                if (nodeElement != null)
                {
                    object[] eventData = new object[] { nodeElement.Id, attribute.AsBoolean() };

                    this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "SELECT_NODE", eventData)}, false);
                }
            }
        }

        /// <summary>
        /// Sent when the attribute_Selectable ValueChanged.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="attribute">The attribute.</param>
        private void attribSelectable_ValueChanged(object sender, Parameters.Attributes.IAttribute attribute)
        {
            if (attribute != null)
            {
                Parameters.IElement nodeElement = attribute.Parent;
                if (nodeElement != null)
                {
                    object[] eventData = new object[] { nodeElement.Id, attribute.AsBoolean() };

                    this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "SELECTABLE_VALUE_CHANGED", eventData)}, false);
                }
            }
        }

        /// <summary>
        /// Called when [area style element changed].
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="attribute">The attribute.</param>
        private void AreaStyleElementChanged(object sender, Parameters.Attributes.IAttribute attribute)
        {
        }

        /// <summary>
        /// Called when [area value changed].
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="attribute">The attribute.</param>
        private void AreaValueChanged(object sender, Parameters.Attributes.IAttribute attribute)
        {
        }
        #endregion

        /// <summary>
        /// Retrieve the list of childs nodes Ids for the respective node id provided.
        /// </summary>
        /// <param name="request">Get the Tree View Nodes Request.</param>
        /// <returns></returns>
        private UiResponseMessage GetTreeViewNodes(UiRequestMessage request)
        {
            GetTreeViewNodesResponse response = new GetTreeViewNodesResponse(this.panelId);
            string groupId = ((GetTreeViewNodesRequest)request).GroupId;
            string clientOwnerId = ((GetTreeViewNodesRequest)request).ClientOwnerId;
            IList<string> childNodeIds = new List<string>();

            if (!string.IsNullOrEmpty(groupId) && !string.IsNullOrEmpty(clientOwnerId))
            {
                // Get the Parameters Manager Port related to the device
                IParametersManagerPort devicePort = null;

                if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                    this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
                {
                    devicePort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
                }

                if (devicePort != null)
                {
                    this._model = devicePort.GetModel(_EXTRA_DATA_PM);
                    if (this._model != null)
                    {
                        IList<Parameters.Groups.IGroup> subGroups = this._model.GetGroup(groupId).GetSubgroups();
                        if (subGroups != null)
                        {
                            foreach (Parameters.Groups.IGroup nodeGroup in subGroups)
                            {
                                if (!childNodeIds.Contains(nodeGroup.Id))
                                {
                                    childNodeIds.Add(nodeGroup.Id);
                                }
                            }
                        }

                    }
                }
            }

            response.TreeNodes = childNodeIds;

            return response;
        }

        /// <summary>
        /// Retrieve the full absolute path of the Bitmap images available within the panels.
        /// </summary>
        /// <param name="request">Get the Full Absolute Bitmap Path Request</param>
        /// <returns></returns>
        private UiResponseMessage GetFullAbsoluteBitmapPath(UiRequestMessage request)
        {
            GetFullAbsoluteBitmapPathResponse response = new GetFullAbsoluteBitmapPathResponse(this.panelId);
            string inputPath = ((GetFullAbsoluteBitmapPathRequest)request).BitmapPath;
            if (this.kernel != null)
            {
                string fullPath = this.kernel.GetFullAbsoluteBitmapsPath(inputPath);
                response.FullAbsoluteBitmapPath = fullPath;
            }
            return response;
        }

        /// <summary>
        /// Get the Treeview Structure and tabs linkages.
        /// </summary>
        /// <param name="request">Instance of the GetTreeViewStructureTabLinksRequest which contains the config name and client owner id.</param>
        /// <returns>Represents the Treeview structures linked to the tabs.</returns>
        private UiResponseMessage GetTreeViewStructureTabLinks(UiRequestMessage request)
        {
            // Prepare the configuration name
            string configName = ((GetTreeViewStructureTabLinksRequest)request).RootConfigName + _CONFIG_TREEVIEWSTRUCTURETABLINKS;
            string clientOwnerId = ((GetTreeViewStructureTabLinksRequest)request).ClientOwnerId;

            IDictionary<string, IList<TreeViewStructureNode>> treeviewTabLinks = this.GetTreeViewStructureTabLinks(configName, clientOwnerId);
            return new GetTreeViewStructureTabLinksResponse(this.panelId) { TreeViewStructureTabLinks = treeviewTabLinks };
        }


        /// <summary>
        /// Retrieve the treeview structures linked to each tab present in the xml definition of the treeview panel.
        /// </summary>
        /// <param name="configName">Config name of the Root configuration.</param>
        /// <param name="clientOwnerId">Specified unique id of the client owner.</param>
        /// <returns>A collection of treeview structure nodes for each tab id.</returns>
        protected IDictionary<string, IList<TreeViewStructureNode>> GetTreeViewStructureTabLinks(string configName, string clientOwnerId)
        {
            // Prepare the tab id and treeview structure links with treeview structure configurations
            Dictionary<string, IList<TreeViewStructureNode>> treeviewTabLinks = new Dictionary<string, IList<TreeViewStructureNode>>();

            // Get the treeview configurations available with the corrosponding device
            IParametersManagerPort configurationPMPort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
            {
                configurationPMPort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (configurationPMPort != null)
            {
                this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    IConfiguration treeviewTabConfigurations = this._model.GetConfiguration(configName);
                    if (treeviewTabConfigurations != null)
                    {
                        // Each one has to be one treeview structure Id mentioned in the .xml
                        IList<IParameter> dataSourceLinks = treeviewTabConfigurations.GetParameters();
                        if (dataSourceLinks != null)
                        {
                            foreach (IParameter currentparam in dataSourceLinks)
                            {
                                // Retrieve the values present in the parameter attributes
                                StringAttribute tabId = (StringAttribute)currentparam.GetAttribute(_ATTRIB_TABID);
                                StringAttribute treeviewStructureId = (StringAttribute)currentparam.GetAttribute(_ATTRIB_TREEVIEWSTRUCTID);

                                // Add this node with the handle, if not added
                                if (!treeviewTabLinks.ContainsKey(tabId.Value))
                                {
                                    // Create the first item.
                                    IList<TreeViewStructureNode> nodes = new List<TreeViewStructureNode>()
                                                                                        {
                                                                                                new TreeViewStructureNode(treeviewStructureId.Value)
                                                                                                    {ChildNodes = new List<TreeViewStructureNode>()}
                                                                                        };

                                    // If the particular treeview structure Ids for a tab Id is found in the .xml configuration..
                                    // Retrieve the tree nodes for the particular root node.
                                    this.GetTreeViewNodes(clientOwnerId, treeviewStructureId.Value, nodes[0]);
                                    treeviewTabLinks.Add(tabId.Value, nodes);
                                }
                                else
                                {
                                    // if not found, do nothing.
                                }
                            }
                        }


                    }
                }
            }

            return treeviewTabLinks;

        }

        /// <summary>
        /// Update the ui visibility value of all the child node and its sub nodes
        /// </summary>
        /// <param name="nodes"> List of nodes that need to be updated</param>
        /// <param name="visibility"> current visibility status of the parent node </param>
        private void UpdateChildNodeVisibility(TreeViewStructureNode nodes, bool visibility)
        {
            // If there are no child nodes update the visibility and exit
            if (nodes != null && nodes.ChildNodes != null && nodes.ChildNodes.Count == 0)
            {
                nodes.Visibility = visibility;
                return;
            }

            // Update the child node visibility to there sub group visibility
            if (nodes != null && nodes.ChildNodes != null && nodes.ChildNodes.Count > 0)
            {
                foreach (TreeViewStructureNode childNodes in nodes.ChildNodes)
                {
                    UpdateChildNodeVisibility(childNodes, nodes.Visibility);
                }
            }
        }

        /// <summary>
        /// Get the Tree View Nodes.
        /// </summary>
        /// <param name="clientOwnerId">Specified unique id of the client owner.</param>
        /// <param name="groupId">Group Id of the current node.</param>
        /// <param name="treeNodeStructure">Initialized structure of node.</param>
        /// <returns>The given tree node, completed with its child nodes.</returns>
        private TreeViewStructureNode GetTreeViewNodes(string clientOwnerId, string groupId, TreeViewStructureNode treeNodeStructure)
        {
            if (!string.IsNullOrEmpty(groupId) && !string.IsNullOrEmpty(clientOwnerId))
            {
                // Get the Parameters Manager Port related to the device
                IParametersManagerPort devicePort = null;

                if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                    this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
                {
                    devicePort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
                }

                if (devicePort != null)
                {
                    this._model = devicePort.GetModel(_EXTRA_DATA_PM);
                    if (this._model != null)
                    {
                        // Check whether the node is added in the collection. Then do not re-initialize the same node again
                        IList<Parameters.Groups.IGroup> subGroups = this._model.GetGroup(groupId).GetSubgroups();
                        if (subGroups != null)
                        {
                            TreeViewStructureNode childNode = null;
                            foreach (Parameters.Groups.IGroup group in subGroups)
                            {
                                if (!this.IsTreeNodeAdded(group.Id, treeNodeStructure.ChildNodes))
                                {
                                    childNode = this.InitializeTreeNodeStructure(clientOwnerId, group.Id);
                                    treeNodeStructure.ChildNodes.Add(this.GetTreeViewNodes(clientOwnerId, group.Id, childNode));
                                }
                            }
                        }

                    }
                }
            }
            return treeNodeStructure;
        }

        /// <summary>
        /// Initializes the tree node structure.
        /// </summary>
        /// <param name="clientOwnerId">The client owner id.</param>
        /// <param name="groupId">The group id.</param>
        /// <returns></returns>
        private TreeViewStructureNode InitializeTreeNodeStructure(string clientOwnerId, string groupId)
        {
            // Create the Tree View node structure
            TreeViewStructureNode node = new TreeViewStructureNode(groupId)
                                                           {
                                                               ChildNodes = new List<TreeViewStructureNode>()
                                                           };

            // Get the Parameters Manager Port related to the device
            IParametersManagerPort devicePort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
            {
                devicePort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (devicePort != null)
            {
                this._model = devicePort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    Parameters.Groups.IGroup group = this._model.GetGroup(groupId);
                    if (group != null)
                    {
                        // Retrieve the values present in the parameter attributes
                        StringAttribute nodeType = (StringAttribute)group.GetAttribute(_ATTRIB_NODETYPE);
                        if (nodeType != null)
                        {
                            node.NodeType = nodeType.Value;
                        }

                        BooleanAttribute multiSelection = (BooleanAttribute)group.GetAttribute(_ATTRIB_MULTISELECT);
                        if (multiSelection != null)
                        {
                            node.MultiSelection = multiSelection.Value;
                        }

                        BooleanAttribute selectable = (BooleanAttribute)group.GetAttribute(_ATTRIB_SELECTABLE);
                        if (selectable != null)
                        {
                            node.Selectable = selectable.Value;
                            selectable.ValueChanged += new Parameters.Attributes.IAttributeValueChangedHandler(this.attribSelectable_ValueChanged);
                        }

                        BooleanAttribute selected = (BooleanAttribute)group.GetAttribute(_ATTRIB_SELECTED);
                        if (selected != null)
                        {
                            node.Selected = selected.Value;
                            selected.ValueChanged += new Parameters.Attributes.IAttributeValueChangedHandler(this.attribSelected_ValueChanged);
                            if (node.Selected)
                            {
                                node.Selectable = true; // To overcome the behaviour of the TV selected node, which requires the node 
                                // to be selectable also;
                            }
                        }

                        BooleanAttribute visibility = (BooleanAttribute)group.GetAttribute(_ATTRIB_VISIBILITY);
                        if (visibility != null)
                        {
                            node.Visibility = visibility.Value;
                            visibility.ValueChanged += new Parameters.Attributes.IAttributeValueChangedHandler(this.attribVisibility_ValueChanged);
                        }
                        else
                        {
                            node.Visibility = true;
                        }

                        BooleanAttribute expanded = (BooleanAttribute)group.GetAttribute(_ATTRIB_EXPANDED);
                        if (expanded != null)
                        {
                            node.Expanded = expanded.Value;
                            expanded.ValueChanged += new Parameters.Attributes.IAttributeValueChangedHandler(this.attribExpanded_ValueChanged);
                        }

                        BooleanAttribute dragAllowed = (BooleanAttribute)group.GetAttribute(_ATTRIB_DRAGALLOWED);
                        if (dragAllowed != null)
                        {
                            node.DragAllowed = dragAllowed.Value;
                        }

                        bool isEmptyAreaFound = false;

                        // for all the 6 area
                        for (int j = _FIRST_AREA_INDEX; j < _FIRST_AREA_INDEX + _MAX_AREA_COUNT; j++)
                        {
                            AreaType areaType = AreaType.None;
                            string areaValue = "";
                            string styleElementPath = "";

                            EnumAttribute<ushort> areaTypeAttrib = (EnumAttribute<ushort>)group.GetAttribute(_ATTRIB_AREATYPE.Replace(_AREA_X_ARG, j.ToString(CultureInfo.InvariantCulture)));
                            if (areaTypeAttrib != null)
                            {
                                try
                                {
                                    areaType = (AreaType)Enum.Parse(typeof(AreaType), areaTypeAttrib.AsString());
                                }
                                catch
                                {
                                    areaType = AreaType.None;
                                }
                            }

                            StringAttribute areaValueAttrib = (StringAttribute)group.GetAttribute(_ATTRIB_AREAVALUE.Replace(_AREA_X_ARG, j.ToString(CultureInfo.InvariantCulture)));
                            if (areaValueAttrib != null)
                            {
                                areaValue = areaValueAttrib.AsString();
                                areaValueAttrib.ValueChanged += new Parameters.Attributes.IAttributeValueChangedHandler(this.AreaValueChanged);
                            }

                            StringAttribute areaStyleElementValueAttrib = (StringAttribute)group.GetAttribute(_ATTRIB_STYLEELEMPATH.Replace(_AREA_X_ARG, j.ToString(CultureInfo.InvariantCulture)));
                            if (areaStyleElementValueAttrib != null)
                            {
                                styleElementPath = areaStyleElementValueAttrib.Value;
                                areaStyleElementValueAttrib.ValueChanged += new Parameters.Attributes.IAttributeValueChangedHandler(this.AreaStyleElementChanged);
                            }

                            if (isEmptyAreaFound == false || areaType == AreaType.Image)
                            {
                                NodeArea nodeArea = new NodeArea()
                                {
                                    Type = areaType,
                                    AttribValue = areaValue,
                                    StyleElementPath = styleElementPath
                                };

                                node.Areas.Add(nodeArea);
                            }

                            if (areaType == AreaType.None)
                            {
                                isEmptyAreaFound = true;
                            }
                        }
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Sent when the attribute_Visibility ValueChanged.
        /// </summary>
        /// <param name="sender">The source object.</param>
        /// <param name="attribute">The attribute.</param>
        private void attribVisibility_ValueChanged(object sender, Parameters.Attributes.IAttribute attribute)
        {
            if (attribute != null)
            {
                Parameters.IElement nodeElement = attribute.Parent;
                if (nodeElement != null)
                {
                    object[] eventData = new object[] { nodeElement.Id, attribute.AsBoolean() };

                    this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "HIDE_NODE", eventData)}, false);
                }
            }
        }

        /// <summary>
        /// Checks whether the tree node already added.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="treeNodes">The tree nodes.</param>
        /// <returns></returns>
        private bool IsTreeNodeAdded(string groupId, IEnumerable<TreeViewStructureNode> treeNodes)
        {
            bool isNodeAdded = false;
            foreach (TreeViewStructureNode node in treeNodes)
            {
                if (node.Id == groupId)
                {
                    isNodeAdded = true;
                    break;
                }
            }

            return isNodeAdded;
        }

        /// <summary>
        /// Get the Style Settings used in the treeview screen panel.
        /// </summary>
        /// <param name="request">System Request of the type GetStylesSettingsRequest which represents the config name and clientOwnerId.</param>
        /// <returns>Get the Styles settings for the treeview panel.</returns>
        private UiResponseMessage GetStyleSettings(UiRequestMessage request)
        {
            // Prepare the configuration name
            string configName = ((GetStylesSettingsRequest)request).RootConfigName + _CONFIG_TREEVIEWSTYLES;
            string clientOwnerId = ((GetStylesSettingsRequest)request).ClientOwnerId;

            IDictionary<string, StylesSetting> styleSettings = this.GetStyleSettings(configName, clientOwnerId);
            return new GetStylesSettingsResponse(this.panelId) { StylesSettings = styleSettings };
        }

        /// <summary>
        /// Retrieve the style definitions and the style applications present in the xml definition of the treeview panel.
        /// </summary>
        /// <param name="configName">Config name of the Root configuration.</param>
        /// <param name="clientOwnerId">Specified unique id of the client owner.</param>
        /// <returns>A collection of style settings for the panel tabs.</returns>
        protected IDictionary<string, StylesSetting> GetStyleSettings(string configName, string clientOwnerId)
        {
            Dictionary<string, StylesSetting> styles = new Dictionary<string, StylesSetting>();

            // Get the treeview configurations available with the corrosponding device
            IParametersManagerPort configurationPMPort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
            {
                configurationPMPort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (configurationPMPort != null)
            {
                this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    // For each config config name and its related sub-config configurations..
                    IConfiguration mainRootConfig = this._model.GetConfiguration(configName);
                    if (mainRootConfig != null)
                    {
                        IList<IConfiguration> subConfigs = mainRootConfig.GetSubConfigurations();
                        if (subConfigs != null)
                        {
                            foreach (IConfiguration subConfig in subConfigs)
                            {
                                // Retrieve the tab id attribute and get the collections ...
                                string tabId = null;
                                IExtendedAttribute tabIdAttrib = subConfig.GetAttribute(_ATTRIB_TABID);
                                if (tabIdAttrib != null)
                                {
                                    tabId = tabIdAttrib.AsString();
                                }

                                if (!string.IsNullOrEmpty(tabId))
                                {
                                    StylesSetting stylesModel = new StylesSetting();
                                    if (!styles.ContainsKey(tabId))
                                    {
                                        styles.Add(tabId, stylesModel);
                                    }
                                    else
                                    {
                                        stylesModel = styles[tabId];
                                    }

                                    this.RetrieveStyleDefinitionConfigurations(subConfig, stylesModel);
                                    this.RetrieveStyleApplicationConfigurations(subConfig, stylesModel);
                                    styles[tabId] = stylesModel;
                                }
                            }
                        }
                    }
                }
            }

            return styles;
        }

        /// <summary>
        /// Retrieve the list of style application settings configured of each of the tab.
        /// </summary>
        /// <param name="subConfig">Reference to the parent sub configuration.</param>
        /// <param name="stylesSetting">Reference to the Style Settings collection.</param>
        private void RetrieveStyleApplicationConfigurations(IConfiguration subConfig, StylesSetting stylesSetting)
        {
            // Retrieve the style application configurations
            string styleSettingValue = "";
            string columnId = "";
            string groupBarId = "";
            string nodeId = "";
            int areaNumber = 0;
            StyleDefinitionSetting styleDefinitionSetting = null;
            StyleApplicationSetting application = null;
            if (subConfig != null && stylesSetting != null)
            {
                // Get the style application sub configuration
                IConfiguration styleApplicationsConfig = subConfig.GetSubConfiguration(subConfig.Id + _SUBCONFIGID_SEPARATOR + _SUBCONFIG_STYLESAPPLICATIONS);
                if (styleApplicationsConfig != null)
                {
                    foreach (IParameter currentStyleApplcnParam in styleApplicationsConfig.GetParameters())
                    {
                        if (currentStyleApplcnParam != null)
                        {
                            string applcnId = currentStyleApplcnParam.Id;
                            eStyleApplicationType styleApplicationType = (eStyleApplicationType)Enum.Parse(typeof(eStyleApplicationType),currentStyleApplcnParam.TemplateId);
                            IExtendedAttribute styleElementValueAttrib = currentStyleApplcnParam.GetAttribute(_ATTRIB_STYLEELEMVALUE);
                            if (styleElementValueAttrib != null)  // Check If the Application setting is for a node
                            {
                                styleSettingValue = styleElementValueAttrib.AsString();
                            }
                            else// Check If the Application setting is for a DataControl
                            {
                                styleElementValueAttrib = currentStyleApplcnParam.GetAttribute(_ATTRIB_STYLEPROPVALUE);
                                if (styleElementValueAttrib != null)
                                {
                                    styleSettingValue = styleElementValueAttrib.AsString();
                                }
                            }

                            // Update the style Id
                            IExtendedAttribute styleAttribute = currentStyleApplcnParam.GetAttribute(_ATTRIB_STYLEID);
                            if (styleAttribute != null && stylesSetting != null && stylesSetting.DefinitionSettings!=null && stylesSetting.DefinitionSettings.ContainsKey(styleAttribute.AsString()))
                            {
                                styleDefinitionSetting =stylesSetting.DefinitionSettings[styleAttribute.AsString()];
                            }

                            // Based on Style Application Type get the values.
                            if (styleApplicationType == eStyleApplicationType.Column)
                            {
                                IExtendedAttribute styleMultAreaColumnIdAttrib = currentStyleApplcnParam.GetAttribute(_ATTRIB_COLUMNID);
                                if (styleMultAreaColumnIdAttrib != null)
                                {
                                    columnId = styleMultAreaColumnIdAttrib.AsString();
                                }
                            }
                            else if (styleApplicationType == eStyleApplicationType.GroupBar)
                            {
                                IExtendedAttribute styleGroupBarIdAttrib = currentStyleApplcnParam.GetAttribute(_ATTRIB_GROUPBARID);
                                if (styleGroupBarIdAttrib != null)
                                {
                                    groupBarId = styleGroupBarIdAttrib.AsString();
                                }
                            }
                            else if (styleApplicationType == eStyleApplicationType.Node)
                            {
                                IExtendedAttribute styleNodeIdAttrib = currentStyleApplcnParam.GetAttribute(_ATTRIB_NODEID);
                                if (styleNodeIdAttrib != null)
                                {
                                    nodeId = styleNodeIdAttrib.AsString();
                                }

                                IExtendedAttribute styleNodeareaNumberAttrib = currentStyleApplcnParam.GetAttribute(_ATTRIB_AREANUMBER);
                                if (styleNodeareaNumberAttrib != null)
                                {
                                    int.TryParse(styleNodeareaNumberAttrib.AsString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out areaNumber);
                                }
                            }

                            application = new StyleApplicationSetting()
                            {
                                ID = applcnId,
                                StyleElementValue = styleSettingValue,
                                ColumnId = columnId,
                                GroupBarId = groupBarId,
                                NodeId = nodeId,
                                AreaNumber = areaNumber,
                                Style = styleDefinitionSetting
                            };

                            if (stylesSetting.ApplicationSettings.ContainsKey(application.ID))
                            {
                                stylesSetting.ApplicationSettings.Remove(application.ID);
                            }

                            stylesSetting.ApplicationSettings.Add(application.ID, application);


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve the list of style definition settings.
        /// </summary>
        /// <param name="subConfig">Reference to the parent sub configuration.</param>
        /// <param name="stylesSetting">Reference to the Style Settings collection to update.</param>
        private void RetrieveStyleDefinitionConfigurations(IConfiguration subConfig, StylesSetting stylesSetting)
        {
            // Retrieve the style definition configuration
            string fontName = "";
            bool fontBold = false;
            bool fontItalic = false;
            short fontSize = 0;
            short bitmapDisplayWidth = 0;
            string bitmapPath = "";
            eBitmapDisplayMode bitmapPathDisplayMode = 0;

            IConfiguration styleDefinationConfig = subConfig.GetSubConfiguration(subConfig.Id + _SUBCONFIGID_SEPARATOR + _SUBCONFIG_STYLES);
            if (styleDefinationConfig != null)
            {
                foreach (IParameter currentStyleDefParam in styleDefinationConfig.GetParameters())
                {
                    eStyleType styleType = (eStyleType)Enum.Parse(typeof(eStyleType), currentStyleDefParam.TemplateId);
                    Color fontColor = Color.Black;
                    Color backColor = Color.White;

                    if (styleType == eStyleType.TextStyle)
                    {
                        IExtendedAttribute fontNameAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_FONTNAME);
                        if (fontNameAttrib != null)
                        {
                            fontName = fontNameAttrib.AsString();
                        }

                        IExtendedAttribute fontBoldAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_BOLD);
                        if (fontBoldAttrib != null)
                        {
                            bool.TryParse(fontBoldAttrib.AsString(), out fontBold);
                        }

                        IExtendedAttribute fontItalicAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_ITALIC);
                        if (fontItalicAttrib != null)
                        {
                            bool.TryParse(fontItalicAttrib.AsString(), out fontItalic);
                        }

                        IExtendedAttribute fontSizeAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_FONTSIZE);
                        if (fontSizeAttrib != null)
                        {
                            short.TryParse(fontSizeAttrib.AsString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out fontSize);
                        }

                        IExtendedAttribute fontColorAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_FONTCOLOR);
                        if (fontColorAttrib != null)
                        {
                            fontColor = Color.FromName(fontColorAttrib.AsString());
                        }

                        IExtendedAttribute backColorAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_BACKCOLOR);
                        if (backColorAttrib != null)
                        {
                            backColor = Color.FromName(backColorAttrib.AsString());
                        }

                    }
                    else if (styleType == eStyleType.ImageStyle)
                    {
                        IExtendedAttribute bitmapPathAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_BMPPATH);
                        if (bitmapPathAttrib != null)
                        {
                            bitmapPath = bitmapPathAttrib.AsString();
                        }

                        IExtendedAttribute bitmapDisplayWidthAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_BMPDISPWIDTH);
                        if (bitmapDisplayWidthAttrib != null)
                        {
                            short.TryParse(bitmapDisplayWidthAttrib.AsString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out bitmapDisplayWidth);
                        }

                        IExtendedAttribute displayModeAttrib = currentStyleDefParam.GetAttribute(_ATTRIB_BMPDISPMODE);
                        if (displayModeAttrib != null)
                        {
                            bitmapPathDisplayMode = (eBitmapDisplayMode)Enum.Parse(typeof(eBitmapDisplayMode), displayModeAttrib.AsString());
                        }

                    }

                    StyleDefinitionSetting style = new StyleDefinitionSetting
                    {
                        StyleDefinationId = currentStyleDefParam.Id,
                        StyleType = styleType,
                        BackColor = backColor,
                        BitmapDisplayMode = bitmapPathDisplayMode,
                        BitmapDisplayWidth = bitmapDisplayWidth,
                        BitmapPath = bitmapPath,
                        Bold = fontBold,
                        FontColor = fontColor,
                        FontName = fontName,
                        FontSize = fontSize,
                        Italic = fontItalic
                    };

                    if (stylesSetting.DefinitionSettings.ContainsKey(style.StyleDefinationId))
                    {
                        stylesSetting.DefinitionSettings.Remove(style.StyleDefinationId);
                    }

                    stylesSetting.DefinitionSettings.Add(style.StyleDefinationId, style);

                }
            }
        }

        /// <summary>
        /// Gets the filter settings.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private UiResponseMessage GetFilterSettings(UiRequestMessage request)
        {
            // Prepare the configuration name
            string configName = ((GetFilterSettingsRequest)request).RootConfigName + _CONFIG_FILTERS;
            string clientOwnerId = ((GetFilterSettingsRequest)request).ClientOwnerId;

            IDictionary<string, IList<FilterSetting>> filterSettings = this.GetFilterSettings(configName, clientOwnerId);
            return new GetFilterSettingsResponse(this.panelId) { FilterSettings = filterSettings };
        }

        /// <summary>
        /// Get the Filter Settings used in the treeview screen panel.
        /// </summary>
        /// <param name="configName">Config name of the Root configuration.</param>
        /// <param name="clientOwnerId">Specified unique id of the client owner.</param>
        /// <returns>Filter settings for the treeview panel.</returns>
        protected IDictionary<string, IList<FilterSetting>> GetFilterSettings(string configName, string clientOwnerId)
        {
            Dictionary<string, IList<FilterSetting>> filters = new Dictionary<string, IList<FilterSetting>>();

            // Get the treeview configurations available with the corrosponding device
            IParametersManagerPort configurationPMPort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clientOwnerId) &&
                this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort != null)
            {
                configurationPMPort = this.TreeViewPanelConfigurations[clientOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (configurationPMPort != null)
            {
                this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    IConfiguration filterConfigs = this._model.GetConfiguration(configName);
                    if (filterConfigs != null)
                    {
                        // Each one has to be one Filter setting
                        IList<IParameter> filterSettings = filterConfigs.GetParameters();
                        if (filterSettings != null)
                        {
                            foreach (IParameter currentParam in filterSettings)
                            {
                                // Retrieve the values present in the parameter attributes
                                StringAttribute linkId = (StringAttribute)currentParam.GetAttribute(_ATTRIB_LINKID);
                                StringAttribute filterAttributeId = (StringAttribute)currentParam.GetAttribute(_ATTRIB_FILTERATTRIBUTEID);
                                StringAttribute filterValue = (StringAttribute)currentParam.GetAttribute(_ATTRIB_FILTERVALUE);

                                if (linkId != null && filterAttributeId != null && filterValue != null)
                                {
                                    IList<FilterSetting> settings = null;

                                    // Add a id for the Key, if not added
                                    if (filters.ContainsKey(linkId.Value))
                                    {
                                        settings = filters[linkId.Value];
                                    }
                                    else
                                    {
                                        settings = new List<FilterSetting>();
                                    }
                                    string filterAttribValue = filterAttributeId.Value;
                                    if ((filterAttribValue == "Modified") && (!_systemDevice.IsPS3FDT()))
                                    {
                                        filterAttribValue = "ModifiedCV";
                                    }

                                    FilterSetting settingItem = new FilterSetting(linkId.Value, filterAttribValue, filterValue.Value);
                                    if (!settings.Contains(settingItem))
                                    {
                                        settings.Add(settingItem);
                                    }
                                    // Update the settings for the corrosponding tab id.
                                    filters[linkId.Value] = settings;
                                }
                            }
                        }


                    }
                }
            }

            return filters;
        }

        /// <summary>
        /// Gets the Linkage present between all the elements of the treeview.
        /// </summary>
        /// <param name="request">Request to get the Link Settings.</param> 
        /// <returns>Linkage settings for the treeview panel.</returns>
        private UiResponseMessage GetLinkSettings(UiRequestMessage request)
        {
            IDictionary<string, IList<string>> nodesRepresentationAvailabilities;

            // Prepare the configuration name
            string configName = ((GetLinkSettingsRequest)request).RootConfigName + _CONFIG_LINKS;
            string clientOwnerId = ((GetLinkSettingsRequest)request).ClientOwnerId;

            IDictionary<string, LinkSetting> linkSettings =
                this.GetLinkSettings(configName, clientOwnerId, out nodesRepresentationAvailabilities);
            GetLinkSettingsResponse respone = new GetLinkSettingsResponse(this.panelId) {LinkSettings = linkSettings};
            respone.NodesRepresentationAvailabilities = nodesRepresentationAvailabilities;
            return respone;
        }

        /// <summary>
        /// Gets the Linkage present between all the elements of the treeview.
        /// </summary>
        /// <param name="configName">Taken as input.</param>
        /// <param name="clinetOwnerId">Specified unique id of the client owner.</param>
        /// <param name="nodesRepresentationAvailabilities">Link  settings for the treeview panel.</param>
        /// <returns>Link between all the elements of the treeview.</returns>
        protected IDictionary<string, LinkSetting> GetLinkSettings(string configName, string clinetOwnerId,
           out IDictionary<string, IList<string>> nodesRepresentationAvailabilities)
        {
            string tabId = "";
            string representationId = "";
            string treeviewStructIdOrNodeId = "";
            string dataSourceId = "";
            string dataSourceLabel = "";
            string panelId = "";

            Dictionary<string, LinkSetting> linkSettings = new Dictionary<string, LinkSetting>();
            nodesRepresentationAvailabilities = new Dictionary<string, IList<string>>();

            // Get the treeview configurations available with the corrosponding device
            IParametersManagerPort configurationPMPort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clinetOwnerId) &&
                this.TreeViewPanelConfigurations[clinetOwnerId].ConfigurationPMPort != null)
            {
                configurationPMPort = this.TreeViewPanelConfigurations[clinetOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (configurationPMPort != null)
            {
                this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    IConfiguration linkConfigurations = this._model.GetConfiguration(configName);
                    if (linkConfigurations != null)
                    {
                        // Each one has to be one LinkSettigns
                        IList<IParameter> links = linkConfigurations.GetParameters();
                        if (links != null)
                        {
                            foreach (IParameter currentParam in links)
                            {
                                // Retrieve the values present in the parameter attributes
                                StringAttribute tabIdAttrib = (StringAttribute)currentParam.GetAttribute(_ATTRIB_TABID);
                                if (tabIdAttrib != null)
                                {
                                    tabId = tabIdAttrib.Value;
                                }
                                StringAttribute representationIdAttrib = (StringAttribute)currentParam.GetAttribute(_ATTRIB_REPRESENTATIONID);
                                if (representationIdAttrib != null)
                                {
                                    representationId = representationIdAttrib.Value;
                                }
                                StringAttribute treeviewNodeIdAttrib = (StringAttribute)currentParam.GetAttribute(_ATTRIB_TREEVIEWSTRUCTNODEID);
                                if (treeviewNodeIdAttrib != null)
                                {
                                    treeviewStructIdOrNodeId = treeviewNodeIdAttrib.Value;
                                }
                                StringAttribute dataSourceIdAttrib = (StringAttribute)currentParam.GetAttribute(_ATTRIB_DATASOURCEID);
                                if (dataSourceIdAttrib != null)
                                {
                                    dataSourceId = dataSourceIdAttrib.Value;
                                }
                                IExtendedAttribute dataSourceLabelAttrib = currentParam.GetAttribute(_ATTRIB_DATASOURCELABEL);
                                if (dataSourceLabelAttrib != null)
                                {
                                    dataSourceLabel = dataSourceLabelAttrib.AsString();
                                }
                                StringAttribute panelIdAttrib = (StringAttribute)currentParam.GetAttribute(_ATTRIB_PANELID);
                                if (panelIdAttrib != null)
                                {
                                    panelId = panelIdAttrib.Value;
                                }

                                // Update the key information
                                string key = representationId + "#" + tabId + "#" + treeviewStructIdOrNodeId;

                                if (!linkSettings.ContainsKey(key))
                                {
                                    
                                    LinkSetting linkSetting = new LinkSetting()
                                    {
                                        ClientOwnerId = clinetOwnerId,
                                        DataSourceId = dataSourceId,
                                        DataSourceLabelAttrValue = dataSourceLabel,
                                        Id = currentParam.Id,
                                        PanelId = panelId,
                                        RepresentationId = representationId,
                                        TabId = tabId,
                                        TreeViewStructureNodeId = treeviewStructIdOrNodeId
                                    };

                                    linkSettings.Add(key, linkSetting);

                                    // Populate the node representation availability mapping
                                    IList<string> representationAvailabilites = null;
                                    if (!nodesRepresentationAvailabilities.ContainsKey(treeviewStructIdOrNodeId))
                                    {
                                        representationAvailabilites = new List<string>();
                                        nodesRepresentationAvailabilities.Add(treeviewStructIdOrNodeId, representationAvailabilites);
                                    }
                                    else
                                    {
                                        representationAvailabilites = nodesRepresentationAvailabilities[treeviewStructIdOrNodeId];
                                    }
                                    representationAvailabilites.Add(representationId);
                                }
                            }
                        }


                    }
                }
            }

            return linkSettings;

        }

        /// <summary>
        /// Gets the Tab settings for the Treeview panel.
        /// </summary>
        /// <param name="request">Input request for the tabs.</param>
        /// <returns>Tab settings.</returns>
        private UiResponseMessage GetTabSettings(UiRequestMessage request)
        {
            // Prepare the configuration name
            string configName = ((GetTabSettingsRequest)request).RootConfigName + _CONFIG_TABS;
            string clientOwnerId = ((GetTabSettingsRequest)request).ClientOwnerId;

            IDictionary<string, TabSetting> tabSettings = this.GetTabSettings(configName, clientOwnerId);
            return new GetTabSettingsResponse(this.panelId) { TabSettings = tabSettings };
        }

        /// <summary>
        /// Gets the list of tabs configured for the treeview panel.
        /// </summary>
        /// <param name="configName">Config name of the Root configuration.</param>
        /// <param name="clinetOwnerId">Specified unique id of the client owner.</param>
        /// <returns>List of tabs for the treeview panel.</returns>
        protected IDictionary<string, TabSetting> GetTabSettings(string configName, string clinetOwnerId)
        {
          ushort tabOrder = 0;
          string tabLabelValue = "";
          System.Collections.Generic.Dictionary<string, TabSetting> tabsettings = new System.Collections.Generic.Dictionary<string, TabSetting>();

          // Get the treeview configurations available with the corrosponding device
          ParametersManager.Architecture.IParametersManagerPort configurationPMPort = null;

          if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clinetOwnerId) &&
                this.TreeViewPanelConfigurations[clinetOwnerId].ConfigurationPMPort != null)
          {
            configurationPMPort = this.TreeViewPanelConfigurations[clinetOwnerId].ConfigurationPMPort as ParametersManager.Architecture.IParametersManagerPort;
          }

          if (configurationPMPort != null)
          {
            this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
            if (this._model != null)
            {
              IConfiguration tabconfigs = this._model.GetConfiguration(configName);
              if (tabconfigs != null)
              {
                // Each one has to be one tab
                IList<IParameter> tabParams = tabconfigs.GetParameters();
                if (tabParams != null)
                {
                  foreach (IParameter currentParam in tabParams)
                  {
                    // Retrieve label, tool tip and order attribute. Display specific
                    UInt16Attribute orderAttrib = (UInt16Attribute)currentParam.GetAttribute(_ORDER_ATTRIB);
                    if (orderAttrib != null)
                        {
              ushort.TryParse(orderAttrib.AsString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out tabOrder);
                        }

                    IExtendedAttribute labelAttrib = currentParam.GetAttribute(_ATTRIB_LABEL);
                    if (labelAttrib != null)
                    {
                      tabLabelValue = labelAttrib.AsString();
                    }

                    IExtendedAttribute tooltipValue = currentParam.GetAttribute(_TOOLTIP_ATTRIB);
                    string tabTooltipValue = "";
                    if (tooltipValue != null)
                    {
                      tabTooltipValue = tooltipValue.AsString();
                    }

                    // Retrieve the treeview background image attribute
                    StringAttribute treeviewBackgroundImageAttrib = (StringAttribute)currentParam.GetAttribute(_TREEVIEW_BACKGROUND_IMAGE_ATTRIB);
                    string imagePath = "";
                    if (treeviewBackgroundImageAttrib != null)
                    {
                      imagePath = treeviewBackgroundImageAttrib.Value;
                    }

                    // Retrieve the selected tab attribute value which is a default setting while initializing the screen
                    BooleanAttribute selectTabAttrib = (BooleanAttribute)currentParam.GetAttribute(_SELECTED_ATTRIB);
                    bool isDefaultselected = false;
                    if (selectTabAttrib != null)
                    {
                      isDefaultselected = selectTabAttrib.Value;
                    }

                    // Update the tab configurations read from the .xml file
                    TabSetting tabSetting = new TabSetting()
                    {
                      DefaultSelected = isDefaultselected,
                      Id = currentParam.Id,
                      LabelAttrValue = tabLabelValue,
                      Order = tabOrder,
                      TooltipAttrValue = tabTooltipValue,
                      TreeViewBackgroundImage = imagePath
                    };

                    tabsettings.Add(currentParam.Id, tabSetting);

                  }
                }

              }
            }
          }

          return tabsettings;
        }

        /// <summary>
        /// Gets the representation settings for the treeview.
        /// </summary>
        /// <param name="request">Instance of the GetRepresentationSettingsRequest.</param>
        /// <returns>Representation settings for the treeview panel.</returns>
        private UiResponseMessage GetRepresentationSettings(UiRequestMessage request)
        {
            // Prepare the configuration name
            string configName = ((GetRepresentationSettingsRequest)request).RootConfigName + _CONFIG_REPRESENTATIONS;
            string clientOwnerId = ((GetRepresentationSettingsRequest)request).ClientOwnerId;

            IDictionary<string, RepresentationSetting> representationSettings = this.GetRepresentationSettings(configName, clientOwnerId);
            return new GetRepresentationSettingsResponse(this.panelId) { RepresentationSettings = representationSettings };
        }

        /// <summary>
        /// Gets the representation settings configured for the treeview.
        /// </summary>
        /// <param name="configName">Configuration name.</param>
        /// <param name="clinetOwnerId">Specified unique id of the client owner.</param>
        /// <returns>List of representations settings configured for the treeview panel.</returns>
        protected IDictionary<string, RepresentationSetting> GetRepresentationSettings(string configName, string clinetOwnerId)
        {
            Dictionary<string, RepresentationSetting> representationsettings = new Dictionary<string, RepresentationSetting>();

            // Get the treeview configurations available with the corrosponding device
            IParametersManagerPort configurationPMPort = null;

            if (this.TreeViewPanelConfigurations != null && this.TreeViewPanelConfigurations.ContainsKey(clinetOwnerId) &&
                this.TreeViewPanelConfigurations[clinetOwnerId].ConfigurationPMPort != null)
            {
                configurationPMPort = this.TreeViewPanelConfigurations[clinetOwnerId].ConfigurationPMPort as IParametersManagerPort;
            }

            if (configurationPMPort != null)
            {
                this._model = configurationPMPort.GetModel(_EXTRA_DATA_PM);
                if (this._model != null)
                {
                    IConfiguration representationConfigs = this._model.GetConfiguration(configName);
                    if (representationConfigs != null)
                    {
                        // Each one has to be one representation
                        IList<IParameter> representations = representationConfigs.GetParameters();
                        if (representations != null)
                        {
                            foreach (IParameter currentParam in representations)
                            {
                                // Retrieve bitmap and label.
                                IExtendedAttribute bitmapAttrib = currentParam.GetAttribute(_ATTRIB_BITMAPFILENAME);
                                string representationImagePath = "";
                                if (bitmapAttrib != null)
                                {
                                    representationImagePath = bitmapAttrib.AsString(); ;
                                }

                                IExtendedAttribute labelAttrib = currentParam.GetAttribute(_ATTRIB_LABEL);
                                string representationLabelAttrValue = "";
                                if (labelAttrib != null)
                                {
                                    representationLabelAttrValue = labelAttrib.AsString();
                                }


                                RepresentationSetting setting = new RepresentationSetting(currentParam.Id, representationLabelAttrValue, representationImagePath);

                                representationsettings.Add(currentParam.Id, setting);
                            }
                        }


                    }
                }
            }

            return representationsettings;
        }
        #endregion Public Methods

        /// <summary>
        /// Initializes the 'Presenter'. Get the system kernel reference
        /// </summary>
        /// <param name="panelId">Interface Id of the Panel/HBox, corrosponding to the fully qualified path</param>
        /// <returns>Indicates whether the Screen Presenter is properly initialized</returns>
        public override bool InitializePresenter(string panelId)
        {
            bool isPresenterInitialized = false;

            if (!string.IsNullOrEmpty(panelId))
            {
                this.panelId = panelId;

                // Get an instance of the Environment parameter manager
                if (this.kernel != null)
                {
                    this.envPm = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(this.kernel.DomainId + _EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH);

                    // Get an instance of the System device
                    this._systemDevice = (SystemDevice.ISystemDevice)this.kernel.ElementsProvider.GetElement<RENLAVO.SysDev.Architecture.DeviceBrick>(this.kernel.DomainId + _SYSTEM_DEVICE_MODULE);
                }

                // Load the static panel configurations
                this.LoadPanelConfigurations();

                // Process and prepare the Panel configurations - Tab, FilterLinks, and Visibility links collection.
                IDictionary<string, TreeViewScreenPanelSetting> treeviewScreenPanelSettings = this.PrepareTreeViewPanelSettinsCollection();

                // Notify the HMI Supported situations / devices and modules...
                this.NotifyHMIEventOccured(new HMIEventMessage[] {
                                new HMIEventMessage (this.panelId, "SUPPORTED_DEVICES_AND_MODULES", new object[]{this.SupportedDevicesAndModules, treeviewScreenPanelSettings})}, false);

                activeTab = envPm.parameterManagerPort.GetAttribute(ActiveTabPath);
                if (activeTab != null)
                {
                    activeTab.ValueChanged += OnActiveTabValueChanged;
                }

                this.isPresenterInitialized = isPresenterInitialized = true;
            }


            return isPresenterInitialized;
        }

        private void OnActiveTabValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            if (_baseTabPage != null && _baseTabPage.Equals(activeTab.AsString()) && _activeTabActiveNode.ContainsKey(_baseTabPage))
            {
                string lastKnownActiveNode = _activeTabActiveNode[_baseTabPage];

                if (envPm != null)
                {
                    // Restore the last known active node of the tab.
                    ParametersManager.Valorizations.Attributes.IAttribute activeNode = (ParametersManager.Valorizations.Attributes.IAttribute)envPm.GetElement(ActiveNodePath);
                    if (activeNode != null)
                    {
                        activeNode.ChangeFrom(this, lastKnownActiveNode);
                    }
                }
            }
        }

        /// <summary>
        /// Prepare the Treeview panel settings from the panel configurations
        /// </summary>
        /// <returns> Returns the collection of the treeview panel settings.</returns>
        private IDictionary<string, TreeViewScreenPanelSetting> PrepareTreeViewPanelSettinsCollection()
        {
            IDictionary<string, TreeViewScreenPanelSetting> treeviewScreenPanelSettings = new Dictionary<string, TreeViewScreenPanelSetting>();

            foreach (string currentDevModule in this.TreeViewPanelConfigurations.Keys)
            {
                treeviewScreenPanelSettings[currentDevModule] = new TreeViewScreenPanelSetting()
                                                                    {
                                                                        RepresentationsSettings = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.RepresentationsSettings,
                                                                        FilterSettings = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.FilterSettings,
                                                                        TabSettings = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.TabSettings,
                                                                        LinksSettings = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.LinksSettings,
                                                                        NodesRepresentationAvailabilities = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.NodesRepresentationAvailabilities,
                                                                        TreeViewStructureTabLinks = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.TreeViewStructureTabLinks,
                                                                        TreeViewStylesSettings = this.TreeViewPanelConfigurations[currentDevModule].TreeViewScreenPanelConfiguration.TreeViewStylesSettings
                                                                    };
            }

            return treeviewScreenPanelSettings;
        }

        /// <summary>
        /// Releases the 'Presenter'
        /// </summary>
        /// <returns>Indicates if the Screen Presenter is properly release</returns>
        public override bool ReleasePresenter()
        {
            if (activeTab != null)
            {
                activeTab.ValueChanged -= OnActiveTabValueChanged;
            }
            _activeTabActiveNode.Clear();
            this.isPresenterInitialized = false;

            return true;
        }



        /// <summary>
        /// Load the static panel configurations
        /// </summary>
        protected abstract void LoadPanelConfigurations();

        /// <summary>
        /// Load the control panel configuration for the specific device and device modules.
        /// </summary>
        /// <param name="supportedDevicesAndModule">dev id</param>               
        protected abstract void LoadPanelConfigurations(string supportedDevicesAndModule);

        /// <summary>
        /// Unload the control panel configuration for the specific device and device modules.
        /// </summary>
        /// <param name="supportedDevicesAndModule">dev id</param>               
        protected abstract void UnloadPanelConfigurations(string supportedDevicesAndModule);

        #region Constants
        /// <summary>
        /// Contains the Extra Data path related to the model provider for ParametersManager
        /// </summary>
        private const string _EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";

        /// <summary>
        /// Contains the SystemDeviceModule
        /// </summary>
        private const string _SYSTEM_DEVICE_MODULE = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";

        /// <summary>
        /// Constant indicating the Representation root configuration.
        /// </summary>
        protected const string _CONFIG_REPRESENTATIONS = "Representations"; 

        /// <summary>
        /// Constant indicating the Tab root configuration.
        /// </summary>
        protected const string _CONFIG_TABS = "Tabs"; 

        /// <summary>
        /// Constant indicating the Link root configuration.
        /// </summary>
        protected const string _CONFIG_LINKS = "Links"; 

        /// <summary>
        /// Constant indicating the Filter root configuration.
        /// </summary>
        protected const string _CONFIG_FILTERS = "Filters"; 

        /// <summary>
        /// Constant indicating the Treeview structure tab links root configuration.
        /// </summary>
        protected const string _CONFIG_TREEVIEWSTRUCTURETABLINKS = "TreeViewStructureTabLinks"; 

        /// <summary>
        /// Constant indicating the Treeview Styles root configuration.
        /// </summary>
        protected  const string _CONFIG_TREEVIEWSTYLES = "TreeViewStyles"; 

        /// <summary>
        /// Constant indicating the Style Definition sub configuration.
        /// </summary>
        private const string _SUBCONFIG_STYLES = "Styles"; 

        /// <summary>
        /// Constant indicating the Style Application sub configuration.
        /// </summary>
        private const string _SUBCONFIG_STYLESAPPLICATIONS = "StylesApplications";

        #region Representation Settings Model
        /// <summary>
        /// Attribute indicating the bitmapFileName.
        /// </summary>
        private const string _ATTRIB_BITMAPFILENAME = "bitmapFileName";

        /// <summary>
        /// Attribute indicating the label.
        /// </summary>
        private const string _ATTRIB_LABEL = "label";
        #endregion Representation Settings Model

        #region Tab Settings Model
        /// <summary>
        /// Attribute indicating the ExtraDataPM.
        /// </summary>       
        private const string _EXTRA_DATA_PM = "ExtraDataPM";

        /// <summary>
        /// Attribute indicating the order attribute.
        /// </summary>
        private const string _ORDER_ATTRIB = "order";

        /// <summary>
        /// Attribute indicating the label attribute.
        /// </summary>
        private const string _LABEL_ATTRIB = "label";

        /// <summary>
        /// Attribute indicating the tooltip attribute.
        /// </summary>
        private const string _TOOLTIP_ATTRIB = "tooltip";

        /// <summary>
        /// Attribute indicating the background image attribute.
        /// </summary>
        private const string _TREEVIEW_BACKGROUND_IMAGE_ATTRIB = "treeViewBackgroundImage";

        /// <summary>
        /// Attribute indicating the selected attribute
        /// </summary>
        private const string _SELECTED_ATTRIB = "Selected";
        #endregion

        #region Link Settings Model
        /// <summary>
        /// Attribute indicating the tabId.
        /// </summary>
        private const string _ATTRIB_TABID = "tabId";

        /// <summary>
        /// Attribute indicating the representationId.
        /// </summary>
        private const string _ATTRIB_REPRESENTATIONID = "representationId";

        /// <summary>
        /// Attribute indicating the treeViewStructureNodeId.
        /// </summary>
        private const string _ATTRIB_TREEVIEWSTRUCTNODEID = "treeViewStructureNodeId";

        /// <summary>
        /// Attribute indicating the dataSourceId.
        /// </summary>
        private const string _ATTRIB_DATASOURCEID = "dataSourceId";

        /// <summary>
        /// Attribute indicating the dataSourceLabel.
        /// </summary>
        private const string _ATTRIB_DATASOURCELABEL = "dataSourceLabel";

        /// <summary>
        /// Attribute indicating the panelId.
        /// </summary>
        private const string _ATTRIB_PANELID = "panelId";

        /// <summary>
        /// Attribute indicating the linkId.
        /// </summary>
        private const string _ATTRIB_LINKID = "linkId";

        /// <summary>
        /// Attribute indicating the link filter attribute Id.
        /// </summary>
        private const string _ATTRIB_FILTERATTRIBUTEID = "filterAttribute";

        /// <summary>
        /// Attribute indicating the link filter value.
        /// </summary>
        private const string _ATTRIB_FILTERVALUE = "filterValue";
        #endregion Link Settings Model

        #region Style Settings Model
        /// <summary>
        /// Separator to form a key id
        /// </summary>
        private const string _SUBCONFIGID_SEPARATOR = ".";

        /// <summary>
        /// Attribute indicating the style StylePropertyValue.
        /// </summary>
        private const string _ATTRIB_STYLEPROPVALUE = "StylePropertyValue";

        /// <summary>
        /// Attribute indicating the StyleElementValue.
        /// </summary>
        private const string _ATTRIB_STYLEELEMVALUE = "StyleElementValue";

        /// <summary>
        /// Attribute indicating the StyleId.
        /// </summary>
        private const string _ATTRIB_STYLEID = "StyleId";

        /// <summary>
        /// Attribute indicating the ColumnId.
        /// </summary>
        private const string _ATTRIB_COLUMNID = "ColumnId";

        /// <summary>
        /// Attribute indicating the GroupBarId.
        /// </summary>
        private const string _ATTRIB_GROUPBARID = "GroupBarId";

        /// <summary>
        /// Attribute indicating the NodeId.
        /// </summary>
        private const string _ATTRIB_NODEID = "NodeId";

        /// <summary>
        /// Attribute indicating the AreaNumber.
        /// </summary>
        private const string _ATTRIB_AREANUMBER = "AreaNumber";

        /// <summary>
        /// Attribute indicating the fontName.
        /// </summary>
        private const string _ATTRIB_FONTNAME = "FontName";

        /// <summary>
        /// Attribute indicating the font bold.
        /// </summary>
        private const string _ATTRIB_BOLD = "Bold";

        /// <summary>
        /// Attribute indicating the font italic.
        /// </summary>
        private const string _ATTRIB_ITALIC = "Italic";

        /// <summary>
        /// Attribute indicating the font size.
        /// </summary>
        private const string _ATTRIB_FONTSIZE = "FontSize";

        /// <summary>
        /// Attribute indicating the font color.
        /// </summary>
        private const string _ATTRIB_FONTCOLOR = "FontColor";

        /// <summary>
        /// Attribute indicating the back color.
        /// </summary>
        private const string _ATTRIB_BACKCOLOR = "BackColor";

        /// <summary>
        /// Attribute indicating the bitmap path.
        /// </summary>
        private const string _ATTRIB_BMPPATH = "BmpPath";

        /// <summary>
        /// Attribute indicating the bitmap display width.
        /// </summary>
        private const string _ATTRIB_BMPDISPWIDTH = "BmpDisplayWidth";

        /// <summary>
        /// Attribute indicating the bitmap display mode.
        /// </summary>
        private const string _ATTRIB_BMPDISPMODE = "BmpDisplayMode";

        /// <summary>
        /// Attribute indicating the treeview structure id.
        /// </summary>
        private const string _ATTRIB_TREEVIEWSTRUCTID = "treeViewStructureId";

        /// <summary>
        /// Indicating Area
        /// </summary>
        private const string _AREA = "area";

        /// <summary>
        /// Constant Indicating the placeholder for the argument %1 for area.
        /// </summary>
        private const string _AREA_X_ARG = "%1";

        /// <summary>
        /// Attribute indicating the area type attribute.
        /// </summary>
        private const string _ATTRIB_AREATYPE = "area%1Type";

        /// <summary>
        /// Attribute indicating area value.
        /// </summary>
        private const string _ATTRIB_AREAVALUE = "area%1Value";

        /// <summary>
        /// Attribute indicating style element path.
        /// </summary>
        private const string _ATTRIB_STYLEELEMPATH = "area%1StyleElementPath";
        #endregion Style Settings Model

        #region Treeview structure tabs Settings Model
        /// <summary>
        /// Attribute indicating the nodeType.
        /// </summary>
        private const string _ATTRIB_NODETYPE = "nodeType";

        /// <summary>
        /// Attribute indicating the multi-select flag.
        /// </summary>
        private const string _ATTRIB_MULTISELECT = "MultiSelection";

        /// <summary>
        /// Attribute indicating the node selectable flag.
        /// </summary>
        private const string _ATTRIB_SELECTABLE = "Selectable";               

        /// <summary>
        /// Attribute indicating the node selected flag.
        /// </summary>
        private const string _ATTRIB_SELECTED = "Selected";

        /// <summary>
        /// Attribute indicating the visibility flag.
        /// </summary>
        private const string _ATTRIB_VISIBILITY = "Visibility";

        /// <summary>
        /// Attribute indicating the expanded flag.
        /// </summary>
        private const string _ATTRIB_EXPANDED = "Expanded";

        /// <summary>
        /// Attribute indicating the drag allowed flag.
        /// </summary>
        private const string _ATTRIB_DRAGALLOWED = "DragAllowed";

        /// <summary>
        /// Default parameter group in ParametersManager model used for device parameters
        /// </summary>
        private const string _DEFAULT_DEVICE_PARAMETER_MODEL_ID = "DeviceParameters";

        /// <summary>
        /// Contains the HiddenElementType attribute type.
        /// </summary>
        private const string _HIDDEN_ELEMENT_TYPE_ID = "HiddenElementType";

        /// <summary>
        /// Constains the HiddenElementAttribute's attribute type.
        /// </summary>
        private const string _HIDDEN_ELEMENT_ATTRIBUTE_NAME_ID = "HiddenElementAttributeName";

        /// <summary>
        /// Contains the HiddenElementName attribute type
        /// </summary>
        private const string _HIDDEN_ELEMENT_NAME_ID = "HiddenElementName";
        #endregion Treeview structure tabs Settings Model

        /// <summary>
        /// Contains the index at which the area starts.
        /// </summary>
        private const int _FIRST_AREA_INDEX = 1;

        /// <summary>
        /// Contains maximum supported areas for customization.
        /// </summary>
        private const int _MAX_AREA_COUNT = 6;
        #endregion Constants

        #region fields
        private const string ActiveTabPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";
        private const string ActiveNodePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveNode";
        private string _baseTabPage;
        private SystemDevice.ISystemDevice _systemDevice;
        private ParametersManagerBrick envPm;
        private IParametersManagerPort _extraDataParameterModel;
        protected ParametersManager.Valorizations.Model.IModel _model;
        private IAttribute activeTab;
        #endregion fields

        #region Private Fields
        /// <summary>
        /// Indicates whether the presenter is initialized.
        /// </summary>
        private bool isPresenterInitialized;
        #endregion Private Fields
    }
}

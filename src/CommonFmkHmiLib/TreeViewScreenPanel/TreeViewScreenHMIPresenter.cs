/*
 * Keeps a tree-view screen panel in step with configurations that client owners register and
 * unregister, and links the selected tree node to the functional panel that shows its data.
 * Incoming HMI events either apply a configuration at once, when the screen is displayed, or queue
 * the owner id in pending lists that RegisterClientBasedOnOwners and UnregisterClientBasedOnOwners
 * later drain. Applying a configuration pushes representations, tabs, tree structures and styles
 * into the panel and records which tabs and representations each owner contributed, so that
 * unregistering can release them again. Selecting a node recomputes which representation modes are
 * available, picks one, and resolves a link keyed by representation, tab and node to find the
 * associated panel. Settings, link visibility, tree nodes and sub-groups are fetched through
 * synchronous request/response round trips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.FunctionalPanel;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.DataObjects.ExtPSTreeView;
using GUILibraryInterfaces.DataObjects.TreeViewScreenPanel;
using FilterSetting = ExtGUILibrary.Panels.TreeViewScreenPanelSettings.FilterSetting;


namespace CommonFmkHmiLib.TreeViewScreenPanel {
    /// <summary>
    /// Presenter for a TreeViewScreenPanel. It relies on the HMIPresenter base for panelId and
    /// SendRequestsSync, and keeps nearly all of its state in dictionaries keyed by client owner
    /// id.
    /// </summary>
    public class TreeViewScreenHMIPresenter
        : HMIPresenter
    {
        /// <summary>
        /// Event names that SetMessagesFromExternal compares against HmiEvent to route register and
        /// unregister requests.
        /// </summary>
        protected const string _REGISTER_CLIENT = "REGISTER_CLIENT";
        protected const string _UNREGISTER_CLIENT = "UNREGISTER_CLIENT";
        private const string _DATA_SOURCE_PMPORT_MODELID = "DATA_SOURCE_PMPORT_MODELID";
        /// <summary>
        /// Property on the associated functional panel that InitializePanelData fills with the
        /// selected LinkSetting.
        /// </summary>
        private const string _DATA_SOURCE_DATASET = "DATA_SOURCE_DATASET";
        private const string _DTM_THREADING_MODEL = "DTM_THREADING_MODEL";
        /// <summary>
        /// Property on the associated functional panel that InitializeFilterData fills with the
        /// attribute-to-value filters of the selected link.
        /// </summary>
        private const string _DATA_SOURCE_FILTERSET = "DATA_SOURCE_FILTERSET";
        private const string _LOAD_GRID_CONFIG_AND_DATA = "LOAD_GRID_CONFIG_AND_DATA";
        private const string _POPULATE_GRID = "POPULATE_GRID";
        /// <summary>
        /// The view this presenter drives; it is assigned once in the constructor, and every UI
        /// change goes through it.
        /// </summary>
        private readonly TreeViewScreenPanel _hmiPanel = null;
        /// <summary>
        /// Remembers, per selected node id, the representation mode last chosen for it, so
        /// revisiting a node can restore that mode unless the caller asks for a fresh choice.
        /// </summary>
        private Dictionary<string, string> lastSelectedRepresentationMode = new Dictionary<string, string>();
        /// <summary>
        /// Set to every non-empty id passed to RegisterClient, even when nothing is applied;
        /// LinkNodeVisibilitySettings sends it as the owner of the request.
        /// </summary>
        private string _activeClientOwnerId = null;
        /// <summary>
        /// Owners whose configuration has been applied, in registration order; lookups walk it
        /// backwards, so an owner loaded later overrides an earlier one that defines the same key.
        /// </summary>
        private IList<string> _loadedClientOwnerIds = null;
        /// <summary>
        /// Owners waiting to be registered; it is replaced wholesale by the
        /// SUPPORTED_DEVICES_AND_MODULES event and by CheckAndLoadRegisteredDeviceModules, and
        /// appended to while the screen is not displayed.
        /// </summary>
        private IList<string> _deviceAndModulesToRegister = null;
        /// <summary>
        /// Owners waiting to be unregistered; it is filled only while the screen is not displayed.
        /// </summary>
        private IList<string> _deviceAndModulesToUnregister = null;
        /// <summary>
        /// Configuration per owner id; it holds both applied and not-yet-applied configurations,
        /// and a configuration counts as applied only once its owner id also appears in
        /// _loadedClientOwnerIds.
        /// </summary>
        private IDictionary<string, TreeViewScreenPanelSetting> _loadedTreeViewScreenPanelConfigs;
        /// <summary>
        /// Tab ids that the panel accepted for each owner; ReleasePanelByOwner uses it to tear
        /// those tabs down again.
        /// </summary>
        private readonly Dictionary<string, IList<string>> _treeViewTabsClientOwner;
        /// <summary>
        /// Every representation id seen in any applied configuration, without duplicates;
        /// UpdateRepresentationsModesAvailabilities resets each of them to unavailable before
        /// evaluating a node.
        /// </summary>
        private readonly List<string> _representationModes = null;
        /// <summary>
        /// Representation id to whether that mode is available for the currently selected node; it
        /// is sent to the panel after each recomputation.
        /// </summary>
        private IDictionary<string, bool> _representationModeAvailabilities = null;
        /// <summary>
        /// Representation ids each owner contributed, filled while its configuration is applied.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _representationClientOwners;
        /// <summary>
        /// Replaced by LoadLinksSettings with the map from the back-end response; exposed through
        /// NodesRepresentationAvailabilities.
        /// </summary>
        private IDictionary<string, IList<string>> _nodesRepresentationAvailabilities = null;
        /// <summary>
        /// Link of the last panel chosen with bSelectPanel set; it starts as an empty LinkSetting
        /// rather than null.
        /// </summary>
        private LinkSetting _selectedLinkSetting = null;
        private LinkSetting _previousLinkSetting = null;
        #region public/protected methods

        /// <summary>
        /// Applies a stored configuration for one owner and returns true only when
        /// UpdatePanelByOwner succeeds. It returns false for an empty id, for an owner that is
        /// already loaded (so repeated register events cannot duplicate tabs), and for an owner
        /// with no stored or a null configuration.
        /// </summary>
        private bool RegisterClient(string clientOwnerId) {
            bool bSuccess = false;
            if (!string.IsNullOrEmpty(clientOwnerId))
            {
                // The active owner changes before any check, so even a registration that applies
                // nothing makes this id the active one.
                _activeClientOwnerId = clientOwnerId;
                if (!_loadedClientOwnerIds.Contains(clientOwnerId) &&
                    _loadedTreeViewScreenPanelConfigs.ContainsKey(clientOwnerId))
                {
                    TreeViewScreenPanelSetting panelSetting = _loadedTreeViewScreenPanelConfigs[clientOwnerId];

                    // build and configure the panel
                    if (panelSetting != null && UpdatePanelByOwner(clientOwnerId, panelSetting))
                    {
                        //Update other fields only when the panel is updated successfully
                        if (!_loadedClientOwnerIds.Contains(clientOwnerId)) {
                            // The owner is recorded only after its panel content has been built,
                            // which is what makes later calls treat it as already loaded.
                            _loadedClientOwnerIds.Add(clientOwnerId);
                        }
                        bSuccess = true;
                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Pushes one owner's configuration into the panel in a fixed order: representations, tabs,
        /// ShowTabs, tree structures, styles, then the owner's panel list. It returns false only
        /// for an empty id or a null setting; results of the individual panel calls do not change
        /// the outcome.
        /// </summary>
        private bool UpdatePanelByOwner(string clientOwnId, TreeViewScreenPanelSetting panelSetting) {
            bool bSuccess = true;
            if (!string.IsNullOrEmpty(clientOwnId) && panelSetting != null)
            {
                if (panelSetting.RepresentationsSettings != null)
                {
                    // Each representation is registered in the history list, marked unavailable,
                    // attributed to this owner, and announced to the panel with its label and
                    // bitmap.
                    foreach (string representationId in panelSetting.RepresentationsSettings.Keys) {
                        RepresentationSetting representationSetting =
                            panelSetting.RepresentationsSettings[representationId];
                        
                        // Add to Representation Mode list in History
                        if (!_representationModes.Contains(representationId)) {
                            _representationModes.Add(representationId);
                        }
                        
                        // Add to show combobox representation mode
                        _representationModeAvailabilities[representationId] = false;
                        IList<string> reprClientOwners = null;
                        // The owner's list is created on first use and reused for later
                        // representations of the same owner.
                        if (!_representationClientOwners.ContainsKey(clientOwnId))
                        {
                            reprClientOwners = new List<string>();
                            _representationClientOwners.Add(clientOwnId, reprClientOwners);
                        } else {
                            reprClientOwners = _representationClientOwners[clientOwnId];
                        }
                        if (reprClientOwners != null) {
                            reprClientOwners.Add(representationId);
                        }

                        // Add representation tab
                        _hmiPanel.NotifyRepresentationAdded(representationId, representationSetting.LabelAttrValue,
                                                            representationSetting.BitmapFileNameAttrValue);
                    }
                }

                if (panelSetting.TabSettings != null)
                {
                    foreach (string tabSetting in panelSetting.TabSettings.Keys) {
                        TabSetting treeViewTab = panelSetting.TabSettings[tabSetting];
                        // Only tabs that the panel accepts are attributed to the owner, so
                        // ReleasePanelByOwner later touches only tabs that actually exist.
                        if (_hmiPanel.InitializeTreeViewTabs(tabSetting, treeViewTab))
                        {
                            IList<string> tabClientOwners = null;
                            if (!_treeViewTabsClientOwner.ContainsKey(clientOwnId))
                            {
                                tabClientOwners = new List<string>();
                                _treeViewTabsClientOwner.Add(clientOwnId, tabClientOwners);
                            } else {
                                tabClientOwners = _treeViewTabsClientOwner[clientOwnId];
                            }
                            if (tabClientOwners != null)
                                tabClientOwners.Add(tabSetting);
                        }
                    }
                }

                // Runs after all of this owner's tabs are initialized and before any tree
                // structure is pushed into them.
                _hmiPanel.ShowTabs();

                if (panelSetting.TreeViewStructureTabLinks != null)
                {
                    // A tab may carry several structure nodes; each is pushed together with the
                    // owner id, so ReleaseTreeViewNodes can remove them by owner later.
                    foreach (string tabId in panelSetting.TreeViewStructureTabLinks.Keys) {
                        foreach (TreeViewStructureNode treeViewNodeStructure in
                            panelSetting.TreeViewStructureTabLinks[tabId]) {
                            _hmiPanel.UpdateTreeViewStructure(clientOwnId, tabId, treeViewNodeStructure);
                        }
                    }
                }

                if (panelSetting.TreeViewStylesSettings != null)
                {
                    foreach (string tabId in panelSetting.TreeViewStylesSettings.Keys) {
                        StylesSetting treeViewStyle = panelSetting.TreeViewStylesSettings[tabId];
                        _hmiPanel.UpdateTreeViewStyles(tabId, treeViewStyle);
                    }
                }

                _hmiPanel.AddPanelListToClientOwner(clientOwnId);
            } else {
                bSuccess = false;
            }
            return bSuccess;
        }

        private TreeViewScreenPanelSetting LoadPanelConfiguration(string clientOwnerId) {
            return null;
        }

        /// <summary>
        /// Each Load*Settings method sends one request carrying the panel's RootConfigName and the
        /// owner id and returns the matching collection from the response. The empty default stays
        /// in place only when there is no response or the first response is of another type;
        /// otherwise the result is the response property viewed through an as cast to the
        /// dictionary type.
        /// </summary>
        private IDictionary<string, StylesSetting> LoadTreeViewStyles(string clientOwnId) {
            IDictionary<string, StylesSetting> treeViewStyles = new Dictionary<string, StylesSetting>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetStylesSettingsRequest(panelId)
            {
                RootConfigName = _hmiPanel.RootConfigName,
                ClientOwnerId = clientOwnId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0 &&
                responseMessages[0] is GetStylesSettingsResponse)
            {
                treeViewStyles =
                    ((GetStylesSettingsResponse)responseMessages[0]).StylesSettings as
                    IDictionary<string, StylesSetting>;
            }
            return treeViewStyles;
        }

        /// <summary>
        /// Same request pattern, returning the tree-view-to-tab link map for the owner.
        /// </summary>
        private IDictionary<string, string> LoadTreeViewStructureTabLinksSettings(string clientOwnId) {
            IDictionary<string, string> treeViewToTabLinks = new Dictionary<string, string>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetTreeViewStructureTabLinksRequest(panelId)
            {
                RootConfigName = _hmiPanel.RootConfigName,
                ClientOwnerId = clientOwnId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0 &&
                responseMessages[0] is GetTreeViewStructureTabLinksResponse)
            {
                treeViewToTabLinks =
                    ((GetTreeViewStructureTabLinksResponse)responseMessages[0]).TreeViewStructureTabLinks as
                    IDictionary<string, string>;
            }
            return treeViewToTabLinks;
        }

        /// <summary>
        /// Same request pattern, returning the filter lists keyed by link id for the owner.
        /// </summary>
        private IDictionary<string, List<FilterSetting>> LoadFilterSettings(string clientOwnId) {
            IDictionary<string, List<FilterSetting>> linksToFilters =
                new Dictionary<string, List<FilterSetting>>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetFilterSettingsRequest(panelId)
            {
                RootConfigName = _hmiPanel.RootConfigName,
                ClientOwnerId = clientOwnId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0 &&
                responseMessages[0] is GetFilterSettingsResponse)
            {
                linksToFilters =
                    ((GetFilterSettingsResponse)responseMessages[0]).FilterSettings as
                    IDictionary<string, List<FilterSetting>>;
            }
            return linksToFilters;
        }

        /// <summary>
        /// Same request pattern, returning the link settings; a matching response also has a side
        /// effect on _nodesRepresentationAvailabilities.
        /// </summary>
        private IDictionary<string, LinkSetting> LoadLinksSettings(string clientOwnId) {
            IDictionary<string, LinkSetting> treeViewTabLinks = new Dictionary<string, LinkSetting>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetLinkSettingsRequest(panelId)
            {
                RootConfigName = _hmiPanel.RootConfigName,
                ClientOwnerId = clientOwnId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0 &&
                responseMessages[0] is GetLinkSettingsResponse)
            {
                treeViewTabLinks =
                    ((GetLinkSettingsResponse)responseMessages[0]).LinkSettings as
                    IDictionary<string, LinkSetting>;
                // This replaces the presenter-wide map exposed by
                // NodesRepresentationAvailabilities, not the per-owner maps that
                // UpdateRepresentationsModesAvailabilities reads.
                _nodesRepresentationAvailabilities =
                    ((GetLinkSettingsResponse) responseMessages[0]).NodesRepresentationAvailabilities as
                    IDictionary<string, IList<string>>;
            }
            return treeViewTabLinks;
        }

        /// <summary>
        /// Same request pattern, returning the tab settings keyed by tab id for the owner.
        /// </summary>
        private IDictionary<string, TabSetting> LoadTabsSettings(string clientOwnId) {
            IDictionary<string, TabSetting> tabSettings = new Dictionary<string, TabSetting>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetTabSettingsRequest(panelId)
            {
                RootConfigName = _hmiPanel.RootConfigName,
                ClientOwnerId = clientOwnId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0 &&
                responseMessages[0] is GetTabSettingsResponse)
            {
                tabSettings =
                    ((GetTabSettingsResponse)responseMessages[0]).TabSettings as
                    IDictionary<string, TabSetting>;
            }
            return tabSettings;
        }

        /// <summary>
        /// Same request pattern, returning the representation settings keyed by representation id
        /// for the owner.
        /// </summary>
        private IDictionary<string, RepresentationSetting> LoadRepresentationsSettings(string clientOwnId) {
            IDictionary<string, RepresentationSetting> representationSettings =
                new Dictionary<string, RepresentationSetting>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetRepresentationSettingsRequest(panelId)
            {
                RootConfigName = _hmiPanel.RootConfigName,
                ClientOwnerId = clientOwnId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0 &&
                responseMessages[0] is GetRepresentationSettingsResponse)
            {
                representationSettings =
                    ((GetRepresentationSettingsResponse)responseMessages[0]).RepresentationSettings as
                    IDictionary<string, RepresentationSetting>;
            }
            return representationSettings;
        }

        /// <summary>
        /// Gives the associated functional panel the filters of the currently selected link. It
        /// does nothing for containers that are not FunctionalPanel, and it writes the property
        /// only when the panel reports support for it.
        /// </summary>
        public void InitializeFilterData(IPanelContainer associatedPanel)
        {
            FunctionalPanel functionalPanel = associatedPanel as FunctionalPanel;
            if (functionalPanel != null && SelectedLinkSetting != null)
            {
                bool filterSetSupported = functionalPanel.IsPropertySupported(_DATA_SOURCE_FILTERSET);
                // The result is null when no loaded owner defines filters for the selected link
                // id.
                IDictionary<string, string> nodeFilters = GetNodeFilterSettings(SelectedLinkSetting.Id);
                if (filterSetSupported)
                {
                    functionalPanel.UpdatePropertyValue(_DATA_SOURCE_FILTERSET, nodeFilters);
                }
                if (filterSetSupported)
                {
                    functionalPanel.UpdatePropertyValue(_DATA_SOURCE_FILTERSET, nodeFilters);
                }
            }
        }

        /// <summary>
        /// Hands the whole selected LinkSetting, rather than a single id, to the panel's dataset
        /// property, so it reflects the last call to GetAssociatedPanel that had bSelectPanel set.
        /// </summary>
        public void InitializePanelData(IPanelContainer associatedPanel)
        {
            FunctionalPanel functionalPanel = associatedPanel as FunctionalPanel;
            functionalPanel.UpdatePropertyValue(_DATA_SOURCE_DATASET, SelectedLinkSetting);
        }

        /// <summary>
        /// Builds an attribute-id-to-value map from the first filter list found for linkId,
        /// searching owners from the most recently loaded back. Example: with loaded owners [A, B]
        /// both defining filters for link L, B's list is used. Within that list a repeated
        /// attribute id keeps the last value. Returns null when linkId is empty or no owner has
        /// filters for it.
        /// </summary>
        protected IDictionary<string, string> GetNodeFilterSettings(string linkId)
        {
            IDictionary<string, string> nodeFilters = null;
            if (!string.IsNullOrEmpty(linkId) && _loadedClientOwnerIds != null &&
                _loadedTreeViewScreenPanelConfigs != null)
            {
                // Counts ol from Count down to 1 and reads index ol - 1, so the newest owner is
                // examined first.
                for (int ol = _loadedClientOwnerIds.Count; ol > 0; ol--) {
                    string clientOwnId = _loadedClientOwnerIds[ol - 1];

                    if (_loadedTreeViewScreenPanelConfigs.ContainsKey(clientOwnId))
                    {
                        TreeViewScreenPanelSetting treeViewScreenPanelSetting =
                            _loadedTreeViewScreenPanelConfigs[clientOwnId];
                        if (treeViewScreenPanelSetting.FilterSettings != null &&
                            treeViewScreenPanelSetting.FilterSettings.ContainsKey(linkId))
                        {
                            IList<FilterSetting> filterSettings = treeViewScreenPanelSetting.FilterSettings[linkId];
                            nodeFilters = new Dictionary<string, string>();
                            foreach (FilterSetting filterSetting in filterSettings)
                            {
                                nodeFilters[filterSetting.FilterAttributeId] = filterSetting.FilterValue;
                            }
                            // The search stops at the first owner that defines the link; older
                            // owners are never merged in.
                            break;
                        }
                    }
                }
            }
            return nodeFilters;
        }

        #endregion

        #region Presenter implementation

        /// <summary>
        /// The panel must be non-null because its PanelId is read for the base call. Every
        /// collection is created empty here, and the selected and previous links start as empty
        /// LinkSetting objects rather than null.
        /// </summary>
        public TreeViewScreenHMIPresenter(TreeViewScreenPanel panel)
            : base(panel.PanelId, panel) {
            _loadedClientOwnerIds = new List<string>();
            _deviceAndModulesToRegister = new List<string>();
            _deviceAndModulesToUnregister = new List<string>();
            _loadedTreeViewScreenPanelConfigs = new Dictionary<string, TreeViewScreenPanelSetting>();
            _treeViewTabsClientOwner = new Dictionary<string, IList<string>>();
            _representationModes = new List<string>();
            _representationModeAvailabilities = new Dictionary<string, bool>();
            _representationClientOwners = new Dictionary<string, IList<string>>();
            _nodesRepresentationAvailabilities = new Dictionary<string, IList<string>>();
            _selectedLinkSetting = new LinkSetting();
            _previousLinkSetting = new LinkSetting();
            _hmiPanel = panel;
        }

        /// <summary>
        /// Chooses between applying register and unregister events at once (true) and queuing them
        /// for the *BasedOnOwners methods (false); it is set from outside this class.
        /// </summary>
        public bool IsDisplayed { get; set; }

        /// <summary>
        /// Returns the live dictionary, so callers see and affect the presenter's own state.
        /// </summary>
        public IDictionary<string, TreeViewScreenPanelSetting> TreeViewScreenPanelConfigs
        {
            get { return _loadedTreeViewScreenPanelConfigs; }
        }

        /// <summary>
        /// The last non-empty id passed to RegisterClient.
        /// </summary>
        public string ActiveClientOwnerId
        {
            get { return _activeClientOwnerId; }
        }

        /// <summary>
        /// Returns the live list of applied owners in registration order.
        /// </summary>
        public IList<string> ClientOwnerIds
        {
            get { return _loadedClientOwnerIds; }
        }

        /// <summary>
        /// Updated by UpdateRepresentationsModesAvailabilities when it chooses a mode for a node,
        /// and settable from outside.
        /// </summary>
        public string CurrentRepresentationModeId { get; set; }

        /// <summary>
        /// Receives the old CurrentRepresentationModeId only when a new mode is picked from the
        /// availability list.
        /// </summary>
        public string PreviousRepresentationModeId { get; set; }

        /// <summary>
        /// Exposes the map last loaded by LoadLinksSettings or the empty map from the constructor.
        /// </summary>
        public IDictionary<string, IList<string>> NodesRepresentationAvailabilities
        {
            get { return _nodesRepresentationAvailabilities; }
        }

        /// <summary>
        /// The link recorded by the last selecting call to GetAssociatedPanel; InitializeFilterData
        /// and InitializePanelData read it.
        /// </summary>
        public LinkSetting SelectedLinkSetting
        {
            get { return _selectedLinkSetting; }
        }

        private void SetSupportedDevicesAndModules(IList<string> supportedDevicesAndModules)
        {

        }

        /// <summary>
        /// Chooses the representation mode for the node first and then resolves the panel for that
        /// mode, using treeViewName as the tab id. When no mode can be chosen the mode id is null
        /// and the inner overload returns null.
        /// </summary>
        public IPanelContainer GetAssociatedPanel(bool bUpdateCurrentReprModeId, string treeViewName, string selectedNodeId, bool bSelectPanel)
        {
            string reprModeId = UpdateRepresentationsModesAvailabilities(selectedNodeId, bUpdateCurrentReprModeId);
            return GetAssociatedPanel(reprModeId, treeViewName, selectedNodeId, bSelectPanel);
        }

        /// <summary>
        /// Finds the link for a node by a composite key: representation "R1", tab "T2" and node
        /// "N7" give "R1#T2#N7". Owners are searched newest first and the first match wins. Returns
        /// null when any part is empty or no loaded owner defines the key.
        /// </summary>
        public LinkSetting GetNodeLink(string representationId, string tabId, string treeViewStructureNodeId) {
            LinkSetting linkSetting = null;
            if (!string.IsNullOrEmpty(representationId) && !string.IsNullOrEmpty(tabId) &&
                !string.IsNullOrEmpty(treeViewStructureNodeId))
            {
                string representationTabColumn = representationId + "#" +
                                              tabId + "#" +
                                              treeViewStructureNodeId;

                for (int ol = _loadedClientOwnerIds.Count; ol > 0; ol--) {
                    string clientOwnId = _loadedClientOwnerIds[ol - 1];

                    if (_loadedTreeViewScreenPanelConfigs.ContainsKey(clientOwnId))
                    {
                        TreeViewScreenPanelSetting treeViewScreenPanelSetting =
                            _loadedTreeViewScreenPanelConfigs[clientOwnId];
                        if (treeViewScreenPanelSetting.LinksSettings != null &&
                            treeViewScreenPanelSetting.LinksSettings.ContainsKey(representationTabColumn)) {
                            linkSetting = treeViewScreenPanelSetting.LinksSettings[representationTabColumn];
                            break;
                        }
                    }
                }
            }
            return linkSetting;
        }

        /// <summary>
        /// Unregisters every applied owner, empties the applied list and then asks the panel to
        /// release its remaining references. The pending register and unregister lists are left
        /// untouched.
        /// </summary>
        public void UnregisterClientOwners() {
            if (_loadedClientOwnerIds != null)
            {
                // UnRegisterClient removes the owner from _loadedClientOwnerIds during the loop;
                // going backwards by index keeps the indexes of the entries still to visit valid.
                for (int ol = _loadedClientOwnerIds.Count; ol > 0; ol--) {
                    string clientOwnId = _loadedClientOwnerIds[ol - 1];

                    UnRegisterClient(clientOwnId);
                }
                _loadedClientOwnerIds.Clear();
            }

            // Release Other managed Resources
            if (_hmiPanel != null)
            {
                _hmiPanel.ReleaseOtherReferences();
            }
        }

        /// <summary>
        /// Recomputes which representation modes the selected node supports and picks the one to
        /// show. Every known mode is first set unavailable, then each loaded owner's list for this
        /// node sets its modes available, so the result is the union across owners. Example: known
        /// modes [Tree, List], the node lists only List, Current is Tree and nothing is remembered;
        /// Tree is unavailable, so List is picked, Previous becomes Tree, Current becomes List, and
        /// List is remembered for the node.
        /// </summary>
        public string UpdateRepresentationsModesAvailabilities(string selectedNodeId, bool bUpdateCurrentReprModeId) {
            string reprModeId = null;
            if (!string.IsNullOrEmpty(selectedNodeId) && _representationModes != null &&
                _representationModeAvailabilities != null && _loadedTreeViewScreenPanelConfigs != null &&
                _loadedClientOwnerIds != null)
            {
                foreach (string representationModeId in _representationModes)
                {
                    _representationModeAvailabilities[representationModeId] = false;
                }
                
                foreach (string clientOwnerId in _loadedClientOwnerIds) {
                    if (_loadedTreeViewScreenPanelConfigs.ContainsKey(clientOwnerId))
                    {
                        TreeViewScreenPanelSetting treeViewScreenPanelSetting =
                            _loadedTreeViewScreenPanelConfigs[clientOwnerId];
                        if (treeViewScreenPanelSetting.NodesRepresentationAvailabilities != null &&
                            treeViewScreenPanelSetting.NodesRepresentationAvailabilities.ContainsKey(selectedNodeId)) {
                            IList<string> availableRepresentationModes =
                                treeViewScreenPanelSetting.NodesRepresentationAvailabilities[selectedNodeId];
                            if (availableRepresentationModes != null)
                            {
                                foreach (string availableRepresentationMode in availableRepresentationModes)
                                {
                                    _representationModeAvailabilities[availableRepresentationMode] = true;
                                }
                            }
                        }
                    }
                }

                // set selected representation
                if (!bUpdateCurrentReprModeId && lastSelectedRepresentationMode.ContainsKey(selectedNodeId)) {
                    reprModeId = lastSelectedRepresentationMode[selectedNodeId];
                    CurrentRepresentationModeId = reprModeId;
                } else if (!string.IsNullOrEmpty(CurrentRepresentationModeId) &&
                           _representationModeAvailabilities.Count > 0 &&
                           _representationModeAvailabilities[CurrentRepresentationModeId]) {
                    reprModeId = CurrentRepresentationModeId;
                    lastSelectedRepresentationMode[selectedNodeId] = reprModeId;
                }
                else
                {
                    // Falls back to the first available mode in the dictionary's enumeration order
                    // and remembers it for this node.
                    foreach (string representationId in _representationModeAvailabilities.Keys) {
                        if (_representationModeAvailabilities[representationId])
                        {
                            reprModeId = representationId;
                            PreviousRepresentationModeId = CurrentRepresentationModeId;
                            CurrentRepresentationModeId = representationId;
                            lastSelectedRepresentationMode[selectedNodeId] = reprModeId;
                            break;
                        }
                    }
                }
            }

            // notify view/tab if availability changed for representations/selected representation changed
            _hmiPanel.NotifyRepresentationModeAvailabilitiesChanged(_representationModeAvailabilities);
            _hmiPanel.NotifyRepresentationChanged(reprModeId);
            return reprModeId;
        }

        /// <summary>
        /// Resolves the node's link, fetches the panel named by the link's PanelId and sends the
        /// link's DataSourceId as the active node value. When the panel supports
        /// ENABLE_DISABLE_NODES, the presenter subscribes so that it can enable or disable tree
        /// nodes. Only with bSelectPanel does it record the owner-to-panel pair and replace
        /// SelectedLinkSetting; without it the selected link stays as before.
        /// </summary>
        public IPanelContainer GetAssociatedPanel(string representationId, string tabId,
                                                     string treeViewStructureNodeId, bool bSelectPanel)
        {
            IPanelContainer panelContainer = null;

            if (!string.IsNullOrEmpty(representationId) && !string.IsNullOrEmpty(tabId) &&
                !string.IsNullOrEmpty(treeViewStructureNodeId))
            {
                LinkSetting linkSetting = GetNodeLink(representationId, tabId, treeViewStructureNodeId);
                if (linkSetting != null && _hmiPanel != null)
                {
                    panelContainer = _hmiPanel.GetAssociatedPanel(linkSetting.PanelId);

                    // A synchronous round trip made on every successful lookup, before the panel
                    // is selected; its result is ignored.
                    UpdateActiveNode(null, linkSetting.DataSourceId);

                    if(panelContainer is FunctionalPanel)
                    {
                        FunctionalPanel funcpanel = panelContainer as FunctionalPanel;
                        if (funcpanel != null && funcpanel.IsPropertySupported("ENABLE_DISABLE_NODES"))
                        {
                            funcpanel.SubscribeProperty("ENABLE_DISABLE_NODES", ChangeTreeNodeEnabledState);
                        }
                    }

                    if (bSelectPanel) {
                        _hmiPanel.UpdateClientOwnAndPanelsList(linkSetting.ClientOwnerId, panelContainer);
                        _selectedLinkSetting = linkSetting;
                    }
                }
            }
            return panelContainer;
        }

        /// <summary>
        /// Expects [infoId, enabledText]. The flag is parsed from the text of the second value, and
        /// any text that does not parse counts as false: "True" or "true" enable the node, while
        /// "1" disables it.
        /// </summary>
        private void ChangeTreeNodeEnabledState(object[] propertyValues)
        {
            if(propertyValues != null && propertyValues.Length > 1)
            {
                string infoId = propertyValues[0].ToString();
                bool enabledState;
                Boolean.TryParse(propertyValues[1].ToString(), out enabledState);
                _hmiPanel.ChangeTreeNodeEnabledState(infoId, enabledState);
            }
        }

        /// <summary>
        /// Sends one SetInfoRqst with the given id and value and returns the response's Success
        /// flag, or false when there is no response or it is not a SetInfoRsp.
        /// </summary>
        public bool UpdateActiveNode(string id, object value) {
            SetInfoRqst setInfoRqst = new SetInfoRqst(panelId)
            {
                InfoId = id,
                Value = value
            };

            UiResponseMessage[] responseMessages = SendRequestsSync(new UiRequestMessage[] { setInfoRqst });
            if (responseMessages != null && responseMessages.Length > 0)
            {
                SetInfoRsp setInfoRsp = responseMessages[0] as SetInfoRsp;
                if (setInfoRsp != null)
                {
                    return setInfoRsp.Success;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks the back end to link visibility settings of a configuration group to a data source
        /// and tree node on behalf of the active owner. Returns false without a request when any id
        /// is empty.
        /// </summary>
        public bool LinkNodeVisibilitySettings(string configGroupId, string dataSourceId,
                                               string treeViewStructureNodeId)
        {
            bool isSuccessfull = false;
            if (!string.IsNullOrEmpty(configGroupId) && !string.IsNullOrEmpty(dataSourceId) &&
                !string.IsNullOrEmpty(treeViewStructureNodeId)) {
                KernelInterfaces.Techno.UiRequestMessage[] requestMessages =
                    new KernelInterfaces.Techno.UiRequestMessage[1];
                requestMessages[0] = new LinkNodeVisibilitySettingsRequest(panelId)
                {
                    GroupId = configGroupId,
                    DataSourceId = dataSourceId,
                    LinkerId = treeViewStructureNodeId,
                    ClientOwnerId = ActiveClientOwnerId
                };

                KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
                if (responseMessages != null && responseMessages.Length > 0)
                {
                    isSuccessfull =
                        ((LinkNodeVisibilitySettingsResponse)responseMessages[0]).IsSuccessful;
                }
            }
            return isSuccessfull;
        }

        /// <summary>
        /// Returns an empty string when no response arrives; otherwise the path comes from the
        /// first response.
        /// </summary>
        public string GetFullAbsoluteBitmapPath() {
            string bitmapPath = "";
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetFullAbsoluteBitmapPathRequest(panelId);

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0)
            {
                bitmapPath = ((GetFullAbsoluteBitmapPathResponse)responseMessages[0]).FullAbsoluteBitmapPath;
            }
            return bitmapPath;
        }

        /// <summary>
        /// Returns an empty list when no response arrives; otherwise the node list comes from the
        /// first response for the group and owner.
        /// </summary>
        public IList<string> GetTreeViewNodes(string clientOwnerId, string groupId) {
            IList<string> treeNodes = new List<string>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetTreeViewNodesRequest(panelId)
            {
                GroupId = groupId,
                ClientOwnerId = clientOwnerId
            };
            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0) {
                treeNodes = ((GetTreeViewNodesResponse) responseMessages[0]).TreeNodes as IList<string>;
            }
            return treeNodes;
        }

        /// <summary>
        /// The default is a bare node named after the group; a response replaces it with the
        /// structure the back end built.
        /// </summary>
        public TreeViewStructureNode InitializeTreeNodeStructure(string clientOwnerId, string groupId)
        {
            TreeViewStructureNode treeViewStructureNode = new TreeViewStructureNode(groupId);
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new InitializeTreeNodeStructureRequest(panelId)
            {
                GroupId = groupId,
                ClientOwnerId = clientOwnerId
            };
            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0)
            {
                treeViewStructureNode =
                    ((InitializeTreeNodeStructureResponse) responseMessages[0]).TreeNodeStructure as
                    TreeViewStructureNode;
            }
            return treeViewStructureNode;
        }
		
		/// <summary>
		/// Applies the unregistrations queued while the screen was hidden. The queue keeps its
		/// entries after this call.
		/// </summary>
		public void UnregisterClientBasedOnOwners()
        {
            foreach (string deviceOrModuleToUnregister in _deviceAndModulesToUnregister)
            {
                UnRegisterClient(deviceOrModuleToUnregister);
            }
        }
		
		/// <summary>
		/// Applies the queued registrations. RegisterClient skips ids that are already loaded or
		/// have no stored configuration, and it sets the active owner to each non-empty id, so
		/// afterwards the active owner is the last non-empty id in the list.
		/// </summary>
		public void RegisterClientBasedOnOwners()
        {
            foreach (string deviceOrModuleToRegister in _deviceAndModulesToRegister)
            {
                RegisterClient(deviceOrModuleToRegister);
            }
        }
		
        /// <summary>
        /// Undoes one owner's registration. The panel is released first because ReleasePanelByOwner
        /// looks tab settings up through this owner's stored configuration, which the steps below
        /// empty and remove. After that each collection of the configuration is cleared, the
        /// configuration is dropped, and the owner leaves the applied list.
        /// </summary>
        private void UnRegisterClient(string clientOwnId)
        {
            if(!string.IsNullOrEmpty(clientOwnId) && _loadedTreeViewScreenPanelConfigs != null)
            {
                ReleasePanelByOwner(clientOwnId);
                if(_loadedTreeViewScreenPanelConfigs.ContainsKey(clientOwnId))
                {
                    TreeViewScreenPanelSetting treeViewScreenPanelSetting =
                        _loadedTreeViewScreenPanelConfigs[clientOwnId];
                    if (treeViewScreenPanelSetting.RepresentationsSettings != null)
                    {
                        // UpdateClientsToRegister stores the incoming configuration's collections
                        // by reference, so clearing them here also empties the collections the
                        // sender supplied.
                        treeViewScreenPanelSetting.RepresentationsSettings.Clear();
                    }
                    if (treeViewScreenPanelSetting.TabSettings != null)
                    {
                        treeViewScreenPanelSetting.TabSettings.Clear();
                    }
                    if (treeViewScreenPanelSetting.LinksSettings != null)
                    {
                        treeViewScreenPanelSetting.LinksSettings.Clear();
                    }
                    if (treeViewScreenPanelSetting.FilterSettings != null)
                    {
                        treeViewScreenPanelSetting.FilterSettings.Clear();
                    }
                    if (treeViewScreenPanelSetting.NodesRepresentationAvailabilities != null)
                    {
                        treeViewScreenPanelSetting.NodesRepresentationAvailabilities.Clear();
                    }
                    if (treeViewScreenPanelSetting.TreeViewStructureTabLinks != null)
                    {
                        treeViewScreenPanelSetting.TreeViewStructureTabLinks.Clear();
                    }
                    if (treeViewScreenPanelSetting.TreeViewStylesSettings != null)
                    {
                        treeViewScreenPanelSetting.TreeViewStylesSettings.Clear();
                    }
                    _loadedTreeViewScreenPanelConfigs.Remove(clientOwnId);
                }

                if (_loadedClientOwnerIds != null && _loadedClientOwnerIds.Contains(clientOwnId))
                {
                    _loadedClientOwnerIds.Remove(clientOwnId);
                }
            }
        }

        /// <summary>
        /// Tears down what UpdatePanelByOwner built for one owner: its tree nodes, then each tab
        /// recorded for it, then its panel references. Each recorded tab id must still be present
        /// in the owner's stored TabSettings, because it is read through the indexer.
        /// </summary>
        private void ReleasePanelByOwner(string clientOwnId)
        {
            if (!string.IsNullOrEmpty(clientOwnId) && _hmiPanel != null)
            {
                _hmiPanel.ReleaseTreeViewNodes(clientOwnId);

                if (_treeViewTabsClientOwner != null && _treeViewTabsClientOwner.ContainsKey(clientOwnId) &&
                    _loadedTreeViewScreenPanelConfigs != null)
                {
                    IList<string> tabIds = _treeViewTabsClientOwner[clientOwnId];
                    if (tabIds != null) {
                        foreach (string tabId in tabIds) {
                            TabSetting tabSetting =
                                _loadedTreeViewScreenPanelConfigs[clientOwnId].TabSettings[tabId];
                            _hmiPanel.RemoveFromDictionary(tabSetting);
                            _hmiPanel.ReleaseTreeViewAndTabs(tabId);
                        }
                        // The tab list is cleared before its entry is removed from the owner map.
                        tabIds.Clear();
                    }

                    _treeViewTabsClientOwner.Remove(clientOwnId);
                }

                _hmiPanel.ReleasePanelReferences(clientOwnId);
            }
        }

        /// <summary>
        /// Requests the functional properties for this panel with RequestForMonoProcPanel set to
        /// false; returns an empty dictionary when no response arrives.
        /// </summary>
        public IDictionary<string, object> RetreiveFunctionnalProperties()
        {
            IDictionary<string, object> functionalProperties = new Dictionary<string,object>();

            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetFunctionnalPropertiesRequest(panelId) {RequestForMonoProcPanel = false};

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0)
            {
                functionalProperties =
                    ((GetFunctionnalPropertiesResponse)responseMessages[0]).FunctionalProperties as
                    IDictionary<string, object>;
            }

            return functionalProperties;
        }

         /// <summary>
        /// It updates the messages received from the "external" and makes the necessary changes
        /// </summary>
        /// <param name="eventMessages">Event messages to be processed by the Panel</param>
        override public void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            // The base class handles the messages first; afterwards only the first message is
            // inspected, and only when it is an HMIEventMessage, and it is routed by its HmiEvent
            // string.
            base.SetMessagesFromExternal(eventMessages);

            if (eventMessages != null && eventMessages.Length > 0 &&
                eventMessages[0] is HMIEventMessage)
            {
                HMIEventMessage eventMessage = (HMIEventMessage)eventMessages[0];

                if (eventMessage.HmiEvent == "SUPPORTED_DEVICES_AND_MODULES")
                {
                    UpdateSupportedDevicesModules(eventMessage);

                }
                else if (eventMessage.HmiEvent == "SELECTABLE_VALUE_CHANGED")
                {

                    UpdateSelectableValue(eventMessage);
                }
                else if (eventMessage.HmiEvent == "EXPANDED_VALUE_CHANGED")
                {
                    UpdateExpandValue(eventMessage);
                }
                else if (eventMessage.HmiEvent == _REGISTER_CLIENT)
                {
                    UpdateRegisterClient(eventMessage);
                }
                else if (eventMessage.HmiEvent == _UNREGISTER_CLIENT)
                {
                    UpdateUnregisterClient(eventMessage);
                }
                else if (eventMessage.HmiEvent == "SELECT_NODE")
                {
                    UpdateSelectedNode(eventMessage);
                }
                else if (eventMessage.HmiEvent == "HIDE_NODE")
                {
                    HideSelectedNode(eventMessage);
                }
            }
        }

        private void UpdateSelectedNode(HMIEventMessage eventMessage)
        {
            // The handlers below share one pattern: off the UI thread they re-post themselves
            // through BeginInvoke and return, so the real work runs later on the panel's thread
            // and the caller does not wait for it.
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker)(() => { UpdateSelectedNode(eventMessage); }));
                return;
            }

            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                if (eventValues != null && eventValues.Length > 0)
                {
                    // The node id is null when the first value is not a string.
                    string nodeId = eventValues[0] as string;
                    
                    _hmiPanel.SelectNode(nodeId);
                }
            }
        }

        private void HideSelectedNode(HMIEventMessage eventMessage)
        {
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker)(() => { HideSelectedNode(eventMessage); }));
                return;
            }

            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                if (eventValues != null && eventValues.Length > 1)
                {
                    string nodeId = eventValues[0] as string;
                    // An unboxing cast, so the second value must be an actual bool; the expand and
                    // selectable handlers instead parse the value's text.
                    bool hide = (bool)eventValues[1];

                    _hmiPanel.HideNode(nodeId, hide);
                }
            }
        }

        private void UpdateUnregisterClient(HMIEventMessage eventMessage)
        {
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker)(() => { UpdateUnregisterClient(eventMessage); }));
                return;
            }

            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                if (eventValues != null && eventValues.Length > 0)
                {
                    // The id is queued or applied by UpdateClientsToUnregister depending on
                    // IsDisplayed.
                    string clientOwnerId = eventValues[0] as string;

                    UpdateClientsToUnregister(clientOwnerId);
                }
            }
        }

        private void UpdateRegisterClient(HMIEventMessage eventMessage) {
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker) (() => { UpdateRegisterClient(eventMessage); }));
                return;
            }

            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                if (eventValues != null && eventValues.Length > 1)
                {
                    string clientOwnerId = eventValues[0] as string;
                    // A second value that is not a TreeViewScreenPanelSetting becomes null, and
                    // UpdateClientsToRegister then ignores the event.
                    TreeViewScreenPanelSetting configuration = eventValues[1] as TreeViewScreenPanelSetting;

                    UpdateClientsToRegister(clientOwnerId, configuration);
                }
            }
        }

        private void UpdateExpandValue(HMIEventMessage eventMessage)
        {
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker)(() => { UpdateExpandValue(eventMessage); }));
                return;
            }
            
            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                bool expanded = false;
                if (eventValues != null && eventValues.Length > 1)
                {
                    // Text that does not parse as a boolean leaves expanded false, so the node is
                    // collapsed.
                    bool.TryParse(eventValues[1].ToString(), out expanded);
                    _hmiPanel.ExpandOrCollapseNode(eventValues[0].ToString(), expanded);
                }
            }
        }

        private void UpdateSelectableValue(HMIEventMessage eventMessage)
        {
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker)(() => { UpdateSelectableValue(eventMessage); }));
                return;
            }
            
            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                bool selectable = false;
                if (eventValues != null && eventValues.Length > 1)
                {
                    // Text that does not parse as a boolean leaves selectable false.
                    bool.TryParse(eventValues[1].ToString(), out selectable);
                    _hmiPanel.SetNodeAppearenceBySelectableFlag(eventValues[0].ToString(), selectable);
                }
            }
        }

        /// <summary>
        /// Replaces the pending registration list and the whole configuration dictionary with the
        /// objects carried by the event, taken by reference. Later queued registrations are added
        /// to the sender's list, and lookups for owners already applied now go to the new
        /// dictionary.
        /// </summary>
        private void UpdateSupportedDevicesModules(HMIEventMessage eventMessage)
        {
            if (_hmiPanel.InvokeRequired)
            {
                _hmiPanel.BeginInvoke((MethodInvoker)(() => { UpdateSupportedDevicesModules(eventMessage); }));
                return;
            }

            if (eventMessage.Value != null)
            {
                object[] eventValues = eventMessage.Value as object[];
                if (eventValues != null && eventValues.Length > 0)
                {
                    IList<string> supportedDevicesAndModules = eventValues[0] as IList<string>;
                    _deviceAndModulesToRegister = supportedDevicesAndModules;

                    // refresh the tree view screen panel configurations
                    IDictionary<string, TreeViewScreenPanelSetting> loadedTreeViewScreenPanelConfigs =
                        eventValues[1] as IDictionary<string, TreeViewScreenPanelSetting>;
                    _loadedTreeViewScreenPanelConfigs = loadedTreeViewScreenPanelConfigs;
                }
            }
        }

        /// <summary>
        /// While displayed the owner is unregistered at once; otherwise it is queued once, and a
        /// repeated id is not queued again.
        /// </summary>
        private void UpdateClientsToUnregister(string clientOwnerId)
        {
            if (IsDisplayed)
            {
                UnRegisterClient(clientOwnerId);
            } else
            {
                if (!_deviceAndModulesToUnregister.Contains(clientOwnerId))
                {
                    _deviceAndModulesToUnregister.Add(clientOwnerId);
                }
            }
        }

        /// <summary>
        /// Stores a new setting object that shares the incoming configuration's collections and
        /// replaces any earlier entry for the owner. A null configuration is ignored entirely. An
        /// owner that is already loaded keeps its applied panel content, because RegisterClient
        /// skips loaded owners.
        /// </summary>
        private void UpdateClientsToRegister(string clientOwnerId,
                                             TreeViewScreenPanelSetting treeViewScreenPanelConfiguration)
        {
            if (treeViewScreenPanelConfiguration != null)
            {
                _loadedTreeViewScreenPanelConfigs[clientOwnerId] = new TreeViewScreenPanelSetting {
                    RepresentationsSettings = treeViewScreenPanelConfiguration.RepresentationsSettings,
                    FilterSettings = treeViewScreenPanelConfiguration.FilterSettings,
                    TabSettings = treeViewScreenPanelConfiguration.TabSettings,
                    LinksSettings = treeViewScreenPanelConfiguration.LinksSettings,
                    NodesRepresentationAvailabilities =
                        treeViewScreenPanelConfiguration.NodesRepresentationAvailabilities,
                    TreeViewStructureTabLinks = treeViewScreenPanelConfiguration.TreeViewStructureTabLinks,
                    TreeViewStylesSettings = treeViewScreenPanelConfiguration.TreeViewStylesSettings
                };
                if (IsDisplayed)
                {
                    // With a fresh map only this owner's representations have entries until
                    // UpdateRepresentationsModesAvailabilities writes false for every known mode
                    // again.
                    _representationModeAvailabilities = new Dictionary<string, bool>();
                    RegisterClient(clientOwnerId);
                }
                else
                {
                    // While hidden the owner is queued once, for RegisterClientBasedOnOwners to
                    // apply later.
                    if (!_deviceAndModulesToRegister.Contains(clientOwnerId))
                    {
                        _deviceAndModulesToRegister.Add(clientOwnerId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list when no response arrives; otherwise the sub-groups come from the
        /// first response for the group and owner.
        /// </summary>
        public IList<string> GetSubGroups(string clientOwnerId, string groupId)
        {
            IList<string> configGroups = new List<string>();
            KernelInterfaces.Techno.UiRequestMessage[] requestMessages = new KernelInterfaces.Techno.UiRequestMessage[1];
            requestMessages[0] = new GetSubGroupsRequest(panelId)
            {
                GroupId = groupId,
                ClientOwnerId = clientOwnerId
            };

            KernelInterfaces.Techno.UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
            if (responseMessages != null && responseMessages.Length > 0)
            {
                configGroups = ((GetSubGroupsResponse)responseMessages[0]).SubGroups as IList<string>;
            }
            return configGroups;
        }

        /// <summary>
        /// Responses to asynchronous requests are not processed here; every request in this class
        /// goes through SendRequestsSync.
        /// </summary>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        /// <summary>
        /// Fills the pending registration list from the back end only when it is empty, and
        /// registers nothing itself. RegisterClientBasedOnOwners must run afterwards, and ids
        /// without a stored configuration are then skipped.
        /// </summary>
        public void CheckAndLoadRegisteredDeviceModules()
        {
            if (_deviceAndModulesToRegister.Count == 0)
            {
                UiRequestMessage[] requestMessages = new UiRequestMessage[]
                {
                    new GetRegisteredDeviceModulesRequest(panelId)
                };

                UiResponseMessage[] responseMessages = SendRequestsSync(requestMessages);
                if (responseMessages != null && responseMessages.Length > 0)
                {
                    _deviceAndModulesToRegister =
                        ((GetRegisteredDeviceModulesResponse) responseMessages[0]).RegisteredDeviceModules as IList<string>;
                }
            }
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CommonFmkHmiLib.Controls.ExtPSTreeView;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.DataObjects.ExtPSTreeView;
using GUILibraryInterfaces.DataObjects.TreeViewScreenPanel;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using Syncfusion.Windows.Forms.Tools;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace CommonFmkHmiLib.TreeViewScreenPanel
{
    /// <summary>
    /// TreeViewScreenPanel Base Class
    /// </summary>
    public abstract class TreeViewScreenPanel : FunctionalPanel
    {
        #region Fields

        /// <summary>
        /// The _ register client
        /// </summary>
        protected const string _REGISTER_CLIENT = "REGISTER_CLIENT";

        // Action triggered once get the tree view structure
        /// <summary>
        /// The _ update current selected panel
        /// </summary>
        protected const string _UPDATE_CURRENT_SELECTED_PANEL = "UPDATE_CURRENT_SELECTED_PANEL";

        /// <summary>
        /// The _ unregister client
        /// </summary>
        protected const string _UNREGISTER_CLIENT = "UNREGISTER_CLIENT";

        // Action triggered once catch the signal that the owner is removed.
        /// <summary>
        /// The _ owner removed
        /// </summary>
        protected const string _OWNER_REMOVED = "OWNER_REMOVED";

        /// <summary>
        /// The _is collapsed
        /// </summary>
        private bool _isCollapsed;

        /// <summary>
        /// The _m b disposed
        /// </summary>
        private bool _mBDisposed;

        /// <summary>
        /// The _current culture
        /// </summary>
        private CultureInfo _currentCulture;

        /// <summary>
        /// The _attr control dictionary
        /// </summary>
        private readonly Dictionary<TabSetting, TabPageAdv> _attrControlDictionary =
            new Dictionary<TabSetting, TabPageAdv>();

        /// <summary>
        /// The _full absolute bitmap path
        /// </summary>
        private string _fullAbsoluteBitmapPath;

        /// <summary>
        /// The _hmi presenter
        /// </summary>
        private TreeViewScreenHMIPresenter _hmiPresenter;

        /// <summary>
        /// The _current selected panel
        /// </summary>
        private IPanelContainer _currentSelectedPanel;

        /// <summary>
        /// The _current selected node
        /// </summary>
        private TreeNodeAdv _currentSelectedNode;

        /// <summary>
        /// The _current selected tree view
        /// </summary>
        private ExtPSTreeView _currentSelectedTreeView;

        /// <summary>
        /// The _current selected tab page
        /// </summary>
        private TabPageAdv _currentSelectedTabPage;

        #endregion

        #region Constructor

        /// <summary>
        /// Color to represent selection within trees tree-color.png
        /// </summary>
        private readonly Syncfusion.Drawing.BrushInfo _treeViewSelectionBacColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewScreenPanel"/> class.
        /// </summary>
        public TreeViewScreenPanel()
        {
            _treeViewSelectionBacColor = new Syncfusion.Drawing.BrushInfo(Color.LightSkyBlue);

            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the current selected node.
        /// </summary>
        /// <value>
        /// The current selected node.
        /// </value>
        public TreeNodeAdv CurrentSelectedNode
        {
            get { return _currentSelectedNode; }
        }

        /// <summary>
        /// Gets the current selected panel.
        /// </summary>
        /// <value>
        /// The current selected panel.
        /// </value>
        public IPanelContainer CurrentSelectedPanel
        {
            get { return _currentSelectedPanel; }
        }

        /// <summary>
        /// Gets the current selected tree view.
        /// </summary>
        /// <value>
        /// The current selected tree view.
        /// </value>
        public ExtPSTreeView CurrentSelectedTreeView
        {
            get { return _currentSelectedTreeView; }
        }

        public string CurrentSelectedTabId { get; set; }


        /// <summary>
        /// Gets the panels hmiAttrList client Owner.
        /// </summary>
        /// <value>
        /// The panels hmiAttrList client Owner.
        /// </value>
        public Dictionary<string, IList<IPanelContainer>> PanelsListClientOwners
        {
            get { return _panelsListClientOwners; }
        }

        /// <summary>
        /// Gets the client owner ids.
        /// </summary>
        /// <value>
        /// The client owner ids.
        /// </value>
        public IList<string> ClientOwnerIds
        {
            get { return _hmiPresenter.ClientOwnerIds; }
        }


        /// <summary>
        /// Gets the current representation mode id.
        /// </summary>
        /// <value>
        /// The current representation mode id.
        /// </value>
        public string CurrentRepresentationModeId
        {
            get { return _hmiPresenter.CurrentRepresentationModeId; }
        }

        /// <summary>
        /// Gets the previous representation mode id.
        /// </summary>
        /// <value>
        /// The previous representation mode id.
        /// </value>
        public string PreviousRepresentationModeId
        {
            get { return _hmiPresenter.PreviousRepresentationModeId; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is panel collapsed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is panel collapsed; otherwise, <c>false</c>.
        /// </value>
        protected bool IsPanelCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                _isCollapsed = value;

                pbxGrip.Image = _isCollapsed ? Properties.Resources.Splitter_normal : Properties.Resources.Splitter_1_normal;
            }
        }

        public string RootConfigName { get; set; }
        #endregion

        #region Events Handling

        /// <summary>
        /// The Windows Form Disposed method
        /// </summary>
        /// <param name="disposing">Gets a value indicating
        /// if it is an explicit disposed operation or not.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_mBDisposed)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                if (treeViewTabsControl != null)
                {
                    treeViewTabsControl.SelectedIndexChanged -= TreeViewsTabs_OnSelectedIndexChanged;
                }
                _mBDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the cursor and grip.
        /// </summary>
        private void SetCursorAndGrip()
        {
            pbxGrip.Cursor = Cursors.Hand;
            pbxGrip.Image = _isCollapsed ? Properties.Resources.Splitter_selected : Properties.Resources.Splitter_1_selected;
        }

        /// <summary>
        /// Changes the cursor and grip.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ChangeCursorAndGrip(object sender, EventArgs e)
        {
            SetCursorAndGrip();
        }

        /// <summary>
        /// Changes the cursor and grip.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void ChangeCursorAndGrip(object sender, MouseEventArgs e)
        {
            SetCursorAndGrip();
        }

        /// <summary>
        /// Resets the cursor and grip.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ResetCursorAndGrip(object sender, EventArgs e)
        {
            pbxGrip.Cursor = Cursors.Default;
            pbxGrip.Image = _isCollapsed ? Properties.Resources.Splitter_normal : Properties.Resources.Splitter_1_normal;
        }

        /// <summary>
        /// event raises if the grip changes its position
        /// </summary>
        public event SplitWindowGripClickHandler OnSplitWindowGripClicked;

        /// <summary>
        /// The PbxGrip Click method
        /// </summary>
        /// <param name="sender">The object from where the event was raised.</param>
        /// <param name="e">The System.EventArgs instance containing the event data.</param>
        private void PbxGripClick(object sender, EventArgs e)
        {
            if (OnSplitWindowGripClicked != null)
            {
                OnSplitWindowGripClicked();
            }
        }

        /// <summary>
        /// event raises if the represantation mode is added
        /// </summary>
        public event OnRepresentationAddedEventHandler OnRepresentationAdded;

        /// <summary>
        /// event raises if the representation mode is removed
        /// </summary>
        public event OnRepresentationRemovedEventHandler OnRepresentationRemoved;

        /// <summary>
        /// event raises if the represantation mode is available
        /// </summary>
        public event OnRepresentationModesAvailabilityChangedEventHandler OnRepresentationModesAvailabilityChanged;

        /// <summary>
        /// event raises if the represantation mode changes
        /// </summary>
        public event OnRepresentationModeChangedEventHandler OnRepresentationModeChanged;

        /// <summary>
        /// event raises when node is selected
        /// </summary>
        public event OnNodeSelectedEventHandler OnNodeSelected;

        /// <summary>
        /// event raises when node is clicked
        /// </summary>
        public event OnNodeClickedEventHandler OnNodeClicked;

        /// <summary>
        /// Polishes the tree view screen panel resize.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TreeViewScreenPanelResize(object sender, EventArgs e)
        {
            pbxGrip.Left = 0;
            pbxGrip.Top = Height / 2 - pbxGrip.Height / 2;
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { SetPropertyValue(propertyName, propertyValue); }));
            }
            else
            {
                base.SetPropertyValue(propertyName, propertyValue);

                switch (propertyName)
                {
                    case _UPDATE_CURRENT_SELECTED_PANEL:
                        {

                            if (_currentSelectedNode != null)
                            {
                                if (_currentSelectedTreeView.SelectedNode == null)
                                {
                                    _currentSelectedNode = _currentSelectedTreeView.SelectedNode;
                                    _currentSelectedTreeView.SelectedNode = _currentSelectedTreeView.Root.Nodes[0];
                                }
                            }
                            else
                            {
                                _currentSelectedPanel = null;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Shows the default panel.
        /// </summary>
        /// <param name="selectedTrView">The selected tr view.</param>
        private void ShowDefaultPanel(ExtPSTreeView selectedTrView)
        {
            if (selectedTrView != null && selectedTrView.Root != null && selectedTrView.Root.Nodes != null)
            {
                var selectedNode = selectedTrView.SelectedNode;
                if (selectedNode == null)
                {
                    selectedTrView.SelectedNode = selectedTrView.Root.Nodes[0];
                }
                if (selectedNode != null)
                {
                    if (selectedNode != CurrentSelectedNode)
                    {
                        //Set Panel for Representation mode.
                        var ownedPanel = PreparePanelForSelectedNode(selectedTrView, selectedNode, false);
                        if (ownedPanel != null)
                        {
                            PreparePanelWithData(ownedPanel);
                            DisplayPanel(ownedPanel);
                        }

                        if (_currentSelectedPanel != null)
                        {
                            _currentSelectedPanel.DestroyLayout();
                        }
                        _currentSelectedPanel = ownedPanel;
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the panel for selected node.
        /// </summary>
        /// <param name="selectedTrView">The selected tr view.</param>
        /// <param name="selectedNode">The selected node.</param>
        /// <param name="bUpdateCurrentReprModeId"></param>
        /// <returns>The panel corresponding to the node</returns>
        private IPanelContainer PreparePanelForSelectedNode(ExtPSTreeView selectedTrView, TreeNodeAdv selectedNode, bool bUpdateCurrentReprModeId)
        {
            IPanelContainer ownedPanel = null;

            if (selectedNode != null && selectedNode.Tag != null)
            {
                var nodeTag = selectedNode.Tag.ToString();

                ownedPanel = _hmiPresenter.GetAssociatedPanel(bUpdateCurrentReprModeId, selectedTrView.Name, nodeTag, true);
                _currentSelectedNode = selectedNode;
                _currentSelectedTreeView = selectedTrView;

                if (ownedPanel != null)
                {
                    InitializePanel(ownedPanel);
                }
            }

            return ownedPanel;
        }

        /// <summary>
        /// Initializes the panel.
        /// </summary>
        /// <param name="associatedPanel">The associated data.</param>
        /// <returns></returns>
        protected virtual bool InitializePanel(IPanelContainer associatedPanel)
        {
            bool bSuccess = false;

            if (associatedPanel != null)
            {
                associatedPanel.BuildLayout("");
                _hmiPresenter.InitializePanelData(associatedPanel);
                bSuccess = true;
            }

            return bSuccess;
        }



        /// <summary>
        /// Displays the panel.
        /// </summary>
        /// <param name="panelToDisplay">The panel to display.</param>
        protected virtual void DisplayPanel(IPanelContainer panelToDisplay) { }

        /// <summary>
        /// Prepares the panel with data.
        /// </summary>
        /// <param name="panelToDisplay">The panel to display.</param>
        protected virtual void PreparePanelWithData(IPanelContainer panelToDisplay)
        {
            _hmiPresenter.InitializeFilterData(panelToDisplay);
        }

        /// <summary>
        /// Event Handler for the [after select] TreeView event
        /// </summary>
        /// <param name="sender">The object from where the event was raised.</param>
        /// <param name="e">The System.EventArgs instance containing the event data.</param>
        private void TreeView_OnNodeSelected(object sender, EventArgs e)
        {
            var realSender = sender as ExtPSTreeView;
            if (realSender != null)
            {
                var currentNode = realSender.SelectedNode;
                if (currentNode != null)
                {
                    if (currentNode != CurrentSelectedNode)
                    {
                        var ownedPanel = PreparePanelForSelectedNode(realSender, currentNode, false);
                        if (ownedPanel != null && OnNodeSelected != null)
                        {
                            OnNodeSelected(realSender, currentNode, ownedPanel);
                        }

                        if (_currentSelectedPanel != null)
                        {
                            _currentSelectedPanel.DestroyLayout();
                        }
                        _currentSelectedPanel = ownedPanel;
                    }
                }
            }
        }

        /// <summary>
        /// Event Handler for the [after click] TreeView event
        /// </summary>
        /// <param name="sender">The object from where the event was raised.</param>
        /// <param name="e">The System.EventArgs instance containing the event data.</param>
        private void TreeView_AfterClick(object sender, EventArgs e)
        {
            var realSender = sender as ExtPSTreeView;
            if (realSender != null && realSender.ClickedNode != null && realSender.ClickedNode != CurrentSelectedNode && realSender.ClickedNode.Tag != null)
            {
                var clickedNode = realSender.ClickedNode;
                var ownedPanel = PreparePanelForSelectedNode(realSender, realSender.SelectedNode, false);
                if (ownedPanel != null && OnNodeClicked != null)
                {
                    OnNodeClicked(realSender, clickedNode, ownedPanel);
                }
            }
        }

        /// <summary>
        /// NODE register method
        /// </summary>
        /// <param name="treeview">The tree view.</param>
        /// <param name="subNode">The sub node.</param>
        /// <param name="configGroupId">The config group id.</param>
        private void TreeView_NodeRegister(ExtPSTreeView treeview, TreeNodeAdv subNode, string configGroupId)
        {
            string nodeIdMatchingLinkPrefix = _hmiPresenter.UpdateRepresentationsModesAvailabilities(subNode.Tag.ToString(), false);
            if (!string.IsNullOrEmpty(nodeIdMatchingLinkPrefix))
            {
                string nodeId = (string)subNode.Tag;
                string treeViewId = treeview.Name;
                LinkSetting nodeLink = _hmiPresenter.GetNodeLink(nodeIdMatchingLinkPrefix, treeViewId, nodeId);
                if (nodeLink != null)
                {
                    var linkerData = new NodeLinkerData(treeview, subNode);
                    if (!_linkerDataMap.ContainsKey(nodeId))
                    {
                        if (_hmiPresenter.LinkNodeVisibilitySettings(configGroupId, nodeLink.DataSourceId, nodeId))
                        {
                            _linkerDataMap[nodeId] = linkerData;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// NODE unregister method
        /// </summary>
        /// <param name="groupId">The group id.</param>
        private void TreeView_NodeUnregister(string groupId)
        {
            if (_currentSelectedTreeView != null && _currentSelectedTreeView.Root != null)
            {
                if (_currentSelectedNode != null && _currentSelectedNode.Tag != null && _currentSelectedNode.Tag.ToString() == groupId)
                {
                    //Set Root node if [current] selected node was removed
                    _currentSelectedTreeView.SelectedNode = _currentSelectedTreeView.Root.FirstNode;
                    _currentSelectedNode = _currentSelectedTreeView.Root.FirstNode;
                }
            }
        }

        /// <summary>
        /// Determines if any change has been done on the UI culture.
        /// This event is triggered when a swap of language has been
        /// done by the user.
        /// </summary>
        /// <param name="newCulture">The newCulture has the new Culture value.</param>
        public override void ChangeUICulture(CultureInfo newCulture)
        {
            _currentCulture = newCulture;
            UpdateUICulture(newCulture);
            base.ChangeUICulture(newCulture);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the focus on tree view.
        /// </summary>
        public void SetFocusOnTreeView()
        {
            if (CurrentSelectedTreeView != null && CurrentSelectedTreeView.CanFocus)
            {
                CurrentSelectedTreeView.Focus();
            }
        }

        /// <summary>
        /// Updates the client own and panels list.
        /// </summary>
        /// <param name="clientOwnerId">The client owner id.</param>
        /// <param name="associatedPanel">The associated panel.</param>
        /// <returns></returns>
        public bool UpdateClientOwnAndPanelsList(string clientOwnerId, IPanelContainer associatedPanel)
        {
            bool bSuccess = false;
            if (!_panelsListClientOwners.ContainsKey(clientOwnerId))
            {
                // First time we meet this clientOwnId

                // Create a new List of Panels for this clientOwnId
                _panelsListClientOwners.Add(clientOwnerId, new List<IPanelContainer>());
                bSuccess = true;
            }
            else if (!_panelsListClientOwners[clientOwnerId].Contains(associatedPanel))
            {
                _panelsListClientOwners[clientOwnerId].Add(associatedPanel);
                bSuccess = true;
            }
            return bSuccess;
        }


        /// <summary>
        /// Release the panel references based on the client owner ids.
        /// </summary>
        /// <param name="clientOwnId">The client own id.</param>
        /// <returns></returns>
        public bool ReleasePanelReferences(string clientOwnId)
        {
            bool bSuccess = true;
            if (_panelsListClientOwners.ContainsKey(clientOwnId))
            {
                foreach (IPanelContainer panel in _panelsListClientOwners[clientOwnId])
                {
                    if (panel != null)
                    {
                        // Call the corresponding SetPropertyValue method to handle it.
                        panel.SetPropertyValue(_OWNER_REMOVED, clientOwnId);

                    }
                }
                // Remove the panels list for this Client Owner data.
                _panelsListClientOwners.Remove(clientOwnId);
            }
            else
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Releases the tree view nodes based on the client owner ids.
        /// </summary>
        /// <param name="clientOwnId">The client own id.</param>
        /// <returns></returns>
        public bool ReleaseTreeViewNodes(string clientOwnId)
        {
            bool bSuccess = true;
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { ReleaseTreeViewNodes(clientOwnId); }));
            }
            else
            {
                if (_treeViewTabs != null)
                {
                    foreach (var keyValue in _treeViewTabs.Keys)
                    {
                        var tree = _treeViewTabs[keyValue].Value;
                        if (tree != null)
                        {
                            tree.ReleaseByOwner(clientOwnId);
                        }
                        else
                        {
                            bSuccess = false;
                        }
                    }
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Remove a tree view and his tree view tab.
        /// </summary>
        /// <param name="treeViewTabId">The clientOwnerId.</param>
        /// <returns>
        /// Returns the operation report if the operation is success.
        /// </returns>
        public bool ReleaseTreeViewAndTabs(string treeViewTabId)
        {
            bool bSuccess = true;
            var viewAndItsTab = _treeViewTabs[treeViewTabId];
            //Release tree-view
            var tree = viewAndItsTab.Value;
            if (tree != null)
            {
                // Remove associated events
                tree.NodeRegister -= TreeView_NodeRegister;
                tree.NodeUnregister -= TreeView_NodeUnregister;
                tree.AfterClick -= TreeView_AfterClick;
                tree.AfterSelect -= TreeView_OnNodeSelected;
                tree.GetTreeNodesEvent -= TreeViewGetTreeNodesEvent;
                tree.GetTreeNodeStructureEvent -= TreeViewGetTreeNodeStructureEvent;
                tree.GetSubGroupsEvent -= TreeViewGetSubGroupsEvent;

                tree.Dispose();
            }
            else
            {
                bSuccess = false;
            }

            //Release tab
            var tab = viewAndItsTab.Key;
            //Remove current selected tab
            if (tab == _currentSelectedTabPage)
            {
                _currentSelectedTabPage = null;
            }

            tab.Controls.Clear();
            // Remove the TreeView from the Page control
            if (treeViewTabsControl.Controls.Contains(tab))
            {
                // remove this control from the screenpanel
                (treeViewTabsControl as Control).Controls.Remove(tab);
            }

            if (_treeViewTabs.ContainsKey(treeViewTabId))
            {
                _treeViewTabs.Remove(treeViewTabId);
            }

            return bSuccess;
        }

        /// <summary>
        /// Update the panels culture by using a given one.
        /// </summary>
        /// <param name="newCulture">The new culture.</param>
        public void UpdateUICulture(CultureInfo newCulture)
        {
            foreach (IList<IPanelContainer> panels in _panelsListClientOwners.Values)
            {
                foreach (IPanelContainer panel in panels)
                {
                    panel.ChangeUICulture(newCulture);
                }
            }
        }

        public IPanelContainer GetAssociatedPanel(string paneldentifier)
        {
            return GUITool.GetPanel(paneldentifier);
        }

        /// <summary>
        /// Scans the tree view nodes for linking.
        /// </summary>
        /// <param name="clientOwnId">The client own id.</param>
        /// <param name="treeViewScreenPanelconfig">The tree view screen panelconfig.</param>
        public void ScanTreeViewNodesForLinking(string clientOwnId, TreeViewScreenPanelSetting treeViewScreenPanelconfig)
        {
            foreach (string tabId in treeViewScreenPanelconfig.TreeViewStructureTabLinks.Keys)
            {
                var trViewStructureNodes = treeViewScreenPanelconfig.TreeViewStructureTabLinks[tabId];
                var treeView = _treeViewTabs[tabId].Value;
                foreach (TreeViewStructureNode treeViewStructureNode in trViewStructureNodes)
                {
                    treeView.ScanAllNodes(clientOwnId, treeViewStructureNode);
                }
            }
        }

        /// <summary>
        /// Selects the current tab default tree node.
        /// </summary>
        public void SelectCurrentTabDefaultTreeNode()
        {
            if (treeViewTabsControl.SelectedTab != null)
            {
                var tabId = treeViewTabsControl.SelectedTab.Name;
                if (_treeViewTabs.ContainsKey(tabId))
                {
                    var treeView = _treeViewTabs[tabId].Value;
                    if (treeView.SelectedNode != null)
                    {
                        _currentSelectedNode = null;
                        ShowDefaultPanel(treeView);
                    }
                }
            }
            else if (OnNodeSelected != null)
            {
                OnNodeSelected(null, null, null);
            }
        }

        /// <summary>
        /// Initializes the tree view tabs.
        /// </summary>
        /// <param name="treeViewTabId">The tree view tab id.</param>
        /// <param name="tabSetting">The tab setting.</param>
        /// <returns></returns>
        public bool InitializeTreeViewTabs(string treeViewTabId, TabSetting tabSetting)
        {
            bool bSuccess = false;

            if (!_treeViewTabs.ContainsKey(treeViewTabId))
            {
                var treeView = CreateTreeView(tabSetting);
                // Add associated events
                treeView.AfterSelect += TreeView_OnNodeSelected;
                treeView.AfterClick += TreeView_AfterClick;
                treeView.NodeRegister += TreeView_NodeRegister;
                treeView.NodeUnregister += TreeView_NodeUnregister;
                treeView.GetTreeNodesEvent += TreeViewGetTreeNodesEvent;
                treeView.GetTreeNodeStructureEvent += TreeViewGetTreeNodeStructureEvent;
                treeView.GetSubGroupsEvent += TreeViewGetSubGroupsEvent;

                var treeViewTab = CreateTabPage(tabSetting);
                treeViewTab.Controls.Add(treeView);

                // Prepare and add the associated tree node representation
                treeViewTabsControl.Controls.Add(treeViewTab);

                // Store Control.
                var newTreeView = new KeyValuePair<TabPageAdv, ExtPSTreeView>(treeViewTab, treeView);
                _treeViewTabs.Add(treeViewTabId, newTreeView);

                // Set the new Tab as default if specified.
                if (tabSetting.DefaultSelected)
                {
                    treeViewTabsControl.SelectedTab = treeViewTab;
                }

                bSuccess = true;
            }

            return bSuccess;
        }

        private void TreeViewGetSubGroupsEvent(GetSubGroupsEventArgs args)
        {
            args.SubGroupIds = _hmiPresenter.GetSubGroups(args.ClientOwnerId, args.GroupId);
        }

        private void TreeViewGetTreeNodeStructureEvent(TreeNodeStructureEventArgs args)
        {
            args.TreeViewStructure = _hmiPresenter.InitializeTreeNodeStructure(args.ClientOwnerId, args.GroupId);
        }

        private void TreeViewGetTreeNodesEvent(TreeNodesEventArgs args)
        {
            args.TreeNodes = _hmiPresenter.GetTreeViewNodes(args.ClientOwnerId, args.GroupId);
        }

        /// <summary>
        /// Creates the tab page.
        /// </summary>
        /// <param name="tabSet">The listTabSetting.</param>
        /// <returns></returns>
        private TabPageAdv CreateTabPage(TabSetting tabSet)
        {
            //Create TreeViewTab
            var tabPage = new TabPageAdv();
            _attrControlDictionary.Add(tabSet, tabPage);

            //Initialize the Page Control.
            tabPage.Name = tabSet.Id;
            tabPage.Text = tabSet.LabelAttrValue;
            tabPage.ToolTipText = tabSet.TooltipAttrValue;
            tabPage.TabIndex = tabSet.Order;

            tabPage.Location = new Point(1, 2);
            tabPage.Size = new Size((245), (335));

            tabPage.ThemesEnabled = true;

            return tabPage;
        }

        /// <summary>
        /// Creates the tree view.
        /// </summary>
        /// <param name="treeViewTabSet">The findTreeViewTabSetting.</param>
        /// <returns></returns>
        private ExtPSTreeView CreateTreeView(TabSetting treeViewTabSet)
        {
            // Create in code the main tree view. 
            var treeView = new ExtPSTreeView(_fullAbsoluteBitmapPath, treeViewTabSet.TreeViewBackgroundImage)
                {
                    Dock = DockStyle.Fill,
                    Location = new Point(0, 0),
                    Name = treeViewTabSet.Id,
                    ItemHeight = 24
                };
            treeView.SelectedNodeBackground = _treeViewSelectionBacColor;

            return treeView;
        }

        /// <summary>
        /// Shows the tabs.
        /// </summary>
        public void ShowTabs()
        {
            if (treeViewTabsControl.TabPages.Count <= 1)
            {
                treeViewTabsControl.SizeMode = TabSizeMode.Fixed;
                treeViewTabsControl.ItemSize = new Size(0, 0);
            }
            else
            {
                treeViewTabsControl.SizeMode = TabSizeMode.Normal;
            }
        }

        /// <summary>
        /// Removes from dictionary.
        /// </summary>
        /// <param name="tabSet">The tab set.</param>
        public void RemoveFromDictionary(TabSetting tabSet)
        {
            if (_attrControlDictionary != null && _attrControlDictionary.ContainsKey(tabSet))
            {
                _attrControlDictionary.Remove(tabSet);
            }
        }

        /// <summary>
        /// Updates the tree view structure.
        /// </summary>
        /// <param name="clientOwnId">The client own id.</param>
        /// <param name="trViewTabId">The tr view tab id.</param>
        /// <param name="treeViewStructureNode">The tree view structure node.</param>
        public void UpdateTreeViewStructure(String clientOwnId, string trViewTabId, TreeViewStructureNode treeViewStructureNode)
        {
            _treeViewTabs[trViewTabId].Value.UpdateByOwner(clientOwnId, treeViewStructureNode);
        }

        /// <summary>
        /// Updates the style.
        /// </summary>
        /// <param name="trViewTabId">The tr view tab id.</param>
        /// <param name="styles">The styles.</param>
        public void UpdateTreeViewStyles(String trViewTabId, StylesSetting styles)
        {
            if (_treeViewTabs.ContainsKey(trViewTabId))
            {
                _treeViewTabs[trViewTabId].Value.UpdateStylesSettings(styles.ApplicationSettings);
            }
        }

        /// <summary>
        /// Adds the panel list to client owner.
        /// </summary>
        /// <param name="clientOwnId">The client own id.</param>
        public void AddPanelListToClientOwner(string clientOwnId)
        {
            List<IPanelContainer> panelsList = new List<IPanelContainer>();
            _panelsListClientOwners.Add(clientOwnId, panelsList);
        }

        /// <summary>
        /// Notifies the representation added.
        /// </summary>
        /// <param name="reprId">The repr id.</param>
        /// <param name="labelAttrValue">The label attr value.</param>
        /// <param name="bitmapFileNameAttrValue">The bitmap id name.</param>
        public void NotifyRepresentationAdded(string reprId, string labelAttrValue, string bitmapFileNameAttrValue)
        {
            if (OnRepresentationAdded != null)
            {
                OnRepresentationAdded(reprId, labelAttrValue, _fullAbsoluteBitmapPath + bitmapFileNameAttrValue);
            }
        }

        /// <summary>
        /// Notifies the representation removed.
        /// </summary>
        /// <param name="reprId">The repr id.</param>
        public void NotifyRepresentationRemoved(string reprId)
        {
            if (OnRepresentationRemoved != null)
            {
                OnRepresentationRemoved(reprId);
            }
        }

        /// <summary>
        /// Notifies the representation availability representation mode changed.
        /// </summary>
        /// <param name="representationModeAvailabilities">The representation mode availabilities.</param>
        public void NotifyRepresentationModeAvailabilitiesChanged(IDictionary<string, bool> representationModeAvailabilities)
        {
            if (OnRepresentationModesAvailabilityChanged != null)
            {
                OnRepresentationModesAvailabilityChanged(representationModeAvailabilities);
            }
        }

        /// <summary>
        /// Notifies the representation changed.
        /// </summary>
        /// <param name="displayedReprModeId">The displayed repr mode id.</param>
        public void NotifyRepresentationChanged(string displayedReprModeId)
        {
            if (OnRepresentationModeChanged != null)
            {
                OnRepresentationModeChanged(displayedReprModeId);
            }
        }

        /// <summary>
        /// Updates the linker data.
        /// </summary>
        /// <param name="linkerData">The linker data.</param>
        public void UpdateLinkerData(object[] linkerData)
        {
            if (linkerData != null && linkerData.Length == 2)
            {
                var linkerDataKey = linkerData[0].ToString();
                if (!string.IsNullOrEmpty(linkerDataKey))
                {
                    var nLinkerData = _linkerDataMap[linkerDataKey];
                    if (nLinkerData != null)
                    {
                        nLinkerData.TreeView.HideNode(nLinkerData.TreeViewNode, (bool)linkerData[1]);
                    }
                }
            }
        }
        private Dictionary<string, NodeLinkerData> _linkerDataMap = new Dictionary<string, NodeLinkerData>();

        /// <summary>
        /// Releases the remaining references held by the panel.
        /// </summary>
        public void ReleaseOtherReferences()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ReleaseOtherReferences));
                return;
            }
            _currentSelectedNode = null;
            _currentSelectedTreeView = null;
            _currentSelectedTabPage = null;
            _currentSelectedPanel = null;
            treeViewTabsControl.ThemesEnabled = false;
            treeViewTabsControl = null;
        }

        /// <summary>
        /// The node linker data class
        /// </summary>
        private class NodeLinkerData
        {
            /// <summary>
            /// Gets or sets the tree view.
            /// </summary>
            /// <value>
            /// The tree view.
            /// </value>
            public ExtPSTreeView TreeView { get; set; }
            /// <summary>
            /// Gets or sets the tree view node.
            /// </summary>
            /// <value>
            /// The tree view node.
            /// </value>
            public TreeNodeAdv TreeViewNode { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="NodeLinkerData"/> class.
            /// </summary>
            /// <param name="tv">The tree view.</param>
            /// <param name="tvn">The tree view node.</param>
            public NodeLinkerData(ExtPSTreeView tv, TreeNodeAdv tvn)
            {
                TreeView = tv;
                TreeViewNode = tvn;
            }
        };
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the screen panel by taking the layout from the xml.
        /// </summary>
        /// <param name="context">The layout to use while initializing.</param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            if (OnSplitWindowGripClicked == null)
            {
                pbxGrip.Enabled = false;
            }
            _hmiPresenter.IsDisplayed = true;

            _hmiPresenter.CheckAndLoadRegisteredDeviceModules();

            _fullAbsoluteBitmapPath = _hmiPresenter.GetFullAbsoluteBitmapPath();
            _hmiPresenter.UnregisterClientBasedOnOwners();
            _hmiPresenter.RegisterClientBasedOnOwners();
            treeViewTabsControl.SelectedIndexChanged += TreeViewsTabs_OnSelectedIndexChanged;
            SelectCurrentTabDefaultTreeNode();
        }

        /// <summary>
        /// Creates the ViewModel of the panel then retur it
        /// </summary>
        /// <param name="id">id of the panel.</param>
        /// <returns>
        /// A PresenterBase containing the ViewModel of the panel.
        /// </returns>
        public override HMIPresenter CreateHMIPresenter(string id)
        {
            this.panelId = id;
            return this._hmiPresenter ?? (this._hmiPresenter = CreatePresenter(id));
        }

        public abstract TreeViewScreenHMIPresenter CreatePresenter(string id);

        /// <summary>
        /// Destroys the panel.
        /// </summary>
        public override void DestroyLayout()
        {
            base.DestroyLayout();
            _hmiPresenter.IsDisplayed = false;
        }

        /// <summary>
        /// Called when [unload].
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            if (treeViewTabsControl != null)
            {
                treeViewTabsControl.SelectedIndexChanged -= TreeViewsTabs_OnSelectedIndexChanged;
            }
            if (_hmiPresenter != null)
            {
                _hmiPresenter.UnregisterClientOwners();
            }
        }

        #endregion

        #region Events Caller

        /// <summary>
        /// Tree View TabPage[selected] Changed event
        /// </summary>
        /// <param name="sender">The object from where the event was raised.</param>
        /// <param name="args">The System.EventArgs instance containing the event data.</param>
        private void TreeViewsTabs_OnSelectedIndexChanged(object sender, EventArgs args)
        {
            var currentSelectedTab = treeViewTabsControl.SelectedTab;
            if (currentSelectedTab != null)
            {
                _currentSelectedTabPage = currentSelectedTab;

                // Get associated Tree View
                var tabId = currentSelectedTab.Name;
                var pairValue = _treeViewTabs[tabId];
                var tree = pairValue.Value;

                // Initialize Tree View in order to take benefit of its events.
                TreeView_OnNodeSelected(tree, null);
            }
        }

        /// <summary>
        /// Update a panel property by using a given PropertyModel.
        /// </summary>
        /// <param name="panel">The panel where to update a property.</param>
        /// <param name="propertyName">The property name to update.</param>
        /// <param name="obj">The value used when updating the property name.</param>
        /// <returns></returns>
        protected bool UpdatePanelProperty(IPanelContainer panel, string propertyName, object obj)
        {
            bool bSuccess = false;

            if (panel != null && panel.GetType().IsSubclassOf(typeof(FunctionalPanel)))
            {
                bSuccess = ((FunctionalPanel)panel).UpdatePropertyValue(propertyName, obj);
            }
            return bSuccess;

        }

        /// <summary>
        /// Check if a property is supported or not.
        /// </summary>
        /// <param name="propertyName">The property to check by its name.</param>
        /// <returns>True if the property is supported; otherwise false.</returns>
        public override bool IsPropertySupported(string propertyName)
        {
            bool bSuccess = false;
            switch (propertyName)
            {
                case _REGISTER_CLIENT:
                case _UNREGISTER_CLIENT:
                case _UPDATE_CURRENT_SELECTED_PANEL:
                    bSuccess = true;
                    break;
            }
            return bSuccess;
        }

        /// <summary>
        /// Selects the node.
        /// </summary>
        /// <param name="nodeID">The node ID.</param>
        public void SelectNode(string nodeID)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SelectNode(nodeID)));
            }
            else
            {
                var node = GetTreeViewNode(nodeID);
                if ((CurrentSelectedTreeView != null) && (node != null))
                {
                    CurrentSelectedTreeView.SelectNode(node);
                }
            }
        }

        /// <summary>
        /// Hides the node.
        /// </summary>
        /// <param name="nodeID">The node ID.</param>
        /// <param name="Value">bool value.</param>
        public void HideNode(string nodeID, bool Value)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => HideNode(nodeID, Value)));
            }
            else
            {
                var node = GetTreeViewNode(nodeID);
                if (CurrentSelectedTreeView != null && node != null)
                {
                    CurrentSelectedTreeView.HideNode(node, !Value);
                    if (node.HasChildren == true)
                    {
                        foreach (TreeNodeAdv subNode in node.Nodes)
                        {
                            CurrentSelectedTreeView.HideNode(subNode, !Value);
                        }
                    }
                }
            }
        }
        #endregion

        #region Model Events

        /// <summary>
        /// event raises when node is clicked
        /// </summary>
        /// <param name="trView">The trView.</param>
        /// <param name="clickedNode">The clicked node.</param>
        /// <param name="panel">The panel.</param>
        public delegate void OnNodeClickedEventHandler(ExtPSTreeView trView, TreeNodeAdv clickedNode,
                                                       IPanelContainer panel);

        /// <summary>
        /// event raises when node is selected
        /// </summary>
        /// <param name="trView">The trView.</param>
        /// <param name="selectedNode">The selected node.</param>
        /// <param name="panel">The panel.</param>
        public delegate void OnNodeSelectedEventHandler(ExtPSTreeView trView, TreeNodeAdv selectedNode,
                                                        IPanelContainer panel);

        /// <summary>
        /// event raises if the represantation mode is added
        /// </summary>
        /// <param name="representationId">The representation id.</param>
        /// <param name="labelAttrValue">The label attr value.</param>
        /// <param name="bitmapFileNameAttrValue">The bitmap file name attr value.</param>
        public delegate void OnRepresentationAddedEventHandler(String representationId, String labelAttrValue, String bitmapFileNameAttrValue);

        /// <summary>
        /// event raises if the represantation mode changes
        /// </summary>
        /// <param name="reprModeId">The repr mode id.</param>
        public delegate void OnRepresentationModeChangedEventHandler(String reprModeId);

        /// <summary>
        /// event raises if the represantation mode is available
        /// </summary>
        /// <param name="reprModesAvailability">The repr modes availability.</param>
        public delegate void OnRepresentationModesAvailabilityChangedEventHandler(IDictionary<string, bool> reprModesAvailability);

        /// <summary>
        /// event raises if the representation mode is removed
        /// </summary>
        /// <param name="representationId"></param>
        public delegate void OnRepresentationRemovedEventHandler(String representationId);

        /// <summary>
        /// Update the representation mode.
        /// </summary>
        /// <param name="reprModeId">The representation mode id.</param>
        /// <param name="bUpdateCurrentReprModeId">bool value.</param>
        protected void UpdateAssociatedPanelByRepresentationMode(String reprModeId, bool bUpdateCurrentReprModeId)
        {
            if (reprModeId != null && reprModeId != _hmiPresenter.CurrentRepresentationModeId)
            {
                // Update Current Representation Mode
                if (bUpdateCurrentReprModeId)
                {
                    _hmiPresenter.PreviousRepresentationModeId = _hmiPresenter.CurrentRepresentationModeId;
                    _hmiPresenter.CurrentRepresentationModeId = reprModeId;
                }
                var ownedPanel = PreparePanelForSelectedNode(CurrentSelectedTreeView, CurrentSelectedNode, bUpdateCurrentReprModeId);
                if (_currentSelectedPanel != null)
                {
                    _currentSelectedPanel.DestroyLayout();
                }
                _currentSelectedPanel = ownedPanel;
            }
        }
        #endregion

        #region Model Fields

        /// <summary>
        /// Main tabControl that contains internal Tab.
        /// </summary>
        protected TabControlAdv treeViewTabsControl;

        /// <summary>
        /// The panel grip.
        /// </summary>
        protected PictureBox pbxGrip;

        //Contains Tabs associated with their panels. Associated panel could be the catalog panel.
        /// <summary>
        /// The _treeView tabs
        /// </summary>
        private readonly Dictionary<String, KeyValuePair<TabPageAdv, ExtPSTreeView>> _treeViewTabs =
            new Dictionary<string, KeyValuePair<TabPageAdv, ExtPSTreeView>>();

        //Contains possibly more than one panel (multi instances)`s list of devices. If no Client Owner Id has been given,
        //The panel is related [by default](some panels are not available by default) to the MAIN Device Layer.
        /// <summary>
        /// The _panels list client owners
        /// </summary>
        private readonly Dictionary<string, IList<IPanelContainer>> _panelsListClientOwners =
            new Dictionary<string, IList<IPanelContainer>>();

        /// <summary>
        /// The Windows Form Container
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeViewScreenPanel));
            this.treeViewTabsControl = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
            this.pbxGrip = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.treeViewTabsControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGrip)).BeginInit();
            this.SuspendLayout();
            // 
            // treeViewTabsControl
            // 
            this.treeViewTabsControl.Location = new System.Drawing.Point(0, 0);
            this.treeViewTabsControl.Name = "treeViewTabsControl";
            this.treeViewTabsControl.ShowToolTips = true;
            this.treeViewTabsControl.Size = new System.Drawing.Size(200, 100);
            this.treeViewTabsControl.TabIndex = 0;
            this.treeViewTabsControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // pbxGrip
            // 
            this.pbxGrip.BackColor = System.Drawing.Color.DimGray;
            this.pbxGrip.Image = ((System.Drawing.Image)(resources.GetObject("pbxGrip.Image")));
            this.pbxGrip.InitialImage = null;
            this.pbxGrip.Location = new System.Drawing.Point(-2, 149);
            this.pbxGrip.Name = "pbxGrip";
            this.pbxGrip.Size = new System.Drawing.Size(8, 92);
            this.pbxGrip.TabIndex = 1;
            this.pbxGrip.TabStop = false;
            this.pbxGrip.MouseLeave += new System.EventHandler(this.ResetCursorAndGrip);
            this.pbxGrip.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChangeCursorAndGrip);
            this.pbxGrip.Click += new System.EventHandler(this.PbxGripClick);
            this.pbxGrip.MouseHover += new System.EventHandler(this.ChangeCursorAndGrip);
            this.pbxGrip.MouseEnter += new System.EventHandler(this.ChangeCursorAndGrip);
            // 
            // TreeViewScreenPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbxGrip);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "TreeViewScreenPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Get;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Get;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Get;
            this.Size = new System.Drawing.Size(433, 390);
            this.Resize += new System.EventHandler(this.TreeViewScreenPanelResize);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewTabsControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGrip)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Delegate to mange the event of raising when an element that span the window is clicked.
        /// </summary>
        public delegate void SplitWindowGripClickHandler();

        #region App Styles

        /// <summary>
        /// The set node appearance invoker delegate.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="nodeState">State of the node.</param>
        private delegate void SetNodeAppearenceInvoker(String nodeId, bool nodeState);


        /// <summary>
        /// set node appearance method
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="nodeState">State of the node.</param>
        public virtual void SetNodeAppearenceBySelectableFlag(string nodeId, bool nodeState)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new SetNodeAppearenceInvoker(SetNodeAppearenceBySelectableFlag), new object[] { nodeId, nodeState });
                return;
            }
            _currentSelectedTreeView.SetNodeAppearenceBySelectableFlag(nodeId, nodeState);
        }

        /// <summary>
        /// Gets the node of the tree view
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns></returns>
        protected TreeNodeAdv GetTreeViewNode(String nodeId)
        {
            TreeNodeAdv node = null;
            if (CurrentSelectedTreeView == null)
            {
                return node;
            }
            foreach (TreeNodeAdv subNode in CurrentSelectedTreeView.NodeList)
            {
                if (subNode.Tag.ToString() == nodeId)
                {
                    node = subNode;
                    break;
                }
            }
            return node;

        }


        /// <summary>
        /// Expands or collapses a node.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="nodeState">State of the node.</param>
        public virtual void ExpandOrCollapseNode(string nodeId, bool nodeState)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new SetNodeAppearenceInvoker(ExpandOrCollapseNode), new object[] { nodeId, nodeState });
                return;
            }
            _currentSelectedTreeView.ExpandOrCollapseNode(nodeId, nodeState);
        }

        /// <summary>
        /// Changes the state of the tree node.
        /// </summary>
        /// <param name="nodePath">The node path.</param>
        /// <param name="nodeState">State of the node.</param>
        public void ChangeTreeNodeEnabledState(String nodePath, bool nodeState)
        {
            if (InvokeRequired)
            {
                Invoke(new SetNodeAppearenceInvoker(ChangeTreeNodeEnabledState), new object[] { nodePath, nodeState });
                return;
            }
            _currentSelectedTreeView.EnableNode(nodePath, nodeState);
        }

        /// <summary>
        /// Called when [synchronized state changed].
        /// </summary>
        /// <param name="parsedValue">if set to <c>true</c> [parsed value].</param>
        public virtual void OnSynchronizedStateChanged(bool parsedValue) { }
        #endregion
    }
}

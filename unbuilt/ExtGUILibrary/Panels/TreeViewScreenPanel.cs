/*
 * Hosts a set of tabbed tree views and routes the selected tree node to a linked functional panel.
 * Each client owner registers with a pair of parameters-manager ports; its configuration model is
 * loaded into a TreeViewScreenPanelSetting, whose representations and tabs are merged into shared
 * dictionaries, with a record of which owner added each. Register and unregister requests are
 * applied at once while the layout is displayed; otherwise they are queued and BuildLayout replays
 * them, unregistrations first. On node selection the code recomputes which representation modes
 * the node offers, finds the LinkSetting keyed "representation#tab#node" starting with the most
 * recently registered owner, and pushes data source properties to the linked panel only when they
 * differ. SetKernel must run before any of this, because InitPanel wires the tab-change handler
 * and finds the GUI manager port.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

using ArchitectureLayer.Architecture;
using GUIManager.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Instances;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;

using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.LinkerWidgetToPM;

using ExtGUILibrary.Common;
using ExtGUILibrary.Common.Pmm;
using ExtGUILibrary.Panels.TreeViewScreenPanelSettings;
using ExtGUILibrary.Controls.Syncfusion.ExtPSTreeView;

using Linker;
using System.Globalization;
using System.Linq;
using ArchitectureLayer;
using GUILibraryInterfaces;
using ParametersManager.Alarms;
using GUILibrary.Interfaces;
using ParametersManager.Valorizations.Relations;
using ParametersManager.Valorizations.Configurations;
using GUILibrary.Panels;
using GUIManager;

namespace ExtGUILibrary.Panels
{
    /// <summary>
    /// TreeViewScreenPanel
    /// </summary>
    public partial class TreeViewScreenPanel : GUILibraryInterfaces.FunctionalPanel.FunctionalPanel
    {
        #region Constants

        /// <summary>
        /// Property names read from and written to linked functional panels in GetAssociatedPanel
        /// to decide whether the panel's data source must be reset.
        /// </summary>
        private const string _DATA_SOURCE_PMPORT_MODELID = "DATA_SOURCE_PMPORT_MODELID";
        private const string _DATA_SOURCE_DATASET = "DATA_SOURCE_DATASET";
        private const string _DTM_THREADING_MODEL = "DTM_THREADING_MODEL";

        /// <summary>
        /// Pushed only to panels whose IsPropertySupported accepts it; carries the filter attribute
        /// id to value map of the link.
        /// </summary>
        private const string _DATA_SOURCE_FILTERSET = "DATA_SOURCE_FILTERSET";

        private const string _EXCEPTION_OWNER_ALREADY_REGISTERED = "The Onwer '%1' already exists";
        private const string _EXCEPTION_OWNERKEY_DOES_NOT_EXISTS = "The Owner Key '%1' does not exists";

        /// <summary>
        /// Property names handled by ApplyProperty and SetPropertyValue; register and unregister
        /// values are object arrays whose first item is the client owner id.
        /// </summary>
        protected const string _REGISTER_CLIENT = "REGISTER_CLIENT";
        protected const string _UPDATE_CURRENT_SELECTED_PANEL = "UPDATE_CURRENT_SELECTED_PANEL";
        protected const string _UNREGISTER_CLIENT = "UNREGISTER_CLIENT";
        /// <summary>
        /// Sent to every panel linked for an owner when ReleasePanelByOwner drops that owner, with
        /// the owner id as the value.
        /// </summary>
        protected const string _OWNER_REMOVED = "OWNER_REMOVED";

        #endregion

        #region public Delegates

        /// <summary>
        /// Raised by TreeView_AfterClick with the panel that the clicked node's link resolves to,
        /// or null when there is no link.
        /// </summary>
        public delegate void OnNodeClickedEventHandler(ExtPSTreeView trView,
                                                        TreeNodeAdv clickedNode,
                                                        IPanelContainer panel);
        /// <summary>
        /// Raised when the selected node changes; SelectCurrentTabTreeNode raises it with three
        /// nulls when no tab is selected.
        /// </summary>
        public delegate void OnNodeSelectedEventHandler(ExtPSTreeView trView,
                                                        TreeNodeAdv selectedNode,
                                                        IPanelContainer panel);
        /// <summary>
        /// Receives the panel's own availability dictionary, so handlers see later updates to it
        /// and should not change it.
        /// </summary>
        public delegate void OnRepresentationModesAvailabilityChangedEventHandler(Dictionary<string, bool> reprModesAvailability);
        public delegate void OnRepresentationModeChangedEventHandler(string reprModeId);
        /// <summary>
        /// Label and bitmap attributes come straight from the representation's configuration
        /// parameter.
        /// </summary>
        public delegate void OnRepresentationAddedEventHandler(string representationId,
                                                                IExtendedAttribute labelAttr,
                                                                IExtendedAttribute bitmapFileNameAttr);
        public delegate void OnRepresentationRemovedEventHandler(string representationId);

        /// <summary>
        /// Invoked by a click on the grip picture box; BuildLayout disables the grip when nobody
        /// has subscribed by then.
        /// </summary>
        public delegate void SplitWindowGripClickHandler();

        #endregion

        #region Public Events

        public event OnNodeSelectedEventHandler OnNodeSelected;
        public event OnNodeClickedEventHandler OnNodeClicked;

        /// <summary>
        /// Raised on every availability recomputation, including node clicks and node registration,
        /// even if no value changed.
        /// </summary>
        public event OnRepresentationModesAvailabilityChangedEventHandler OnRepresentationModesAvailabilityChanged;
        public event OnRepresentationModeChangedEventHandler OnRepresentationModeChanged;

        /// <summary>
        /// Raised once per representation id, when the first owner that declares it registers;
        /// OnRepresentationRemoved fires when that same owner is released.
        /// </summary>
        public event OnRepresentationAddedEventHandler OnRepresentationAdded;
        public event OnRepresentationRemovedEventHandler OnRepresentationRemoved;

        public event SplitWindowGripClickHandler OnSplitWindowGripClicked;

        #endregion

        #region Attributes

        /// <summary>
        /// Maps each tab setting to the page it built, so NotifyAttributeValueChanged can find
        /// which page text or tooltip to refresh when a label or tooltip attribute changes.
        /// </summary>
        private readonly Dictionary<TabSetting, TabPageAdv> attrControlDictionary = new Dictionary<TabSetting, TabPageAdv>();

        /// <summary>
        /// Representation ids across all owners in the order they were first declared; an id
        /// belongs to the owner that declared it first.
        /// </summary>
        private readonly List<string> representationModes = new List<string>();
        /// <summary>
        /// Availability of each representation for the node last evaluated; its enumeration order
        /// decides the fallback mode when the current one is unavailable.
        /// </summary>
        private readonly Dictionary<string, bool> representationModeAvailabilities = new Dictionary<string, bool>();
        /// <summary>
        /// Panels reached through links, grouped by the link's owner; used for the owner-removed
        /// notice and for culture changes.
        /// </summary>
        private readonly Dictionary<string, IList<IPanelContainer>> panelsListClientOwners = new Dictionary<string, IList<IPanelContainer>>();

        /// <summary>
        /// Requests received while not displayed, keyed ownerId + "." + property name, so a
        /// repeated request of the same kind for the same owner replaces the earlier one while a
        /// register and an unregister can both wait.
        /// </summary>
        private readonly Dictionary<string, object[]> newRegisteredUnRegisteredClientOwners = new Dictionary<string, object[]>();

        /// <summary>
        /// Owner ids in registration order; link and filter lookups walk it from the end so the
        /// newest owner's settings win.
        /// </summary>
        private readonly IList<string> clientOwnerIds = new List<string>();

        /// <summary>
        /// The data source port feeds panels' port/model pair and the node-hiding lookup; the
        /// config port is kept only so it can be dropped on unregister.
        /// </summary>
        private readonly Dictionary<string, IParametersManagerPort> dataSourcePMPorts = new Dictionary<string, IParametersManagerPort>();
        private readonly Dictionary<string, IParametersManagerPort> configPMPorts = new Dictionary<string, IParametersManagerPort>();

        /// <summary>
        /// Loaded settings per owner; ReleasePanelByOwner still reads an owner's entry, so it must
        /// be removed only after that call.
        /// </summary>
        private readonly Dictionary<string, TreeViewScreenPanelSetting> treeViewScreenPanelConfigs = new Dictionary<string, TreeViewScreenPanelSetting>();
        /// <summary>
        /// Tab id to its page and tree; a tab is created once, by the first owner that declares the
        /// id, and is shared by later owners.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<TabPageAdv, ExtPSTreeView>> treeViewTabs = new Dictionary<string, KeyValuePair<TabPageAdv, ExtPSTreeView>>();
        /// <summary>
        /// Owner id to the tab ids it created; only these tabs are torn down when the owner is
        /// released.
        /// </summary>
        private readonly Dictionary<string, IList<string>> treeViewTabsClientOwner = new Dictionary<string, IList<string>>();

        /// <summary>
        /// Owner id to the representation ids it introduced first.
        /// </summary>
        private readonly Dictionary<string, IList<string>> representationClientOwners = new Dictionary<string, IList<string>>();

        /// <summary>
        /// Taken from the first GUIManagerBrick the kernel provides; stays null when none is found.
        /// </summary>
        private GUIManager.Architecture.IGUIManagerPort guiManagerPort;

        /// <summary>
        /// Prefix for every configuration section name; with "Main" the tabs section is "MainTabs".
        /// It is copied into each setting at registration, so changing it affects only later
        /// registrations.
        /// </summary>
        private string rootConfigName = "";
        /// <summary>
        /// Changed only by SelectRepresentationMode when asked; node selection keeps this mode
        /// whenever the new node still offers it.
        /// </summary>
        private string currentRepresentationModeId;

        /// <summary>
        /// Selection state updated by TreeView_OnNodeSelected after the selection event has been
        /// raised.
        /// </summary>
        private IPanelContainer currentSelectedPanel;
        private TreeNodeAdv currentSelectedNode;
        private ExtPSTreeView currentSelectedTreeView;
        private TabPageAdv currentSelectedTabPage;

        /// <summary>
        /// Threading model value compared with and written to each linked panel's threading model
        /// property.
        /// </summary>
        private string strDTMThreadingModel = String.Empty;

        /// <summary>
        /// Ensures the tab handler is removed only on the first Dispose call.
        /// </summary>
        private bool m_bDisposed = false;

        private CultureInfo m_currentCulture = null;

        /// <summary>
        /// Created on the first node that needs a hide binding, and only when a kernel is present.
        /// </summary>
        private Linker.ILinker linker;

        /// <summary>
        /// Node id taken from the tree node Tag, mapped to the data registered with the linker, so
        /// an unregister by id can find it.
        /// </summary>
        private Dictionary<String, NodeLinkerData> linkerDataMap = new Dictionary<string, NodeLinkerData>();

        /// <summary>
        /// Is the panel collapsed.
        /// </summary>
        private bool isCollapsed = false;

        private System.ComponentModel.IContainer components;

        protected TabControlAdv treeViewTabsControl;

        protected System.Windows.Forms.PictureBox pbxGrip;

        /// <summary>
        /// True between BuildLayout and DestroyLayout; decides whether register and unregister
        /// requests are applied now or queued.
        /// </summary>
        protected bool isDisplayed;
        #endregion

        #region public Properties

        /// <summary>
        /// Returns the current Representation Mode Id.
        /// </summary>
        public string CurrentRepresentationModeId
        {
            get { return currentRepresentationModeId; }
        }

        /// <summary>
        /// Returns the current selected panel.
        /// </summary>
        public IPanelContainer CurrentSelectedPanel
        {
            get { return currentSelectedPanel; }
        }

        /// <summary>
        /// Returns the current selected node
        /// </summary>
        public TreeNodeAdv CurrentSelectedNode
        {
            get { return currentSelectedNode; }
        }

        /// <summary>
        /// Returns current selected tree view.
        /// </summary>
        public ExtPSTreeView CurrentSelectedTreeView
        {
            get { return currentSelectedTreeView; }
        }

        /// <summary>
        /// Returns current selected tab.
        /// </summary>
        public TabPageAdv CurrentSelectedTabPage
        {
            get { return currentSelectedTabPage; }
        }

        /// <summary>
        /// Returns a collection of the differents Representations mode.
        /// </summary>
        public List<string> RepresentationModes
        {
            // Returns the live list, so changes made by callers alter the panel's own state.
            get { return representationModes; }
        }

        /// <summary>
        /// Returns the availabilities of the different Representations mode.
        /// </summary>
        public Dictionary<string, bool> RepresentationModeAvailabilities
        {
            get { return representationModeAvailabilities; }
        }

        /// <summary>
        /// Returns the GUI manager port.
        /// </summary>
        public IGUIManagerPort GuiManagerPort
        {
            get { return guiManagerPort; }
        }

        /// <summary>
        /// Returns the AssociatedPanels Dictionary
        /// </summary>
        public Dictionary<string, IList<IPanelContainer>> PanelsListClientOwners
        {
            // Live dictionary; entries appear when a link first resolves a panel or an owner
            // registers, and go when the owner is released.
            get { return panelsListClientOwners; }
        }

        /// <summary>
        /// Returns a collection of the differents Client Onwers
        /// </summary>
        public IList<string> ClientOwnerIds
        {
            get { return clientOwnerIds; }
        }

        /// <summary>
        /// Returns the root config name
        /// </summary>
        public string RootConfigName
        {
            get { return rootConfigName; }
            set { rootConfigName = value; }
        }

        /// <summary>
        /// Returns the list of tab Id
        /// </summary>
        public IList<string> TabIdList
        {
            // A new list copied from the keys, so callers may keep it while tabs are added or
            // removed.
            get { return new List<string>(treeViewTabs.Keys); }
        }

        /// <summary>
        /// Returns the list of TabPageAdv.
        /// </summary>
        public IList<TabPageAdv> TabList
        {
            get
            {
                // Built fresh on each call in dictionary enumeration order, which need not match
                // the on-screen tab order.
                List<TabPageAdv> list = new List<TabPageAdv>();
                foreach (KeyValuePair<TabPageAdv, ExtPSTreeView> value in treeViewTabs.Values)
                {
                    list.Add(value.Key);
                }
                return list;
            }
        }

        /// <summary>
        /// Returns the list of TreeViewAdv
        /// </summary>
        public IList<ExtPSTreeView> TreeViewList
        {
            get
            {
                List<ExtPSTreeView> list = new List<ExtPSTreeView>();
                foreach (KeyValuePair<TabPageAdv, ExtPSTreeView> value in treeViewTabs.Values)
                {
                    list.Add(value.Value);
                }
                return list;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the 'TreeView' of the tab whose Id is 'tabId'.
        /// </summary>
        /// <param name="tabId">Id of the tab</param>
        /// <returns>Null if the Id is unknown.</returns>
        public ExtPSTreeView GetTabTreeView(string tabId)
        {
            ExtPSTreeView result = null;
            // Tab ids are the page names set in CreateTabPage; a null id makes ContainsKey throw.
            if (treeViewTabs.ContainsKey(tabId))
            {
                result = treeViewTabs[tabId].Value;
            }
            return result;
        }

        /// <summary>
        /// Returns the 'TreeView' of the tab.
        /// </summary>
        /// <param name="tab">tab</param>
        /// <returns>Null if tab is null.</returns>
        public ExtPSTreeView GetTabTreeView(TabPageAdv tab)
        {
            ExtPSTreeView result = null;
            if (tab != null)
            {
                // Works only for pages created here, since the lookup goes through the page name.
                result = GetTabTreeView(tab.Name);
            }
            return result;
        }

        /// <summary>
        /// Select the tab whose Id is tabId.
        /// </summary>
        /// <param name="tabId">Id of the tab</param>
        /// <returns>True if operation succeeded, false otherwise</returns>
        public bool SelectTab(string tabId)
        {
            bool result = false;
            if (treeViewTabs.ContainsKey(tabId))
            {
                // IndexOf returns -1 if the page is no longer in the control, and then the method
                // returns false.
                int idx = treeViewTabsControl.TabPages.IndexOf(treeViewTabs[tabId].Key);
                if (idx >= 0)
                {
                    // The result re-reads the index to confirm that the control accepted the
                    // change.
                    treeViewTabsControl.SelectedIndex = idx;
                    result = (treeViewTabsControl.SelectedIndex == idx);
                }
            }
            return result;
        }

        /// <summary>
        /// Select the given tab 'tab'.
        /// </summary>
        /// <param name="tab">tab</param>
        /// <returns>True if operation succeeded, false otherwise</returns>
        public bool SelectTab(TabPageAdv tab)
        {
            bool result = false;
            if (tab != null)
            {
                result = SelectTab(tab.Name);
            }
            return result;
        }

        /// <summary>
        /// Returns null for an owner that is not registered.
        /// </summary>
        public IParametersManagerPort GetDataSourcePMPort(string clientOwnId)
        {
            IParametersManagerPort datasourcePMPort = null;
            if (dataSourcePMPorts.ContainsKey(clientOwnId))
            {
                datasourcePMPort = dataSourcePMPorts[clientOwnId];
            }
            return datasourcePMPort;
        }

        #endregion

        #region Constructor / Instance Initializer

        /// <summary>
        /// TreeViewScreenPanel C'tor
        /// </summary>
        public TreeViewScreenPanel()
        {
            // Only builds the controls; the tab handler and the GUI manager port wait for
            // SetKernel.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the panel.
        /// </summary>
        private void InitPanel()
        {
            // Each call adds this handler again, so SetKernel is expected once per instance.
            this.treeViewTabsControl.SelectedIndexChanged += new EventHandler(TreeViewsTabs_OnSelectedIndexChanged);

            // Needs the kernel set by base.SetKernel; only the first brick in the list is used.
            IList<GUIManagerBrick> guiManagerBricks = kernel.ElementsProvider.GetElements<GUIManagerBrick>();
            if (guiManagerBricks != null && guiManagerBricks.Count > 0)
            {
                GUIManagerBrick guiManagerBrick = guiManagerBricks[0]; ;
                guiManagerPort = guiManagerBrick.guiManagerPort;
            }
            if (guiManagerPort == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanel:TreeViewScreenPanel()", "The GUIManagerPort has not been found");
            }
        }

        /// <summary>
        /// Clean-up resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            // Repeat calls skip handler removal but still reach base.Dispose.
            if (!m_bDisposed)
            {
                if (treeViewTabsControl != null)
                {
                    // Removing a new delegate instance works because delegates compare equal by
                    // target and method.
                    treeViewTabsControl.SelectedIndexChanged -= new EventHandler(TreeViewsTabs_OnSelectedIndexChanged);
                }
                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set GuiTree kernel
        /// </summary>
        /// <param name="kernel">kernel</param>
        public override void SetKernel(IKernel kernel)
        {
            // Base first, so the kernel field is set before InitPanel reads its ElementsProvider.
            base.SetKernel(kernel);
            InitPanel();
        }

        #endregion

        #region Windows

        /// <summary>
        /// Performs all handling for component initialization.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeViewTabsControl = new TabControlAdv();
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
            // 
            // pbxGrip
            // 
            this.pbxGrip.BackColor = System.Drawing.Color.DimGray;
            this.pbxGrip.Image = global::ExtGUILibrary.Properties.Resources.Splitter_1_normal;
            this.pbxGrip.Location = new System.Drawing.Point(-2, 149);
            this.pbxGrip.Name = "pbxGrip";
            this.pbxGrip.Size = new System.Drawing.Size(8, 92);
            this.pbxGrip.TabIndex = 1;
            this.pbxGrip.TabStop = false;
            this.pbxGrip.MouseLeave += new System.EventHandler(this.ResetCursorAndGrip);
            this.pbxGrip.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ChangeCursorAndGrip);
            this.pbxGrip.Click += new System.EventHandler(this.pbxGrip_Click);
            this.pbxGrip.MouseHover += new System.EventHandler(this.ChangeCursorAndGrip);
            this.pbxGrip.MouseEnter += new System.EventHandler(this.ChangeCursorAndGrip);
            // 
            // TreeViewScreenPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.pbxGrip);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "TreeViewScreenPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Size = new System.Drawing.Size(433, 390);
            this.Resize += new System.EventHandler(this.TreeViewScreenPanel_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.treeViewTabsControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGrip)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        #region Load Panel configuration

        /// <summary>
        /// Load the panel configuration
        /// </summary>
        /// <param name="clientOwnId">Id of the Client Panel</param>
        /// <param name="configModel">ConfigModel</param>
        /// <returns>TreeViewScreenPanelSetting</returns>
        private TreeViewScreenPanelSetting LoadPanelConfiguration(string clientOwnId, IModel configModel)
        {
            // A null model gives a null setting, which UpdatePanelByOwner ignores.
            TreeViewScreenPanelSetting panelConfig = null;

            if (configModel != null)
            {
                // The setting keeps the root config name of this moment; LoadConfiguration then
                // reads all its sections from the model.
                panelConfig = new TreeViewScreenPanelSetting(clientOwnId, rootConfigName, configModel);
                panelConfig.LoadConfiguration();
            }
            return panelConfig;
        }

        /// <summary>
        /// Create a tab page
        /// </summary>
        /// <param name="tabSetting">TabSetting</param>
        /// <returns>TabPageAdv</returns>
        private TabPageAdv CreateTabPage(TabSetting tabSetting)
        {
            TabPageAdv tabPage = new TabPageAdv();

            // The page is recorded before the attribute subscriptions, so a change raised right
            // after finds its page.
            attrControlDictionary.Add(tabSetting, tabPage);

            // LabelAttr must be non-null here and below; the tooltip attribute is optional.
            tabSetting.LabelAttr.ValueChanged += NotifyAttributeValueChanged;
            if (tabSetting.TooltipAttr != null)
            {
                tabSetting.TooltipAttr.ValueChanged += NotifyAttributeValueChanged;
            }

            tabPage.Name = tabSetting.Id;
            // Initial text; later label changes arrive through NotifyAttributeValueChanged.
            tabPage.Text = tabSetting.LabelAttr.AsString();
            if (tabSetting.TooltipAttr != null)
            {
                tabPage.ToolTipText = tabSetting.TooltipAttr.AsString();
            }
            // The configured order becomes the page TabIndex; pages are added to the control in
            // dictionary enumeration order, not sorted by it.
            tabPage.TabIndex = (int)tabSetting.Order;
            tabPage.Location = new System.Drawing.Point(1, 2);
            tabPage.Size = new System.Drawing.Size(245, 335);
            tabPage.ThemesEnabled = true;
            return tabPage;
        }

        /// <summary>
        /// Update Representations Modes Availabilities
        /// </summary>
        /// <param name="treeView">ExtPSTreeView</param>
        /// <param name="node">TreeNodeAdv</param>
        /// <returns>the Id of the representation mode to use, null if none is available</returns>
        private string UpdateRepresentationsModesAvailabilities(ExtPSTreeView treeView, TreeNodeAdv node)
        {
            // With a null node or tree, availabilities stay as they were, and both events still
            // fire, with null as the mode.
            string repModeId = null;

            if (node != null && treeView != null)
            {
                // The tree node Tag holds the structure node id used as the key in link and
                // availability settings.
                string strTreeViewNodeId = (string)node.Tag;

                // Resets every mode to false, then sets each mode that any registered owner links
                // to this node, so availability is the union over owners.
                foreach (string reprModeId in representationModes)
                {
                    representationModeAvailabilities[reprModeId] = false;
                }
                foreach (string clientOwnId in clientOwnerIds)
                {
                    if (treeViewScreenPanelConfigs.ContainsKey(clientOwnId))
                    {
                        TreeViewScreenPanelSetting clientOwnerPanelConfig = treeViewScreenPanelConfigs[clientOwnId];

                        if (clientOwnerPanelConfig.NodesRepresentationAvailabilities.ContainsKey(strTreeViewNodeId))
                        {
                            foreach (string reprModeId in clientOwnerPanelConfig.NodesRepresentationAvailabilities[strTreeViewNodeId])
                            {
                                // The indexer adds a mode that a link names but no Representations
                                // section declared; such a mode can be chosen but is not in
                                // representationModes.
                                representationModeAvailabilities[reprModeId] = true;
                            }
                        }
                    }
                }

                //Selection du premier reprMode dispo
                if (CurrentRepresentationModeId != null && representationModeAvailabilities.ContainsKey(CurrentRepresentationModeId) && representationModeAvailabilities[CurrentRepresentationModeId])
                {
                    // Keeps the current mode if the node still offers it, so moving between nodes
                    // does not switch views needlessly.
                    repModeId = CurrentRepresentationModeId;
                }
                else
                {
                    // Falls back to the first available mode in dictionary order; with modes A
                    // then B, current B, and a node linked only to A, A is returned.
                    foreach (string reprModeId in representationModeAvailabilities.Keys)
                    {
                        if (representationModeAvailabilities[reprModeId])
                        {
                            repModeId = reprModeId;
                            break;
                        }
                    }
                }
            }

            // Handlers are always told the recomputed state, even when nothing changed or nothing
            // is available.
            if (OnRepresentationModesAvailabilityChanged != null)
            {
                OnRepresentationModesAvailabilityChanged(representationModeAvailabilities);
            }
            if (OnRepresentationModeChanged != null)
            {
                OnRepresentationModeChanged(repModeId);
            }
            return repModeId;
        }

        /// <summary>
        /// Update Panel Byowner
        /// </summary>
        /// <param name="clientOwnId">Id of the Client Panel</param>
        /// <param name="panelConfig">TreeViewScreenPanelSetting</param>
        /// <param name="configModel">configModel</param>
        /// <param name="dataSourcePMPort">DataSourcePMPort</param>
        private void UpdatePanelByOwner(string clientOwnId, TreeViewScreenPanelSetting panelConfig, IModel configModel, IParametersManagerPort dataSourcePMPort)
        {
            // A null setting leaves the panel untouched and creates no linked-panel list for the
            // owner.
            if (panelConfig != null)
            {
                //Representations
                foreach (String reprModeId in panelConfig.RepresentationsSettings.Keys)
                {
                    // Each declared representation is handled once; owners declaring an id that
                    // already exists add nothing and are not recorded for it.
                    RepresentationSetting repSettings = panelConfig.RepresentationsSettings[reprModeId];

                    if (!representationModes.Contains(reprModeId))
                    {
                        representationModes.Add(reprModeId);
                        // New modes start unavailable until a node selection recomputes them.
                        representationModeAvailabilities.Add(reprModeId, false);

                        IList<string> rep = null;
                        // Records the owner that introduced the mode, so ReleasePanelByOwner can
                        // remove the mode and raise OnRepresentationRemoved.
                        if (!representationClientOwners.ContainsKey(clientOwnId))
                        {
                            rep = new List<string>();
                            representationClientOwners.Add(clientOwnId, rep);
                        }
                        else
                        {
                            rep = representationClientOwners[clientOwnId];
                        }
                        rep.Add(reprModeId);

                        if (OnRepresentationAdded != null)
                        {
                            OnRepresentationAdded(reprModeId,
                                repSettings.LabelAttr,
                                repSettings.BitmapFileNameAttr);
                        }
                    }
                }

                //TreeView Tabs
                foreach (string tabId in panelConfig.TabsSettings.Keys)
                {
                    // A tab id already created by another owner is reused; this owner's structure
                    // still reaches that tree through UpdateByOwner below.
                    TabSetting tabSetting = panelConfig.TabsSettings[tabId];

                    //If new tabId, create the tab
                    if (!treeViewTabs.ContainsKey(tabId))
                    {
                        //Create TreeView
                        ExtPSTreeView extPSTreeView = CreateTreeView(tabSetting);
                        // These four handlers are removed in ReleasePanelByOwner before the tree
                        // is disposed.
                        extPSTreeView.AfterSelect += new EventHandler(TreeView_OnNodeSelected);
                        extPSTreeView.AfterClick += new EventHandler(TreeView_AfterClick);
                        extPSTreeView.NodeRegister += new ExtPSTreeView.NodeRegisterEventHandler(this.TreeView_NodeRegister);
                        extPSTreeView.NodeUnregister += new ExtPSTreeView.NodeUnregisterEventHandler(this.TreeView_NodeUnregister);

                        //CreateTabPage
                        TabPageAdv tabPage = CreateTabPage(tabSetting);
                        // Each page holds exactly one tree, matched to it by the tab id key.
                        tabPage.Controls.Add(extPSTreeView);

                        treeViewTabsControl.Controls.Add(tabPage);

                        KeyValuePair<TabPageAdv, ExtPSTreeView> value = new KeyValuePair<TabPageAdv, ExtPSTreeView>(tabPage, extPSTreeView);
                        // The page and tree pair is stored under the tab id that CreateTabPage
                        // also used as the page name.
                        treeViewTabs.Add(tabId, value);

                        IList<string> clientOwnTabs = null;
                        // Only tabs this owner created are listed, so another owner's release
                        // never removes them.
                        if (!treeViewTabsClientOwner.ContainsKey(clientOwnId))
                        {
                            clientOwnTabs = new List<string>();
                            treeViewTabsClientOwner.Add(clientOwnId, clientOwnTabs);
                        }
                        else
                        {
                            clientOwnTabs = treeViewTabsClientOwner[clientOwnId];
                        }
                        clientOwnTabs.Add(tabId);

                        // When several new tabs are marked as default, the last one processed
                        // stays selected.
                        if (tabSetting.DefaultSelected)
                        {
                            treeViewTabsControl.SelectedTab = tabPage;
                        }
                    }
                }


                // With zero or one page the tab strip gets a zero item size so no header shows; a
                // second page switches back to Normal mode.
                if (treeViewTabsControl.TabPages.Count <= 1)
                {
                    treeViewTabsControl.SizeMode = TabSizeMode.FillToRight;
                    treeViewTabsControl.ItemSize = new System.Drawing.Size(0, 0);
                }
                else
                {
                    treeViewTabsControl.SizeMode = TabSizeMode.Normal;
                }

                // Maps each tab to the structure group it shows; the indexer throws
                // KeyNotFoundException if a link names a tab that no owner has declared.
                foreach (string tabId in panelConfig.TreeViewStructureTabLinks.Keys)
                {
                    string structureName = panelConfig.TreeViewStructureTabLinks[tabId];

                    // Structure groups are read from the owner's configuration model, not from the
                    // data source.
                    IGroup structureGroup = configModel.GetGroup(structureName);

                    // Passes the owner id so each tree can later drop exactly this owner's
                    // content.
                    treeViewTabs[tabId].Value.UpdateByOwner(clientOwnId, structureGroup);
                }

                // Styles for tabs that do not exist are skipped; those that apply use the owner's
                // data source port and the "DeviceParameters" model.
                foreach (string tabId in panelConfig.TreeViewStylesSettings.Keys)
                {
                    StylesSetting styleSettings = panelConfig.TreeViewStylesSettings[tabId];

                    if (treeViewTabs.ContainsKey(tabId))
                    {
                        ExtPSTreeView extPSTreeView = treeViewTabs[tabId].Value;
                        extPSTreeView.UpdateStylesSettings(styleSettings.ApplicationSettings, dataSourcePMPort, "DeviceParameters");
                    }
                }

                // Starts the owner's linked-panel list empty; Dictionary.Add throws if one already
                // exists for this owner.
                IList<IPanelContainer> panelsList = new List<IPanelContainer>();
                panelsListClientOwners.Add(clientOwnId, panelsList);
            }
        }

        /// <summary>
        /// Runs at the end of RegisterClient, once this owner's settings and ports are stored, and
        /// gives each linked tree the same structure groups as UpdatePanelByOwner.
        /// </summary>
        private void scanTreeViewNodesForLinking(string clientOwnId, TreeViewScreenPanelSetting panelConfig, IModel configModel)
        {
            foreach (string tabId in panelConfig.TreeViewStructureTabLinks.Keys)
            {
                string structureName = panelConfig.TreeViewStructureTabLinks[tabId];

                IGroup structureGroup = configModel.GetGroup(structureName);

                // Needs every linked tab to exist, as in UpdatePanelByOwner.
                treeViewTabs[tabId].Value.scanAllNodes(clientOwnId, structureGroup);
            }

        }

        /// <summary>
        /// Creates the owner's list on demand and never adds the same panel twice.
        /// </summary>
        private void UpdateClientOwnAndPanelsList(string clientOwnId, IPanelContainer panel)
        {
            if (!panelsListClientOwners.ContainsKey(clientOwnId))
            {
                panelsListClientOwners.Add(clientOwnId, new List<IPanelContainer>());
            }
            if (!panelsListClientOwners[clientOwnId].Contains(panel))
            {
                panelsListClientOwners[clientOwnId].Add(panel);
            }
        }

        /// <summary>
        /// Release the TreeView panel and all FunctionnalPanels by the ClientOwn.
        /// </summary>
        /// <param name="clientOwnId"></param>
        private void ReleasePanelByOwner(string clientOwnId)
        {
            // Every tree, including tabs created by other owners, drops this owner's content.
            foreach (string tabId in treeViewTabs.Keys)
            {
                KeyValuePair<TabPageAdv, ExtPSTreeView> value = treeViewTabs[tabId];
                value.Value.ReleaseByOwner(clientOwnId);
            }
            // Only tabs this owner created are torn down; shared tabs created by others remain.
            if (treeViewTabsClientOwner.ContainsKey(clientOwnId))
            {
                IList<string> clientTabs = treeViewTabsClientOwner[clientOwnId];
                foreach (string tabId in clientTabs)
                {
                    // Reads the owner's stored settings, so this must run before UnRegisterClient
                    // removes them.
                    TabSetting tabSetting = treeViewScreenPanelConfigs[clientOwnId].TabsSettings[tabId];
                    tabSetting.LabelAttr.ValueChanged -= NotifyAttributeValueChanged;
                    if (tabSetting.TooltipAttr != null)
                    {
                        tabSetting.TooltipAttr.ValueChanged -= NotifyAttributeValueChanged;
                    }
                    // After unsubscribing, stale attribute changes can no longer reach the removed
                    // page.
                    attrControlDictionary.Remove(tabSetting);

                    KeyValuePair<TabPageAdv, ExtPSTreeView> value = treeViewTabs[tabId];
                    ExtPSTreeView extPSTreeView = value.Value;
                    TabPageAdv tabPage = value.Key;

                    // Clears the selected page reference when that page is about to disappear.
                    if (tabPage == currentSelectedTabPage)
                    {
                        currentSelectedTabPage = null;
                    }

                    // Handlers are detached before Dispose so the disposed tree cannot call back
                    // into this panel.
                    extPSTreeView.NodeRegister -= new ExtPSTreeView.NodeRegisterEventHandler(TreeView_NodeRegister);
                    extPSTreeView.NodeUnregister -= new ExtPSTreeView.NodeUnregisterEventHandler(TreeView_NodeUnregister);
                    extPSTreeView.AfterClick -= TreeView_AfterClick;
                    extPSTreeView.AfterSelect -= TreeView_OnNodeSelected;
                    extPSTreeView.Dispose();

                    tabPage.Controls.Clear();
                    // Detaches the page from the tab control.
                    if (treeViewTabsControl.Controls.Contains(tabPage))
                    {
                        treeViewTabsControl.Controls.Remove(tabPage);
                    }

                    if (treeViewTabs.ContainsKey(tabId))
                    {
                        treeViewTabs.Remove(tabId);
                    }
                }
                // Once removed from treeViewTabs, the same tab id is created again if a later
                // owner declares it.
                clientTabs.Clear();
                treeViewTabsClientOwner.Remove(clientOwnId);
            }

            if (representationClientOwners.ContainsKey(clientOwnId))
            {
                IList<string> clientReps = representationClientOwners[clientOwnId];
                // Removes only modes this owner introduced, and tells listeners about each one.
                foreach (string reprId in clientReps)
                {
                    representationModes.Remove(reprId);
                    representationModeAvailabilities.Remove(reprId);

                    if (OnRepresentationRemoved != null)
                    {
                        OnRepresentationRemoved(reprId);
                    }

                }
                clientReps.Clear();
                representationClientOwners.Remove(clientOwnId);
            }

            if (panelsListClientOwners.ContainsKey(clientOwnId))
            {
                // Each linked panel is told which owner left; the cast requires those panels to
                // implement IWidgetControl.
                foreach (IPanelContainer panel in panelsListClientOwners[clientOwnId])
                {
                    ((IWidgetControl)panel).SetPropertyValue(_OWNER_REMOVED, clientOwnId);
                }
                // Entries added later by UpdateClientOwnAndPanelsList for this owner id would
                // start a new list.
                panelsListClientOwners.Remove(clientOwnId);
            }
        }

        #endregion

        /// <summary>
        /// Get the LinkSetting for the given Representation and the given treeViewStructureNode
        /// </summary>
        /// <param name="representationId">representationId</param>
        /// <param name="tabId">tab Id</param>
        /// <param name="treeViewStructureNodeId">treeViewStructureNodeId</param>
        /// <returns>LinkSetting</returns>
        public LinkSetting GetNodeLink(string representationId, string tabId, string treeViewStructureNodeId)
        {
            LinkSetting foundLinkSetting = null;

            // Builds the same key as LoadLinksSettings; representation "R1", tab "T2" and node
            // "N7" give "R1#T2#N7".
            string linkId = representationId + '#' + tabId + '#' + treeViewStructureNodeId;
            // Walks from the newest owner to the oldest and stops at the first match, so a later
            // owner overrides an earlier link for the same key.
            for (int i = clientOwnerIds.Count; i > 0; i--)
            {
                string clientOwnerId = clientOwnerIds[i - 1];
                if (treeViewScreenPanelConfigs.ContainsKey(clientOwnerId))
                {
                    TreeViewScreenPanelSetting treeViewScreenPanelConfig = treeViewScreenPanelConfigs[clientOwnerId];
                    // Returns null when no registered owner defines the key; the caller then finds
                    // no panel.
                    if (treeViewScreenPanelConfig.LinksSettings.ContainsKey(linkId))
                    {
                        foundLinkSetting = treeViewScreenPanelConfig.LinksSettings[linkId];
                        break;
                    }
                }
            }
            return foundLinkSetting;
        }

        /// <summary>
        /// Get the FilterSetting for the given id
        /// </summary>
        /// <param name="linkId">linkId</param>
        /// <returns>List of FilterSetting</returns>
        public Dictionary<string, string> GetNodeFilterSettings(string linkId)
        {
            // Returns null when no owner has filters for this link id.
            Dictionary<string, string> filterIdValue = null;

            // Like GetNodeLink, the newest owner with filters for the link wins; filters from
            // different owners are not merged.
            for (int i = clientOwnerIds.Count; i > 0; i--)
            {
                string clientOwnerId = clientOwnerIds[i - 1];
                if (treeViewScreenPanelConfigs.ContainsKey(clientOwnerId))
                {
                    TreeViewScreenPanelSetting treeViewScreenPanelConfig = treeViewScreenPanelConfigs[clientOwnerId];
                    if (treeViewScreenPanelConfig.FilterSettings.ContainsKey(linkId))
                    {
                        List<FilterSetting> foundFilerParams = treeViewScreenPanelConfig.FilterSettings[linkId];

                        filterIdValue = new Dictionary<string, string>();
                        foreach (FilterSetting filterSetting in foundFilerParams)
                        {
                            // Within one owner, a later filter on the same attribute id overwrites
                            // the earlier value.
                            filterIdValue[filterSetting.FilterAttributeId] = filterSetting.FilterValue;
                        }
                        break;
                    }
                }
            }
            return filterIdValue;
        }

        /// <summary>
        /// Apply the property named 'propertyName' with value 'propertyValue'
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        /// <param name="propertyValue">propertyValue</param>
        public override void ApplyProperty(string propertyName, object propertyValue)
        {
            if (propertyName != null )
            {
                // Register and unregister values are cast to object arrays here, so a value of
                // another type throws before anything is stored.
                if (propertyName == _REGISTER_CLIENT ||
                    propertyName == _UNREGISTER_CLIENT)
                {
                    string clientOwnId = (string)((object[])propertyValue)[0];

                    SetPropertyValue(propertyName, propertyValue);
                    return;
                }
            }
            // Every other property, supported or not, goes to SetPropertyValue as well.
            SetPropertyValue(propertyName, propertyValue);
        }

        /// <summary>
        /// Is the property named 'propertyName' supported
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        /// <returns>true if the propertyName is supported</returns>
        public override bool IsPropertySupported(string propertyName)
        {
            // Only the three client and selection properties count as supported; others are still
            // passed to the base class when set.
            bool isPropertySuppoted = false;
            
            if (propertyName != null)
            {
                if (    propertyName == _REGISTER_CLIENT ||
                        propertyName == _UNREGISTER_CLIENT ||
                        propertyName == _UPDATE_CURRENT_SELECTED_PANEL)
                {
                    isPropertySuppoted = true;
                }
            }
            
            return isPropertySuppoted;
        }

        /// <summary>
        /// Set the property named 'propertyName' with value 'propertyValue'
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        /// <param name="propertyValue">propertyValue</param>
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            // Marshals to the UI thread and waits, since registration creates and removes
            // controls.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    SetPropertyValue(propertyName, propertyValue);
                });
                return;
            }

            // The base class receives the value first, whether or not it is applied or queued
            // below.
            base.SetPropertyValue(propertyName, propertyValue);

            string clientOwnId = null;

            if (propertyName != null )
            {
                if (propertyName == _REGISTER_CLIENT)
                {
                    if (propertyValue != null)
                    {
                        object[] values = (object[])propertyValue;
                        clientOwnId = (string)values[0];

                        // When displayed, the owner is registered at once; items 1 and 2 of the
                        // array are the config port and the data source port.
                        if (isDisplayed)
                        {
                            IParametersManagerPort configPMPort = (IParametersManagerPort)values[1];
                            IParametersManagerPort dataSourcePMPort = (IParametersManagerPort)values[2];
                            RegisterClient(clientOwnId, configPMPort, dataSourcePMPort);
                            return;
                        }
                        else
                        {
                            // When hidden, the request is queued. If owner A is unregistered and
                            // then registered again while hidden, both keys wait and BuildLayout
                            // applies the unregister first.
                            string dico_key = clientOwnId + '.' + _REGISTER_CLIENT;

                            if (newRegisteredUnRegisteredClientOwners.ContainsKey(dico_key))
                            {
                                newRegisteredUnRegisteredClientOwners.Remove(dico_key);
                            }
                            newRegisteredUnRegisteredClientOwners.Add(dico_key, values);

                            return;
                        }
                    }
                }
                else if (propertyName == _UNREGISTER_CLIENT)
                {
                    if (propertyValue != null)
                    {
                        object[] values = (object[])propertyValue;
                        clientOwnId = (string)values[0];

                        // Same queueing rule as registration, under a separate key.
                        if (isDisplayed)
                        {
                            UnRegisterClient(clientOwnId);
                            return;
                        }
                        else
                        {
                            string dico_key = clientOwnId + '.' + _UNREGISTER_CLIENT;

                            if (newRegisteredUnRegisteredClientOwners.ContainsKey(dico_key))
                            {
                                newRegisteredUnRegisteredClientOwners.Remove(dico_key);
                            }
                            newRegisteredUnRegisteredClientOwners.Add(dico_key, values);

                            return;
                        }
                    }
                }
                else if (propertyName == _UPDATE_CURRENT_SELECTED_PANEL)
                {
                    // Recomputes the selected panel for the current node; the panel is resolved
                    // with property pushing enabled.
                    if (CurrentSelectedNode != null)
                    {
                        string strTreeViewNodeId = (string)CurrentSelectedNode.Tag;

                        // The check is on the current tree's live selection, which may have been
                        // cleared since the last selection event.
                        if (CurrentSelectedTreeView.SelectedNode != null)
                        {
                            IPanelContainer widget = GetAssociatedPanel(CurrentSelectedTreeView, CurrentSelectedTreeView.SelectedNode, true);
                            currentSelectedPanel = widget;
                        }
                        else
                        {
                            currentSelectedPanel = null;
                        }
                    }
                    else
                    {
                        currentSelectedPanel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Build the layout of the panel
        /// </summary>
        /// <param name="context">context</param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Grip availability is decided once here; subscribing to OnSplitWindowGripClicked
            // later does not enable it.
            if (this.OnSplitWindowGripClicked == null)
                this.pbxGrip.Enabled = false;

            // Set before the queue replay so requests arriving during it are applied at once
            // rather than queued again.
            isDisplayed = true;

            // First pass applies unregistrations only, so an owner queued for both is removed
            // before its new registration.
            foreach (string key in newRegisteredUnRegisteredClientOwners.Keys)
            {
                if (key.EndsWith('.' + _UNREGISTER_CLIENT))
                {
                    string clientOwnId = (string)((object[])newRegisteredUnRegisteredClientOwners[key])[0];

                    UnRegisterClient(clientOwnId);
                }
            }

            // Second pass registers queued owners; RegisterClient ignores owners that are still
            // registered.
            foreach (string key in newRegisteredUnRegisteredClientOwners.Keys)
            {
                if (key.EndsWith('.' + _REGISTER_CLIENT))
                {
                    string clientOwnId = (string)((object[])newRegisteredUnRegisteredClientOwners[key])[0];
                    IParametersManagerPort configPMPort = (IParametersManagerPort)((object[])newRegisteredUnRegisteredClientOwners[key])[1];
                    IParametersManagerPort dataSourcePMPort = (IParametersManagerPort)((object[])newRegisteredUnRegisteredClientOwners[key])[2];
                    RegisterClient(clientOwnId, configPMPort, dataSourcePMPort);
                }
            }
            // Emptied after both passes, so each queued request runs once.
            newRegisteredUnRegisteredClientOwners.Clear();
        }

        public override void DestroyLayout()
        {
            base.DestroyLayout();

            // From here on, register and unregister requests are queued until the next
            // BuildLayout.
            isDisplayed = false;
        }

        /// <summary>
        /// Unload the panel
        /// </summary>
        public override void Unload()
        {
            // Marshals to the UI thread like SetPropertyValue.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    Unload();
                });
                return;
            }
            base.Unload();

            // Detached first so tab removals during the unregistering below do not trigger
            // selection logic.
            treeViewTabsControl.SelectedIndexChanged -= new EventHandler(TreeViewsTabs_OnSelectedIndexChanged);
            // Goes backwards by index because UnRegisterClient removes the owner from this list.
            for (int i = clientOwnerIds.Count; i > 0; i--)
            {
                string clientOwnerId = clientOwnerIds[i - 1];
                UnRegisterClient(clientOwnerId);
            }

            clientOwnerIds.Clear();

            // Requests queued while hidden are dropped, not replayed.
            newRegisteredUnRegisteredClientOwners.Clear();

            guiManagerPort = null;

            // Without a kernel, TreeView_NodeRegister no longer creates a linker or registers
            // links.
            kernel = null;

            currentSelectedNode = null;

            currentSelectedTreeView = null;

            currentSelectedTabPage = null;

            currentSelectedPanel = null;

            treeViewTabsControl.ThemesEnabled = false;
            // The tab control reference is cleared, so later calls that use it, such as
            // SelectCurrentTabTreeNode, will fail; Unload ends the panel's use.
            treeViewTabsControl = null;
        }

        /// <summary>
        /// Change the culture of the UI
        /// </summary>
        /// <param name="newCulture">newCulture</param>
        public override void ChangeUICulture(CultureInfo newCulture)
        {
            m_currentCulture = newCulture;

            // Only panels reached through links receive the culture; the trees and tabs get it
            // through the base call.
            foreach (IList<IPanelContainer> panelsList in panelsListClientOwners.Values)
            {
                foreach (IPanelContainer panel in panelsList)
                {
                    panel.ChangeUICulture(newCulture);
                }
            }

            base.ChangeUICulture(newCulture);
        }

        #region Specifics Services Methods

        /// <summary>
        /// Register a client
        /// </summary>
        /// <param name="clientOwnId">Id of the Client Panel</param>
        /// <param name="configPMPort">configPMPort</param>
        /// <param name="dataSourcePMPort">DataSourcePMPort</param>
        protected bool RegisterClient(string clientOwnId, IParametersManagerPort configPMPort, IParametersManagerPort dataSourcePMPort)
        {
            bool result = false;
            // A null id or an owner already registered returns false and changes nothing.
            if (clientOwnId != null && !clientOwnerIds.Contains(clientOwnId))
            {
                // The config port must be non-null; the settings come from its "ExtraDataPM"
                // model, and a null model makes registration return false.
                IModel configModel = configPMPort.GetModel("ExtraDataPM");

                if (configModel != null)
                {
                    //Load the Panel configuration
                    TreeViewScreenPanelSetting panelConfig = LoadPanelConfiguration(clientOwnId, configModel);

                    //Update panel by owner
                    UpdatePanelByOwner(clientOwnId, panelConfig, configModel, dataSourcePMPort);

                    //Register client
                    clientOwnerIds.Add(clientOwnId);

                    //Store TreeViewScreenPanelConfig
                    treeViewScreenPanelConfigs.Add(clientOwnId, panelConfig);

                    //Store ParametersManager
                    dataSourcePMPorts.Add(clientOwnId, dataSourcePMPort);
                    // Below, the owner's settings and ports are in place before
                    // SelectCurrentTabTreeNode re-resolves the selected node, so the new owner's
                    // links can apply at once.
                    configPMPorts.Add(clientOwnId, configPMPort);

                    //Mise a jour du noeud en fonction du clientOwner et du TabPanel
                    SelectCurrentTabTreeNode();

                    // Runs last, when this owner's tabs, settings and ports all exist.
                    scanTreeViewNodesForLinking(clientOwnId, panelConfig, configModel);

                    result = true;

                }
            }
            return result;
        }

        /// <summary>
        /// Un-register a client
        /// </summary>
        /// <param name="clientOwnId">Id of the Client Panel</param>
        protected void UnRegisterClient(string clientOwnId)
        {
            // Releasing the controls first matters, because ReleasePanelByOwner reads the owner's
            // settings removed just below.
            if (clientOwnId != null )
            {
                //Dispose panel
                ReleasePanelByOwner(clientOwnId);

                //Release TreeViewScreenPanelConfig
                if (treeViewScreenPanelConfigs.ContainsKey(clientOwnId))
                {
                    // Release clears the setting's collections before the owner's entry goes.
                    treeViewScreenPanelConfigs[clientOwnId].Release();
                    treeViewScreenPanelConfigs.Remove(clientOwnId);
                }

                //Release ParametersManager
                if (dataSourcePMPorts.ContainsKey(clientOwnId))
                {
                    dataSourcePMPorts.Remove(clientOwnId);
                }
                if (configPMPorts.ContainsKey(clientOwnId))
                {
                    configPMPorts.Remove(clientOwnId);
                }

                //Un-Register client
                if (clientOwnerIds.Contains(clientOwnId))
                {
                    clientOwnerIds.Remove(clientOwnId);
                }
                // Re-resolves the current node so its panel reflects only the owners that remain.
                SelectCurrentTabTreeNode();
            }
        }

        /// <summary>
        /// Select the TreeView Node in the current TreeView
        /// </summary>
        protected void SelectCurrentTabTreeNode()
        {
            // Only the selected tab's tree is re-evaluated; other tabs wait until they are
            // selected.
            if (treeViewTabsControl.SelectedTab != null)
            {
                string tabId = treeViewTabsControl.SelectedTab.Name;
                if (treeViewTabs.ContainsKey(tabId))
                {
                    ExtPSTreeView treeView = treeViewTabs[tabId].Value;
                    TreeNodeAdv selectedNodeTV = treeView.SelectedNode;
                    if (selectedNodeTV != null)
                    {
                        // Clearing the current node defeats the same-node check in
                        // TreeView_OnNodeSelected, forcing the panel lookup to run again.
                        currentSelectedNode = null;
                        TreeView_OnNodeSelected(treeView, new EventArgs());
                    }
                }
            }
            else
            {
                // With no selected tab, listeners are told to show nothing.
                if (OnNodeSelected != null)
                {
                    OnNodeSelected(null, null, null);
                }
            }
        }

        /// <summary>
        /// Update the panel property
        /// </summary>
        /// <param name="panel">IPanelContainer</param>
        /// <param name="propertyName">propertyName</param>
        /// <param name="obj">Object</param>
        /// <returns>true if the property of the panel has been updated</returns>
        protected bool UpdatePanelProperty(IPanelContainer panel, string propertyName, Object obj)
        {
            bool result = false;

            // IsSubclassOf is false for an exact FunctionalPanel instance, so only derived panel
            // types are updated; otherwise false is returned.
            if (panel != null && panel.GetType().IsSubclassOf(typeof(FunctionalPanel)))
            {
                result = ((FunctionalPanel)panel).UpdatePropertyValue(propertyName, obj);
            }
            return result;

        }

        /// <summary>
        /// Select Representation mode
        /// </summary>
        /// <param name="reprModeId">reprModeId</param>
        /// <param name="bUpdateCurrentReprModeId">bUpdateCurrentReprModeId</param>
        protected void SelectRepresentationMode(string reprModeId, bool bUpdateCurrentReprModeId)
        {
            // Does nothing when the requested mode is already current.
            if (reprModeId != currentRepresentationModeId)
            {
                // Needs a selected node and tree; both are dereferenced without checks.
                string strTreeViewNodeId = (string)CurrentSelectedNode.Tag;

                IPanelContainer widget = GetAssociatedPanel(reprModeId,
                                    CurrentSelectedTreeView.Name,
                                    strTreeViewNodeId,
                                    true);
                currentSelectedPanel = widget;

                // When false, the panel switches but node selection keeps preferring the previous
                // current mode.
                if (bUpdateCurrentReprModeId)
                {
                    currentRepresentationModeId = reprModeId;
                }
            }
        }

        /// <summary>
        /// Return the associated panel
        /// </summary>
        /// <param name="treeView">ExtPSTreeView</param>
        /// <param name="treeNode">TreeNodeAdv</param>
        /// <param name="bSelectPanel">bSelectPanel</param>
        /// <returns>IPanelContainer</returns>
        protected IPanelContainer GetAssociatedPanel(ExtPSTreeView treeView, TreeNodeAdv treeNode, bool bSelectPanel)
        {
            // Recomputes availabilities for this node first, raising both availability events, and
            // uses the chosen mode for the lookup.
            string repreModeId = UpdateRepresentationsModesAvailabilities(treeView, treeNode);
            string strTreeViewNodeId = (string)treeNode.Tag;

            // The tree's Name serves as the tab id part of the link key.
            return GetAssociatedPanel(repreModeId, treeView.Name, strTreeViewNodeId, bSelectPanel);
        }

        /// <summary>
        /// Return the associated panel.
        /// </summary>
        /// <param name="representationId">representationId</param>
        /// <param name="tabId">tabId</param>
        /// <param name="treeViewStructureNodeId">treeViewStructureNodeId</param>
        /// <param name="bSelectPanel">bSelectPanel</param>
        /// <returns>IPanelContainer.</returns>
        protected IPanelContainer GetAssociatedPanel(string representationId, string tabId, string treeViewStructureNodeId, bool bSelectPanel)
        {
            IPanelContainer widget = null;

            // No link means a null result and no side effects.
            LinkSetting linkSetting = GetNodeLink(representationId, tabId, treeViewStructureNodeId);
            if (linkSetting != null)
            {
                // The panel is fetched by the id stored in the link; a null result ends the
                // method.
                widget = GUITool.GetPanel(linkSetting.PanelId);
                if (widget != null)
                {
                    // Clicks pass false, which only resolves the panel without recording it or
                    // pushing properties.
                    if (bSelectPanel)
                    {
                        // The panel is recorded under the link's owner, which may differ from the
                        // owner whose tab shows the node.
                        UpdateClientOwnAndPanelsList(linkSetting.ClientOwnerId, widget);

                        if (widget.GetType().IsSubclassOf(typeof(FunctionalPanel)))
                        {
                            FunctionalPanel _functionalPanel = (FunctionalPanel)widget;

                            // The link owner's data source port is required here; the indexer
                            // throws if it is missing.
                            IParametersManagerPort pmPort = dataSourcePMPorts[linkSetting.ClientOwnerId];
                            // Panels always get the "DeviceParameters" model id paired with the
                            // owner's data source port.
                            KeyValuePair<IParametersManagerPort, string> pmport_modelid = new KeyValuePair<IParametersManagerPort, string>(pmPort, "DeviceParameters");
                            //dans le cas ou la datasource n'est pas une liste,
                            //on ne doit pas se baser uniquement sur le checkdataSource du DataSourcedpanel
                            //car on pourrait etre dans le meme dataSource mais le DataSourcedpanel
                            //a un user filter different

                            //afin de detecter le type, on compare donc chaque datasourceparam a l'id de la datasource du nouveau panel
                            bool isPanelParametersChanged = false;

                            // Reads what the panel currently shows, to compare it with what this
                            // link needs.
                            object strThreadingModel = _functionalPanel.GetPropertyValue(_DTM_THREADING_MODEL);
                            object o_datasource_pmport_modelid = _functionalPanel.GetPropertyValue(_DATA_SOURCE_PMPORT_MODELID);
                            object datasource_dataset = _functionalPanel.GetPropertyValue(_DATA_SOURCE_DATASET);
                            bool isDataSourceFilterSetSupported = _functionalPanel.IsPropertySupported(_DATA_SOURCE_FILTERSET);


                            // A panel missing any of the three values is treated as changed and
                            // gets the full set.
                            if ((strThreadingModel == null) ||
                                 (o_datasource_pmport_modelid == null) || (datasource_dataset == null))
                            {
                                isPanelParametersChanged = true;
                            }
                            else
                            {
                                // Each mismatch, in threading model, dataset id or port/model
                                // pair, marks the panel as changed.
                                if ((strThreadingModel as string) != strDTMThreadingModel)
                                {
                                    isPanelParametersChanged = true;
                                }
                                if ((datasource_dataset as string) != linkSetting.DataSourceId)
                                {
                                    isPanelParametersChanged = true;
                                }

                                IParametersManagerPort ds_pmport;
                                string ds_modelid;

                                // The cast requires the panel to store its port and model as a
                                // KeyValuePair, as this method writes it.
                                KeyValuePair<IParametersManagerPort,string> ds_pmport_modelid = (KeyValuePair<IParametersManagerPort, string>)o_datasource_pmport_modelid;

                                ds_pmport = ds_pmport_modelid.Key;
                                ds_modelid = ds_pmport_modelid.Value;

                                // Ports are compared by reference and the model ids by string
                                // value.
                                if ((ds_pmport != pmport_modelid.Key) || (ds_modelid != pmport_modelid.Value))
                                {
                                    isPanelParametersChanged = true;
                                }
                            }


                            
                            // Filters are looked up with the link's own id, not its composite key.
                            Dictionary<string, string> filterIdValue = GetNodeFilterSettings(linkSetting.Id);
                            if (isPanelParametersChanged)
                            {
                                // Grid panels disable this panel and show a wait cursor on the
                                // parent during the update; both are restored below.
                                if (_functionalPanel is GridPanel)
                                {
                                    if (this.Parent != null)
                                        this.Parent.Cursor = Cursors.WaitCursor;
                                    this.Enabled = false;
                                }

                                // The threading model, port/model pair and dataset are written in
                                // that order before any filter set.
                                _functionalPanel.UpdatePropertyValue(_DTM_THREADING_MODEL, strDTMThreadingModel);
                                _functionalPanel.UpdatePropertyValue(_DATA_SOURCE_PMPORT_MODELID, pmport_modelid);
                                _functionalPanel.UpdatePropertyValue(_DATA_SOURCE_DATASET, linkSetting.DataSourceId);

                                if (isDataSourceFilterSetSupported)
                                {
                                    _functionalPanel.UpdatePropertyValue(_DATA_SOURCE_FILTERSET, filterIdValue);
                                }

                                if (_functionalPanel is GridPanel)
                                {
                                    this.Enabled = true;
                                    if (this.Parent != null)
                                        this.Parent.Cursor = Cursors.Default;
                                }
                            }
                            else if (isDataSourceFilterSetSupported)
                            {
                                // With an unchanged data source, only filters are refreshed, since
                                // different links to the same source may carry different filters;
                                // a null filter map is sent when the link has none.
                                _functionalPanel.UpdatePropertyValue(_DATA_SOURCE_FILTERSET, filterIdValue);
                            }

                        }
                    }
                }
            }
            // Returned even when the panel is not a FunctionalPanel, in which case no properties
            // were pushed.
            return widget;
        }

        #endregion

        #region attribute Value has changed

        /// <summary>
        /// Notify when attribute value changes
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="attribute">attribute</param>
        private void NotifyAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Linear scan that compares attributes by reference and stops at the first tab using
            // the attribute, testing the label before the tooltip.
            foreach (KeyValuePair<TabSetting, TabPageAdv> value in attrControlDictionary)
            {
                if (value.Key.LabelAttr == attribute)
                {
                    value.Value.Text = attribute.AsString();
                    break;
                }
                else if (value.Key.TooltipAttr == attribute)
                {
                    value.Value.ToolTipText = attribute.AsString();
                    break;
                }
            }
        }

        #endregion

        #region TreeView

        /// <summary>
        /// Observer for the event AfterClick for the TreeView
        /// </summary>
        /// <param name="sender">TreeView</param>
        /// <param name="e">EventArgs</param>
        private void TreeView_AfterClick(object sender, EventArgs e)
        {
            // Sender must be an ExtPSTreeView; the cast result is used without a null check.
            ExtPSTreeView treeView = sender as ExtPSTreeView;

            TreeNodeAdv clickedNode = treeView.ClickedNode;
            if (clickedNode != null)
            {
                // Resolves the panel without selecting it, so clicks never push data source
                // properties.
                IPanelContainer widget = GetAssociatedPanel(treeView, clickedNode, false);

                if (OnNodeClicked != null)
                {
                    OnNodeClicked(treeView, clickedNode, widget);
                }
            }
        }

        /// <summary>
        /// Observer for the event AfterSelect for the TreeView
        /// </summary>
        /// <param name="sender">TreeView</param>
        /// <param name="e">EventArgs</param>
        private void TreeView_OnNodeSelected(object sender, EventArgs e)
        {
            // Also reached from the tab change and SelectCurrentTabTreeNode paths with the tree
            // passed as sender.
            ExtPSTreeView treeView = sender as ExtPSTreeView;

            TreeNodeAdv selectedNode = treeView.SelectedNode;
            // Selecting the node that is already current does nothing; SelectCurrentTabTreeNode
            // clears it to force a refresh.
            if (selectedNode != null && selectedNode != currentSelectedNode)
            {
                // Resolves and prepares the panel before listeners are told, so they receive a
                // panel that is already updated.
                IPanelContainer widget = GetAssociatedPanel(treeView, selectedNode, true);

                if (OnNodeSelected != null)
                {
                    OnNodeSelected(treeView, selectedNode, widget);
                }
                // State is stored after the event, so during the event the CurrentSelected
                // properties still show the previous selection.
                currentSelectedNode = selectedNode;
                currentSelectedPanel = widget;
                currentSelectedTreeView = treeView;
            }
        }

        /// <summary>
        /// Observer for the event SelectedIndexChanged for the TreeView
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="args">EventArgs</param>
        private void TreeViewsTabs_OnSelectedIndexChanged(object sender, EventArgs args)
        {
            //page courante
            TabPageAdv tabPage = treeViewTabsControl.SelectedTab;
            // The page name is the tab id; its tree's selection is replayed as a node selection.
            if (tabPage != null)
            {
                // Recorded even if the node-selection path then does nothing.
                currentSelectedTabPage = tabPage;

                //Id de la page courante
                string tabId = tabPage.Name;

                //TreeView lié à la page courante
                ExtPSTreeView treeView = treeViewTabs[tabId].Value;

                // If the tab's selected node equals the current node, the same-node check makes
                // this call do nothing.
                TreeView_OnNodeSelected(treeView, null);
            }
        }

        private void TreeView_NodeRegister(ExtPSTreeView treeview, TreeNodeAdv subNode, IGroup configGroup)
        {
            // Reads the three hide settings from the node's configuration group; any may be
            // missing.
            IAttribute hiddenElementTypeAttr = configGroup.GetAttribute("HiddenElementType");
            IAttribute hiddenElementAttr = configGroup.GetAttribute("HiddenElementAttributeName");
            IAttribute hiddenElementNameAttr = configGroup.GetAttribute("HiddenElementName");

            bool isPropertyType = false;

            // "Property" means the hide flag is a property of a named attribute rather than an
            // attribute itself.
            if (hiddenElementTypeAttr != null && "Property".Equals(hiddenElementTypeAttr.AsString()))
            {
                isPropertyType = true;
            }

            // Both names are needed; without them the node gets no hide binding.
            if (hiddenElementAttr != null && hiddenElementNameAttr != null)
            {
                string hiddenElementAttrName = hiddenElementAttr.AsString();
                string hiddenElementName = hiddenElementNameAttr.AsString();

                // Evaluating the node's mode also resets shared availabilities and raises both
                // availability events for this node.
                string representationId = UpdateRepresentationsModesAvailabilities(treeview, subNode);

                if (representationId != null)
                {
                    string strTreeViewNodeId = (string)subNode.Tag;
                    string tabId = treeview.Name;

                    // The link decides which owner's data source and which dataset hold the hide
                    // flag.
                    LinkSetting linkSetting = GetNodeLink(representationId, tabId, strTreeViewNodeId);

                    if (linkSetting != null)
                    {
                        // The hide flag lives in the "DeviceParameters" model of the link owner's
                        // data source port.
                        IModel deviceParameters = dataSourcePMPorts[linkSetting.ClientOwnerId].GetModel("DeviceParameters");
                        if (deviceParameters != null)
                        {
                            IGroup datasourceGroup = deviceParameters.GetGroup(linkSetting.DataSourceId);
                            if (datasourceGroup != null)
                            {
                                IList<IParameter> parameters = datasourceGroup.GetParameters();
                                // Only datasets with exactly one parameter are bound; any other
                                // count skips the node.
                                if (parameters.Count == 1)
                                {
                                    IParameter parameter = parameters[0];

                                    IAttribute attr = null;

                                    if (isPropertyType)
                                    {
                                        // Property type: attribute named hiddenElementName, then
                                        // its property hiddenElementAttrName. Otherwise the
                                        // attribute named hiddenElementAttrName is used directly.
                                        attr = parameter.GetAttribute(hiddenElementName).GetProperty(hiddenElementAttrName);
                                    }
                                    else
                                    {
                                        attr = parameter.GetAttribute(hiddenElementAttrName);
                                    }

                                    if (attr != null && kernel != null)
                                    {
                                        // One linker serves all nodes and reports back to this
                                        // panel through NotificationLinkedDataHasChanged.
                                        if (linker == null)
                                        {
                                            linker = new Linker.Linker(this, kernel);
                                        }

                                        NodeLinkerData linkerData = new NodeLinkerData(treeview, subNode);

                                        // The link key is the attribute's PMId and Path joined by
                                        // "|".
                                        linker.RegisterLink(linkerData, attr.PMId + "|" + attr.Path);

                                        // Keyed by node id; a later registration for the same id
                                        // replaces the map entry.
                                        linkerDataMap[strTreeViewNodeId] = linkerData;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TreeView_NodeUnregister(String groupId)
        {
            NodeLinkerData linkerData = null;

            // Ids with no binding are ignored; the linker already exists whenever an entry is
            // present, since entries are stored only after it is created.
            if (linkerDataMap.TryGetValue(groupId, out linkerData))
            {
                linkerDataMap.Remove(groupId);

                linker.UnRegisterLink(linkerData);
            }
        }

        // Called by the linker, new value is a Boolean
        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            base.NotificationLinkedDataHasChanged(objectId, newValue);

            // Only bindings made in TreeView_NodeRegister are handled here; other ids go only to
            // the base class.
            if (objectId is NodeLinkerData)
            {
                NodeLinkerData linkerData = (NodeLinkerData) objectId;

                // The new value must be a Boolean and is passed on as HideNode's flag for that
                // node.
                linkerData.TreeView.HideNode(linkerData.TreeViewNode, (Boolean)newValue);
            }
        }

        /// <summary>
        /// Pairs a tree with one of its nodes, so a linker callback knows which tree to act on; its
        /// instances serve as link ids.
        /// </summary>
        private class NodeLinkerData
        {
            public ExtPSTreeView TreeView { get; set; }
            public TreeNodeAdv TreeViewNode { get; set; }

            public NodeLinkerData(ExtPSTreeView tv, TreeNodeAdv tvn)
            {
                TreeView = tv;
                TreeViewNode = tvn;
            }
        }
        #endregion

        #region TreeViewScreenPanel
        private void TreeViewScreenPanel_Resize(object sender, EventArgs e)
        {
            // Keeps the grip at the left edge, centered vertically: a height of 390 and a grip
            // height of 92 give 195 - 46 = 149, the designer's Top.
            this.pbxGrip.Left = 0;
            this.pbxGrip.Top = this.Height / 2 - this.pbxGrip.Height / 2;
        }

        private void pbxGrip_Click(object sender, EventArgs e)
        {
            // Nothing happens without a subscriber, which also matches BuildLayout disabling the
            // grip.
            if (this.OnSplitWindowGripClicked != null)
                this.OnSplitWindowGripClicked();
        }
        #endregion

        #region Mouse Events

        /// <summary>
        /// Change cursor and grip image.
        /// </summary>
        private void SetCursorAndGrip()
        {
            // Hover shows the hand cursor and the selected image for the current collapsed or
            // expanded state.
            pbxGrip.Cursor = Cursors.Hand;

            if (isCollapsed)
            {
                pbxGrip.Image = Properties.Resources.Splitter_selected;
            }
            else
            {
                pbxGrip.Image = Properties.Resources.Splitter_1_selected;
            }
        }

        /// <summary>
        /// Change cursor and grip image handler.
        /// </summary>
        /// <param name="sender">Event sender</param>                                           
        /// <param name="e">Event arguments</param>
        private void ChangeCursorAndGrip(object sender, EventArgs e)
        {
            // Shared by the enter and hover events, which use the plain EventHandler signature.
            SetCursorAndGrip();
        }

        /// <summary>
        /// Gets or sets a value indicating if the panel is collapsed.
        /// </summary>
        protected bool IsPanelCollapsed
        {
            get
            {
                return isCollapsed;
            }
            set
            {
                // The setter swaps to the normal image of the new state, so the grip reflects it
                // even without hovering.
                isCollapsed = value;
                if (isCollapsed)
                {
                    pbxGrip.Image = Properties.Resources.Splitter_normal;
                }
                else
                {
                    pbxGrip.Image = Properties.Resources.Splitter_1_normal;
                }
            }
        }

        /// <summary>
        /// Reset cursor and grip image handler.
        /// </summary>
        /// <param name="sender">Event sender</param>                                           
        /// <param name="e">Event arguments</param>
        private void ResetCursorAndGrip(object sender, EventArgs e)
        {
            // Leaving the grip restores the default cursor and the normal image for the current
            // state.
            pbxGrip.Cursor = Cursors.Default;

            if (isCollapsed)
            {
                pbxGrip.Image = Properties.Resources.Splitter_normal;
            }
            else
            {
                pbxGrip.Image = Properties.Resources.Splitter_1_normal;
            }
        }

        /// <summary>
        /// Change cursor and grip image handler.
        /// </summary>
        /// <param name="sender">Event sender</param>                                           
        /// <param name="e">Event arguments</param>
        private void ChangeCursorAndGrip(object sender, MouseEventArgs e)
        {
            // Overload for the designer's MouseMove wiring, which needs the MouseEventHandler
            // signature.
            SetCursorAndGrip();
        }

        #endregion
    }
}

namespace ExtGUILibrary.Panels.TreeViewScreenPanelSettings
{
    /// <summary>
    /// Links-based tabs settings object
    /// </summary>
    internal sealed class TabSetting
    {
        /// <summary>
        /// Immutable tab description built by LoadTabsSettings; the label attribute must be
        /// non-null for CreateTabPage.
        /// </summary>
        public TabSetting(string tabIdentifier, ushort tabOrder, IExtendedAttribute tabLabelAttr, IExtendedAttribute tabTooltipAttr,
                          string treeViewBackgroundImage, bool defaultSelected)
        {
            Id = tabIdentifier;
            Order = tabOrder;
            LabelAttr = tabLabelAttr;
            TooltipAttr = tabTooltipAttr;
            TreeViewBackgroundImage = treeViewBackgroundImage;
            DefaultSelected = defaultSelected;
        }


        public IExtendedAttribute LabelAttr { get; private set; }  	// label of this tab (attribute of the parameter)	            
        public IExtendedAttribute TooltipAttr { get; private set; }	// tooltip to be set (attribute of the parameter)	            
        public UInt16 Order { get; private set; }				    // the order of this tab 
        public string Id { get; private set; }                      // identifier of this tab
        public string TreeViewBackgroundImage { get; private set; } // background image of TreeView
        public bool DefaultSelected { get; private set; }           // Is it selected by default
    } // TabSetting


    /// <summary>
    /// Representation setting object
    /// </summary>
    internal sealed class RepresentationSetting
    {
        /// <summary>
        /// Immutable representation description; its attributes go to OnRepresentationAdded
        /// listeners.
        /// </summary>
        public RepresentationSetting(string reprIdentifier, IExtendedAttribute labelAttr, IExtendedAttribute bitmapFileNameAttr)
        {
            Id = reprIdentifier;
            LabelAttr = labelAttr;
            BitmapFileNameAttr = bitmapFileNameAttr;
        }


        public string Id { get; private set; }                      // identifier of this representation
        public IExtendedAttribute LabelAttr { get; private set; }   // label of this representation (attribute of the parameter)	            
        public IExtendedAttribute BitmapFileNameAttr { get; private set; }	// IconFile attribute (attribute of the parameter)	            
    } // RepresentationSetting


    /// <summary>
    /// User links setting object
    /// </summary>
    public sealed class LinkSetting
    {
        /// <summary>
        /// Built in LoadLinksSettings; Id is the configuration parameter id, while settings are
        /// stored under the composite "representation#tab#node" key.
        /// </summary>
        public LinkSetting(string clientOwnId, string linkIdentifier, string tabId, string representationId, 
                            string treeViewStructureNodeId, string dataSourceId, IExtendedAttribute dataSourceLabelAttr,
                            string panelId)
        {
            ClientOwnerId = clientOwnId;
            Id = linkIdentifier;
            TabId = tabId;
            RepresentationId = representationId;
            TreeViewStructureNodeId = treeViewStructureNodeId;
            DataSourceId = dataSourceId;
            DataSourceLabelAttr = dataSourceLabelAttr;
            PanelId = panelId;
        }

        /// <summary>
        /// The owner id lets GetAssociatedPanel pick that owner's data source port and linked-panel
        /// list.
        /// </summary>
        public string ClientOwnerId { get; private set; }                   // identifier of this link client owner
        public string Id { get; private set; }                              // identifier of this link
        public string TabId { get; private set; }                           // identifier of the tab containing this link
        public string RepresentationId { get; private set; }                // identifier of the representation to browse
        public string TreeViewStructureNodeId { get; private set; }         // identifier of the tree view structure node concerned by this link
        public string DataSourceId { get; private set; }                    // identifier of the data source to browse
        public IExtendedAttribute DataSourceLabelAttr { get; private set; } // label of the data source (attribute of the parameter)	            
        public string PanelId { get; private set; }                         // concerned TreeView Screen panel instance identifier
    } // LinkSetting


    /// <summary>
    /// Settings about styling of TreeViews :
    ///     contain sub-settings about: 
    ///         - drawing definitions: what is the appearance of parts ?
    ///         - drawing applications: how these parts are applied ?
    /// </summary>
    internal sealed class StylesSetting
    {
        #region Interface

        //--
        public Dictionary<string, StyleDefinitionSetting> DefinitionSettings
        {
            // Style definitions by id; applications are built against this dictionary as it stands
            // when they load.
            get { return m_styleDefinitionSettings; }
        }

        //--
        public Dictionary<string, StyleApplicationSetting> ApplicationSettings
        {
            get { return m_styleApplicationSettings; }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Both dictionaries live as long as the setting and are filled by LoadTreeViewStyles,
        /// possibly over several sub-configurations.
        /// </summary>
        private readonly Dictionary<string, StyleDefinitionSetting> m_styleDefinitionSettings
            = new Dictionary<string, StyleDefinitionSetting>();

        private readonly Dictionary<string, StyleApplicationSetting> m_styleApplicationSettings
         = new Dictionary<string, StyleApplicationSetting>();

        #endregion
    } // StylesSetting


    /// <summary>
    /// TreeView screen panel settings collector class
    /// </summary>
    internal sealed class TreeViewScreenPanelSetting
    {
        //*** CONSTANTS

        //--Tags
        private const String _CONFIG_REPRESENTATIONS = "Representations";
        /// <summary>
        /// Each section name is the root config id followed by one of these tags.
        /// </summary>
        private const String _CONFIG_TABS = "Tabs";
        private const String _CONFIG_LINKS = "Links";
        private const String _CONFIG_FILTERS = "Filters";
        private const String _CONFIG_TREEVIEWSTRUCTURETABLINKS = "TreeViewStructureTabLinks";

        private const String _CONFIG_TREEVIEWSTYLES = "TreeViewStyles";
        private const String _SUBCONFIG_STYLES = "Styles";
        private const String _SUBCONFIG_STYLESAPPLICATIONS = "StylesApplications";
        /// <summary>
        /// Style sub-configurations are named after their parent: parent "X" gives "X.Styles" and
        /// "X.StylesApplications".
        /// </summary>
        private const String _SUBCONFIGID_SEPARATOR = ".";

        private const String _ATTRIB_BITMAPFILENAME = "bitmapFileName";
        private const String _ATTRIB_LABEL = "label";

        private const String _ATTTRIB_TABID = "tabId";
        private const String _ATTTRIB_LINKID = "linkId";
        private const String _ATTTRIB_FILTERATTRIBUTEID = "filterAttribute";
        private const String _ATTTRIB_FILTERVALUE = "filterValue";

        private const String _ATTRIB_REPRESENTATIONID = "representationId";
        private const String _ATTRIB_TREEVIEWSTRUCTID = "treeViewStructureId";
        private const String _ATTRIB_TREEVIEWSTRUCTNODEID = "treeViewStructureNodeId";
        private const String _ATTRIB_DATASOURCEID = "dataSourceId";
        private const String _ATTRIB_DATASOURCELABEL = "dataSourceLabel";
        private const String _ATTRIB_PANELID = "panelId";

        /// <summary>
        /// The %1 and %2 placeholders receive the configuration and sub-configuration names.
        /// </summary>
        private const String _EXCEPTION_MODEL_HAS_NO_CONFIG = "The model has no '%1' configuration!";
        private const String _EXCEPTION_CONFIG_HAS_NO_SUBCONFIG = "The configuration '%1' has no '%2' sub-configuration!";
        private const String _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM = "The configuration '%1' has no parameter defined!";
        private const String _EXCEPTION_CONFIG_HAS_NO_WELL_FORMED_ATTRIB = "The configuration '%1' has no well formed '%2' attribute!";


        //*** FIELDS
        //--representations settings by representation identifier
        private readonly Dictionary<String, RepresentationSetting> m_representationsSettings
            = new Dictionary<String, RepresentationSetting>();

        //--tabs settings by tab identifier
        private readonly Dictionary<String, TabSetting> m_tabsSettings = new Dictionary<String, TabSetting>();

        //--links settings by link identifier
        private readonly Dictionary<String, LinkSetting> m_linksSettings = new Dictionary<String, LinkSetting>();

        //--links filter settings by link identifier
        private readonly Dictionary<String, List<FilterSetting>> m_filterSettings 
            = new Dictionary<String, List<FilterSetting>>();

        //--tree view styling settings by tab identifier
        private readonly Dictionary<String, StylesSetting> m_treeViewStyleSettings
            = new Dictionary<String, StylesSetting>();

        //--tree view structure node / tab links settings by identifier
        private readonly Dictionary<string, string> m_treeViewStructureTabLinks = new Dictionary<string, string>();

        //--nodes representation availabilities. key == node id; value == identifier of representations available for this node
        private readonly Dictionary<string, IList<string>> m_nodesRepresentationAvailabilities
                                                                            = new Dictionary<string, IList<string>>();

        //--configuration model
        private IModel m_configModel = null;

        //--root configuration identifier
        private string m_rootConfigId = null;
        
        //--client owner of tree view structures
        private string m_clientOwnerId = null;


        //*** INTERFACE

        //--
        public Dictionary<String, TabSetting> TabsSettings
        {
            // Properties return the live dictionaries; TreeViewScreenPanel reads them directly.
            get { return m_tabsSettings; }
        }

        //--
        public Dictionary<String, List<FilterSetting>> FilterSettings
        {
            get { return m_filterSettings; }
        }

        //--
        public Dictionary<String, LinkSetting> LinksSettings
        {
            get { return m_linksSettings; }
        }

        //--
        public Dictionary<String, StylesSetting> TreeViewStylesSettings
        {
            get { return m_treeViewStyleSettings; }
        }

        //--
        public Dictionary<string, string> TreeViewStructureTabLinks
        {
            get { return m_treeViewStructureTabLinks; }
        }

        //--
        public Dictionary<string, IList<string>> NodesRepresentationAvailabilities
        {
            get { return m_nodesRepresentationAvailabilities; }
        }

        //--
        public string ClientOwnerId
        {
            get { return m_clientOwnerId; }
        }

        //--
        public Dictionary<string, RepresentationSetting> RepresentationsSettings
        {
            get { return m_representationsSettings; }
        }

        //--
        public TreeViewScreenPanelSetting(string clientOwnId, string rootConfigIdentifier, IModel configurationModel)
        {
            // Only stores its inputs; LoadConfiguration does the reading.
            m_clientOwnerId = clientOwnId;
            m_rootConfigId = rootConfigIdentifier;
            m_configModel = configurationModel;
        }

        //--
        public void Release()
        {
            // Clears the tabs, representations, links and structure links; the per-node lists are
            // emptied before their map.
            m_tabsSettings.Clear();
            RepresentationsSettings.Clear();
            m_linksSettings.Clear();
            m_treeViewStructureTabLinks.Clear();
            foreach (IList<string> allReprIDs in NodesRepresentationAvailabilities.Values)
            {
                allReprIDs.Clear();
            }
            NodesRepresentationAvailabilities.Clear();
        }

        //--
        public void LoadConfiguration()
        {
            // Each loader reads its own section; a missing section leaves only that loader's
            // collection empty, and the Filters section is optional.
            LoadRepresentationsSettings();
            LoadTabsSettings();
            LoadLinksSettings();
            LoadFilterSettings();
            LoadTreeViewStructureTabLinksSettings();
            LoadTreeViewStyles();
        }

        //--
        private void LoadRepresentationsSettings()
        {
            // With root "Main" this reads the "MainRepresentations" configuration.
            string cfgId = m_rootConfigId + _CONFIG_REPRESENTATIONS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadRepresentationsSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadRepresentationsSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                // One representation per parameter; its label and bitmap attributes are taken by
                // name.
                IExtendedAttribute bitmapFileNameAttr = curParam.GetAttribute(_ATTRIB_BITMAPFILENAME);
                IExtendedAttribute labelAttr = curParam.GetAttribute(_ATTRIB_LABEL);
                RepresentationSetting repSetting = new RepresentationSetting(curParam.Id, labelAttr, bitmapFileNameAttr);
                // Dictionary.Add throws if two parameters share an id.
                RepresentationsSettings.Add(curParam.Id, repSetting);
            }
        }

        //--
        private void LoadTabsSettings()
        {
            string cfgId = m_rootConfigId + _CONFIG_TABS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTabsSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTabsSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                // The "order" attribute is required, since its Value is read without a null check.
                UInt16Attribute orderAttr = (UInt16Attribute)curParam.GetAttribute("order");
                IExtendedAttribute labelAttr = curParam.GetAttribute(_ATTRIB_LABEL);
                // The tooltip may be missing; CreateTabPage then leaves the page tooltip alone.
                IExtendedAttribute tooltipAttr = curParam.GetAttribute("tooltip");
                StringAttribute backImageAttr = (StringAttribute)curParam.GetAttribute("treeViewBackgroundImage");

                // A missing background image attribute yields an empty string.
                string backImage = string.Empty;
                if (backImageAttr != null)
                {
                    backImage = backImageAttr.Value;
                }

                // A missing "Selected" attribute means the tab is not selected by default.
                BooleanAttribute definedAttr = (BooleanAttribute)curParam.GetAttribute("Selected");
                bool selectedByDef = false;
                if (definedAttr != null)
                {
                    selectedByDef = definedAttr.Value;
                }

                TabSetting setting = new TabSetting(curParam.Id, orderAttr.Value, labelAttr, tooltipAttr, backImage, 
                                                    selectedByDef);
                // Keyed by parameter id, which is also the tab id used as the page name.
                m_tabsSettings.Add(curParam.Id, setting);
            }  		// FOREACH PARAM
        }

        //--
        private void LoadLinksSettings()
        {
            // Get Links configuration
            string cfgId = m_rootConfigId + _CONFIG_LINKS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadLinksSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadLinksSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            foreach (IParameter curParam in params_)
            {
                // All four string attributes must exist, since their Value is read without null
                // checks.
                StringAttribute tabIDAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_TABID);
                StringAttribute reprIDAttr = (StringAttribute)curParam.GetAttribute(_ATTRIB_REPRESENTATIONID);
                StringAttribute linkedNodeId = (StringAttribute)curParam.GetAttribute(_ATTRIB_TREEVIEWSTRUCTNODEID);
                // Holds the dataSourceId attribute and becomes LinkSetting.DataSourceId.
                StringAttribute linkClientOwnerId = (StringAttribute)curParam.GetAttribute(_ATTRIB_DATASOURCEID);
                IExtendedAttribute labelAttr = curParam.GetAttribute(_ATTRIB_DATASOURCELABEL);
                StringAttribute panelIDAttr = (StringAttribute)curParam.GetAttribute(_ATTRIB_PANELID);

                // Composite key matching GetNodeLink, for example "R1#T2#N7".
                string linkIdentifier = reprIDAttr.Value + '#' + tabIDAttr.Value + '#' + linkedNodeId.Value;

                // Within one owner, the first parameter for a given representation, tab and node
                // wins; later duplicates are skipped.
                if (!LinksSettings.ContainsKey(linkIdentifier))
                {
                    LinkSetting linkSetting = new LinkSetting(ClientOwnerId, curParam.Id, tabIDAttr.Value, reprIDAttr.Value,
                                                            linkedNodeId.Value, linkClientOwnerId.Value, labelAttr, panelIDAttr.Value);
                    m_linksSettings.Add(linkIdentifier, linkSetting);

                    // Adding a new link
                    IList<string> reprIDs = null;
                    // Availabilities are keyed by node id alone, so the same node id in two tabs
                    // shares one list.
                    if (!NodesRepresentationAvailabilities.ContainsKey(linkedNodeId.Value))
                    {
                        reprIDs = new List<string>();
                        NodesRepresentationAvailabilities.Add(linkedNodeId.Value, reprIDs);
                    }
                    else
                    {
                        reprIDs = NodesRepresentationAvailabilities[linkedNodeId.Value];
                    }

                    // This list is what UpdateRepresentationsModesAvailabilities marks as
                    // available for the node.
                    reprIDs.Add(reprIDAttr.Value);
                }
            }  // FOREACH PARAM
        }

        //--
        private void LoadFilterSettings()
        {
            // Get Filters configuration
            string cfgId = m_rootConfigId + _CONFIG_FILTERS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            // The filters section is optional; without it no filters are loaded.
            if (cfg != null)
            {
                IList<IParameter> params_ = cfg.GetParameters();
                if (params_ == null)
                {
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadFilterSettings()",
                                               _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                    return;
                }

                foreach (IParameter curParam in params_)
                {
                    StringAttribute linkIDAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_LINKID);
                    StringAttribute attribFilterAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_FILTERATTRIBUTEID);
                    StringAttribute attribFilterValueAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_FILTERVALUE);

                    // Parameters missing any of the three attributes are skipped.
                    if ((linkIDAttr != null) && (attribFilterAttr != null) && (attribFilterValueAttr != null))
                    {
                        List<FilterSetting> filtSettingCol = null;
                        if (FilterSettings.ContainsKey(linkIDAttr.Value))
                        {
                            filtSettingCol = FilterSettings[linkIDAttr.Value];
                        }
                        else
                        {
                            filtSettingCol = new List<FilterSetting>();
                        }

                        // Filters are grouped by link id, matching the LinkSetting.Id that
                        // GetNodeFilterSettings is given.
                        FilterSetting newFiltSetting = new FilterSetting(linkIDAttr.Value, attribFilterAttr.Value, attribFilterValueAttr.Value);
                        // Contains relies on FilterSetting's equality to skip repeated filters.
                        if (!filtSettingCol.Contains(newFiltSetting))
                        {
                            filtSettingCol.Add(newFiltSetting);
                        }

                        // Update collection
                        FilterSettings[linkIDAttr.Value] = filtSettingCol;
                    }
                }
            }
        }

        //--
        private void LoadTreeViewStructureTabLinksSettings()
        {
            string cfgId = m_rootConfigId + _CONFIG_TREEVIEWSTRUCTURETABLINKS;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStructureTabLinksSettings()",
                                                _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            IList<IParameter> params_ = cfg.GetParameters();
            if (params_ == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStructureTabLinksSettings()",
                                           _EXCEPTION_CONFIG_HAS_NO_DEFINED_PARAM, cfgId);
                return;
            }

            // One tab to structure mapping per parameter; the tabId and treeViewStructureId
            // attributes are both required.
            foreach (IParameter curParam in params_)
            {
                StringAttribute tabIDAttr = (StringAttribute)curParam.GetAttribute(_ATTTRIB_TABID);
                StringAttribute treeViewStrIDAttr = (StringAttribute)curParam.GetAttribute(_ATTRIB_TREEVIEWSTRUCTID);

                // The first structure named for a tab wins; later ones for the same tab are
                // ignored.
                if (!m_treeViewStructureTabLinks.ContainsKey(tabIDAttr.Value))
                {
                    m_treeViewStructureTabLinks.Add(tabIDAttr.Value, treeViewStrIDAttr.Value);
                }
            }
        }

        //--
        private void LoadTreeViewStyles()
        {
            string cfgId = m_rootConfigId + _CONFIG_TREEVIEWSTYLES;
            IConfiguration cfg = m_configModel.GetConfiguration(cfgId);
            if (cfg == null)
            {
                new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                            _EXCEPTION_MODEL_HAS_NO_CONFIG, cfgId);
                return;
            }

            // Collecting all sub-configurations
            IList<IConfiguration> subConfigs = cfg.GetSubConfigurations();
            // Without sub-configurations there are no styles to load.
            if (subConfigs == null)
            {
                return;
            }

            // Each sub-configuration styles one tab, named by its tabId attribute.
            foreach(IConfiguration subCfg in subConfigs)
            {
                string tabId = null;
                IExtendedAttribute tabIdAttr = subCfg.GetAttribute(_ATTTRIB_TABID);
                if (tabIdAttr != null)
                {
                    tabId = tabIdAttr.AsString();
                }

                // A sub-configuration without a tab id is skipped and the loop continues.
                if (String.IsNullOrEmpty(tabId))
                {
                    // Tree view style cannot be used: bad configuration description
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                               _EXCEPTION_CONFIG_HAS_NO_WELL_FORMED_ATTRIB, subCfg.Id, _ATTTRIB_TABID);
                    continue;
                }

                StylesSetting setting = new StylesSetting();
                // Several sub-configurations for the same tab merge into one StylesSetting.
                if (!m_treeViewStyleSettings.ContainsKey(tabId))
                {
                    // Not yet loaded this tab identifier style settings
                    m_treeViewStyleSettings.Add(tabId, setting);
                }
                else
                {
                    // Read already loaded style settings (for this tab ID) in order to complete it
                    setting = m_treeViewStyleSettings[tabId];
                }

                //--> Loading definitions
                IConfiguration sub1 = subCfg.GetSubConfiguration(subCfg.Id + _SUBCONFIGID_SEPARATOR + _SUBCONFIG_STYLES);
                // A missing definitions block still lets the applications block load below.
                if (sub1 == null)
                {
                    // Tree view style cannot be used: bad configuration description
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                               _EXCEPTION_CONFIG_HAS_NO_SUBCONFIG, subCfg.Id, _SUBCONFIG_STYLES);
                }
                else
                {
                    // A definition whose id is already present replaces the earlier one.
                    foreach(IParameter defParam in sub1.GetParameters())
                    {
                        StyleDefinitionSetting curDefSetting = new StyleDefinitionSetting(defParam);
                        // Key already exist? We consider the new one...
                        if (setting.DefinitionSettings.ContainsKey(curDefSetting.Id))
                        {
                            setting.DefinitionSettings.Remove(curDefSetting.Id);
                        }
                        setting.DefinitionSettings.Add(curDefSetting.Id, curDefSetting);
                    }
                }

                //--> Loading applications
                IConfiguration sub2 = subCfg.GetSubConfiguration(subCfg.Id + _SUBCONFIGID_SEPARATOR + _SUBCONFIG_STYLESAPPLICATIONS);
                if (sub2 == null)
                {
                    // Tree view style cannot be used: bad configuration description
                    new ExtGUILibraryException("TreeViewScreenPanelSetting::LoadTreeViewStyles()",
                                               _EXCEPTION_CONFIG_HAS_NO_SUBCONFIG, subCfg.Id, _SUBCONFIG_STYLESAPPLICATIONS);
                }
                else
                {

                    foreach (IParameter applyParam in sub2.GetParameters())
                    {
                        // Applications are built against the definitions loaded so far for this
                        // tab, so a definition must come in the same or an earlier
                        // sub-configuration.
                        StyleApplicationSetting curApplSetting = new StyleApplicationSetting(applyParam, setting.DefinitionSettings);
                        // Key already exist? We consider the new one...
                        if (setting.ApplicationSettings.ContainsKey(curApplSetting.Id))
                        {
                            // As with definitions, a later application with the same id replaces
                            // the earlier one.
                            setting.ApplicationSettings.Remove(curApplSetting.Id);
                        }
                        setting.ApplicationSettings.Add(curApplSetting.Id, curApplSetting);
                    }
                }
            }
        }
    } // TreeViewScreenPanelSetting
}

/*
 * A split-screen panel for browsing parameters: tree views sit in the left half of
 * splitContainerAdv, and the right half holds a tool strip (search, representation mode,
 * expand/collapse) above displayPanel, which hosts the panel tied to the selected tree node.
 * Selecting a node or a representation mode runs PreparePanelWithData and then DisplayPanel.
 * DisplayPanel swaps the hosted panel and turns the tool controls on or off according to
 * string-keyed properties the hosted panel exposes. The panel and its hosted panels exchange data
 * only through UpdatePropertyValue and GetPropertyValue with the keys below. When the synchronized
 * state changes, the tool panels are recolored and the colors and the state are pushed to every
 * client-owned subpanel. CreatePresenter must have run by the time BuildLayout reaches
 * InitDisplayArea, because that step dereferences _hmiPresenter.
 */
using GUILibraryInterfaces.Common.PropertyModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Drawing;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.DataObjects.TreeViewScreenPanel;
using System.Collections;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel;
using CommonFmkHmiLib.Controls.ExtPSTreeView;
using CommonFmkHmiLib.TreeViewScreenPanel;
using GUILibraryInterfaces;

namespace HMIDeviceLibrary.ParameterList
{
    /// <summary>
    /// Layout and event wiring sit here; node-to-grid link lookup and the synchronization
    /// subscription go through ParameterListHMIPresenter.
    /// </summary>
    public class ParametersListPanel : TreeViewScreenPanel
    {
        #region Consts Section

        /// <summary>
        /// Property keys shared with hosted functional panels. A hosted panel enables the
        /// expand/collapse and search tools only by exposing EXPAND_SUPPORTED and SEARCH_SUPPORTED
        /// with bool values.
        /// </summary>
        private const string _EXPAND_ALL = "EXPAND_ALL";
        private const string _EXPAND_SUPPORTED = "EXPAND_SUPPORTED";
        private const string _SEARCH_SUPPORTED = "SEARCH_SUPPORTED";
        private const string _SEARCH = "SEARCH";
        private const string _LAST_SEARCH_SUCCESSFULL = "LAST_SEARCH_SUCCESSFULL";
        private const string _VISIBLE_COLUMNS_ORDER = "VISIBLE_COLUMNS_ORDER";
        private const string _COLORS = "COLORS";
        private const string _KERNEL = "KERNEL";
        private const string _SYNCHRONIZED_STATE = "SYNCHRONIZED_STATE";

        private const string _ENVIRONMENT_MODELID = "Environment";
        private const string _SYNCHRONIZATION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        
        /// <summary>
        /// Assigned to RootConfigName in the constructor.
        /// </summary>
        private const string _PARAMETERSLIST_ROOTNAME = "ParametersList.";

        #endregion

        #region Member Variables

        private Panel toolPanel;
        private Panel displayPanel;
        private CollapsingPanel collapsingPanel;
        private RepresentationModePanel representationModePanel;
        private SplitContainerAdv splitContainerAdv;
        private Color mainColor;
        private Color darkColor;
        private SearchPanel searchPanel;
        /// <summary>
        /// Written only by OnSynchronizedStateChanged and read through IsSynchronized, so it stays
        /// false until the first state notification.
        /// </summary>
        private bool isSynchronized = false;

        /// <summary>
        /// Colors come in pairs of main (lighter) and dark. The not-synchronized pair is applied in
        /// BuildLayout, and OnSynchronizedStateChanged swaps pairs according to the state.
        /// </summary>
        private readonly Color notSynchronizedMainColor = Color.FromArgb(147, 198, 227);
        private readonly Color notSynchronizedDarkColor = Color.FromArgb(0, 153, 203);

        private readonly Color synchronizedMainColor = Color.FromArgb(255, 205, 122);
        private readonly Color synchronizedDarkColor = Color.FromArgb(254, 159, 65);

        /// <summary>
        /// Set by CreatePresenter. PreparePanelWithData checks it for null, but InitDisplayArea
        /// uses it without a check.
        /// </summary>
        private ParameterListHMIPresenter _hmiPresenter = null;

        private bool _isGridPopulated = false;
        #endregion

        #region Properties Section
        /// <summary>
        /// Read-only view of the last state passed to OnSynchronizedStateChanged.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return isSynchronized;
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametersListPanel()
        {
            // The root name and panel id are set before InitializeComponent builds the controls.
            RootConfigName = _PARAMETERSLIST_ROOTNAME;
            panelId = "ParameterListPanel";

            this.InitializeComponent();
        }

        /// <summary>
        /// Removes the same handlers that BuildLayout and the Init methods add. The child panels
        /// are null-checked because Unload sets representationModePanel and collapsingPanel to
        /// null.
        /// </summary>
        ~ParametersListPanel()
        {
            OnNodeSelected -= new OnNodeSelectedEventHandler(TreeViewScreenPanel_OnNodeSelected);
            OnRepresentationAdded -= new OnRepresentationAddedEventHandler(TreeViewScreenPanel_OnRepresentationAdded);
            OnRepresentationRemoved -= new OnRepresentationRemovedEventHandler(TreeViewScreenPanel_OnRepresentationRemoved);
            OnRepresentationModeChanged -= new OnRepresentationModeChangedEventHandler(TreeViewsScreenPanel_OnRepresentationModeChanged);
            OnRepresentationModesAvailabilityChanged -= new OnRepresentationModesAvailabilityChangedEventHandler(TreeViewsScreenPanel_OnRepresentationModesAvailabilityChanged);
            OnSplitWindowGripClicked -= new SplitWindowGripClickHandler(ParametersListPanel_OnSplitWindowGripClicked);

            if (representationModePanel != null)
            {
                representationModePanel.OnRepresentationModeSelected -= new RepresentationModePanel.OnRepresentationModeSelectedHandler(RepresentationModePanel_OnRepresentationModeSelected);
            }

            if (collapsingPanel != null)
            {
                collapsingPanel.ExpandCollapse -= new CollapsingPanel.ExpandCollapseHandler(CollapsingPanel_ExpandCollapse);
            }

            if (searchPanel != null)
            {
                searchPanel.OnSearch -= new SearchPanel.SearchHandler(SearchPanel_OnSearch);
                searchPanel.OnColumnListAsked -= new SearchPanel.ColumnListAskedHandler(SearchPanel_OnColumnListAsked);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The handlers are attached before base.BuildLayout runs, so any of these events raised
        /// during it already reach this panel. The colors are also set first so they are in place
        /// before the child panels are wired.
        /// </summary>
        public override void BuildLayout(string context)
        {
            OnRepresentationAdded += new OnRepresentationAddedEventHandler(TreeViewScreenPanel_OnRepresentationAdded);
            OnRepresentationRemoved += new OnRepresentationRemovedEventHandler(TreeViewScreenPanel_OnRepresentationRemoved);
            OnRepresentationModeChanged += new OnRepresentationModeChangedEventHandler(TreeViewsScreenPanel_OnRepresentationModeChanged);
            OnRepresentationModesAvailabilityChanged += new OnRepresentationModesAvailabilityChangedEventHandler(TreeViewsScreenPanel_OnRepresentationModesAvailabilityChanged);
            OnNodeSelected += new OnNodeSelectedEventHandler(TreeViewScreenPanel_OnNodeSelected);
            OnSplitWindowGripClicked += new SplitWindowGripClickHandler(ParametersListPanel_OnSplitWindowGripClicked);

            mainColor = notSynchronizedMainColor;
            darkColor = notSynchronizedDarkColor;
            base.BuildLayout(context);

            // Child-panel wiring runs after the base layout. InitDisplayArea comes last and needs
            // _hmiPresenter.
            InitRepresentationModesPanel();
            
            InitExpandCollapseArea();
            InitSearchArea();
            InitDisplayArea();
        }

        public override TreeViewScreenHMIPresenter CreatePresenter(string id)
        {
            // The presenter is kept for node link lookups and the synchronization subscription;
            // the id argument is not used.
            _hmiPresenter = new ParameterListHMIPresenter(this);

            return _hmiPresenter; 
        }

        /// <summary>
        /// Detaches the handlers, releases the representation-mode and expand/collapse panels, and
        /// sets both fields to null; the finalizer's null checks rely on this.
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            OnNodeSelected -= new OnNodeSelectedEventHandler(TreeViewScreenPanel_OnNodeSelected);
            OnRepresentationAdded -= new OnRepresentationAddedEventHandler(TreeViewScreenPanel_OnRepresentationAdded);
            OnRepresentationRemoved -= new OnRepresentationRemovedEventHandler(TreeViewScreenPanel_OnRepresentationRemoved);
            OnRepresentationModeChanged -= new OnRepresentationModeChangedEventHandler(TreeViewsScreenPanel_OnRepresentationModeChanged);
            OnRepresentationModesAvailabilityChanged -= new OnRepresentationModesAvailabilityChangedEventHandler(TreeViewsScreenPanel_OnRepresentationModesAvailabilityChanged);
            representationModePanel.OnRepresentationModeSelected -= new RepresentationModePanel.OnRepresentationModeSelectedHandler(RepresentationModePanel_OnRepresentationModeSelected);
            representationModePanel.Release();
            collapsingPanel.ExpandCollapse -= new CollapsingPanel.ExpandCollapseHandler(CollapsingPanel_ExpandCollapse);
            collapsingPanel.Release();
            searchPanel.OnSearch -= new SearchPanel.SearchHandler(SearchPanel_OnSearch);
            searchPanel.OnColumnListAsked -= new SearchPanel.ColumnListAskedHandler(SearchPanel_OnColumnListAsked);
            representationModePanel = null;
            collapsingPanel = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the control tree. In Panel2, displayPanel is added before toolPanel, so toolPanel
        /// docks at the top first and displayPanel fills the remaining space. The search panel
        /// starts disabled until UpdateSubpanelProperties enables it. Both splitContainerAdv and
        /// pbxGrip are moved to child index 0, with pbxGrip last, so the grip sits in front of the
        /// split container.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainerAdv = new SplitContainerAdv();
            displayPanel = new Panel();
            toolPanel = new Panel();
            searchPanel = new SearchPanel();
            representationModePanel = new RepresentationModePanel();
            collapsingPanel = new CollapsingPanel();
            (treeViewTabsControl as System.ComponentModel.ISupportInitialize).BeginInit();
            (pbxGrip as System.ComponentModel.ISupportInitialize).BeginInit();
            (splitContainerAdv as System.ComponentModel.ISupportInitialize).BeginInit();
            splitContainerAdv.Panel1.SuspendLayout();
            splitContainerAdv.Panel2.SuspendLayout();
            splitContainerAdv.SuspendLayout();
            this.toolPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewTabsControl
            // 
            this.treeViewTabsControl.ActiveTabColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeViewTabsControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.treeViewTabsControl.BackColor = System.Drawing.Color.White;
            this.treeViewTabsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewTabsControl.FixedSingleBorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.treeViewTabsControl.Font = new System.Drawing.Font("Arial", 10F);
            this.treeViewTabsControl.Size = new System.Drawing.Size(215, 576);
            this.treeViewTabsControl.TabPanelBackColor = System.Drawing.Color.Transparent;
            // 
            // pbxGrip
            // 
            this.pbxGrip.Location = new System.Drawing.Point(0, 248);
            // 
            // splitContainerAdv
            // 
            this.splitContainerAdv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAdv.GripDark = new BrushInfo(System.Drawing.SystemColors.WindowFrame);
            this.splitContainerAdv.GripLight = new BrushInfo(System.Drawing.SystemColors.Window);
            this.splitContainerAdv.HotGripDark = new BrushInfo(System.Drawing.SystemColors.Window);
            this.splitContainerAdv.Location = new System.Drawing.Point(6, 6);
            this.splitContainerAdv.Name = "splitContainerAdv";
            // 
            // splitContainerAdv.Panel1
            // 
            this.splitContainerAdv.Panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitContainerAdv.Panel1.Controls.Add(this.treeViewTabsControl);
            // 
            // splitContainerAdv.Panel2
            // 
            this.splitContainerAdv.Panel2.BackColor = System.Drawing.Color.Gainsboro;
            this.splitContainerAdv.Panel2.Controls.Add(this.displayPanel);
            this.splitContainerAdv.Panel2.Controls.Add(this.toolPanel);
            this.splitContainerAdv.Size = new System.Drawing.Size(992, 576);
            this.splitContainerAdv.SplitterDistance = 215;
            this.splitContainerAdv.TabIndex = 0;
            this.splitContainerAdv.Text = "splitContainerAdv";
            this.splitContainerAdv.Click += new System.EventHandler(this.splitContainerAdv_Click);
            // 
            // displayPanel
            // 
            this.displayPanel.BackColor = System.Drawing.Color.White;
            this.displayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displayPanel.Location = new System.Drawing.Point(0, 54);
            this.displayPanel.Name = "displayPanel";
            this.displayPanel.Padding = new System.Windows.Forms.Padding(6, 2, 6, 6);
            this.displayPanel.Size = new System.Drawing.Size(770, 522);
            this.displayPanel.TabIndex = 1;
            // 
            // toolPanel
            // 
            this.toolPanel.BackColor = System.Drawing.Color.White;
            this.toolPanel.Controls.Add(this.searchPanel);
            this.toolPanel.Controls.Add(this.representationModePanel);
            this.toolPanel.Controls.Add(this.collapsingPanel);
            this.toolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolPanel.Location = new System.Drawing.Point(0, 0);
            this.toolPanel.MinimumSize = new System.Drawing.Size(0, 46);
            this.toolPanel.Name = "toolPanel";
            this.toolPanel.Padding = new System.Windows.Forms.Padding(2);
            this.toolPanel.Size = new System.Drawing.Size(770, 54);
            this.toolPanel.TabIndex = 0;
            // 
            // searchPanel
            // 
            this.searchPanel.AutoSize = true;
            this.searchPanel.BackColor = System.Drawing.Color.White;
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.searchPanel.Enabled = false;
            this.searchPanel.Font = new System.Drawing.Font("Arial", 9F);
            this.searchPanel.ForeColor = System.Drawing.Color.Black;
            this.searchPanel.Location = new System.Drawing.Point(2, 2);
            this.searchPanel.MinimumSize = new System.Drawing.Size(460, 42);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Padding = new System.Windows.Forms.Padding(3);
            this.searchPanel.Size = new System.Drawing.Size(489, 50);
            this.searchPanel.TabIndex = 3;
            // 
            // representationModePanel
            // 
            this.representationModePanel.AutoSize = true;
            this.representationModePanel.BackColor = System.Drawing.Color.White;
            this.representationModePanel.BitmapsFolderPath = null;
            this.representationModePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.representationModePanel.Font = new System.Drawing.Font("Arial", 9F);
            this.representationModePanel.ForeColor = System.Drawing.Color.Black;
            this.representationModePanel.Location = new System.Drawing.Point(2, 2);
            this.representationModePanel.Name = "representationModePanel";
            this.representationModePanel.Padding = new System.Windows.Forms.Padding(3);
            this.representationModePanel.Size = new System.Drawing.Size(695, 50);
            this.representationModePanel.TabIndex = 2;
            // 
            // collapsingPanel
            // 
            this.collapsingPanel.AutoSize = true;
            this.collapsingPanel.BackColor = System.Drawing.Color.White;
            this.collapsingPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.collapsingPanel.Font = new System.Drawing.Font("Arial", 9F);
            this.collapsingPanel.ForeColor = System.Drawing.Color.Black;
            this.collapsingPanel.Location = new System.Drawing.Point(697, 2);
            this.collapsingPanel.Margin = new System.Windows.Forms.Padding(0);
            this.collapsingPanel.Name = "collapsingPanel";
            this.collapsingPanel.Padding = new System.Windows.Forms.Padding(3);
            this.collapsingPanel.Size = new System.Drawing.Size(71, 50);
            this.collapsingPanel.TabIndex = 1;
            // 
            // ParametersListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainerAdv);
            this.Font = new System.Drawing.Font("Arial", 9F);
            this.Name = "ParametersListPanel";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.PSBackColor.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSVisible.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSWidgetIdentifer.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.Size = new System.Drawing.Size(1004, 588);
            this.Controls.SetChildIndex((splitContainerAdv), 0);
            this.Controls.SetChildIndex((pbxGrip), 0);
            (treeViewTabsControl as System.ComponentModel.ISupportInitialize).EndInit();
            (pbxGrip as System.ComponentModel.ISupportInitialize).EndInit();
            splitContainerAdv.Panel1.ResumeLayout(false);
            splitContainerAdv.Panel2.ResumeLayout(false);
            (splitContainerAdv as System.ComponentModel.ISupportInitialize).EndInit();
            this.splitContainerAdv.ResumeLayout(false);
            this.toolPanel.ResumeLayout(false);
            this.toolPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Selecting a mode in the tool strip triggers a re-prepare and redisplay of the current
        /// panel.
        /// </summary>
        private void InitRepresentationModesPanel()
        {
            representationModePanel.OnRepresentationModeSelected += new RepresentationModePanel.OnRepresentationModeSelectedHandler(RepresentationModePanel_OnRepresentationModeSelected);
        }

        private void InitExpandCollapseArea()
        {
            collapsingPanel.ExpandCollapse += new CollapsingPanel.ExpandCollapseHandler(CollapsingPanel_ExpandCollapse);
        }

        private void InitSearchArea()
        {
            searchPanel.OnSearch += new SearchPanel.SearchHandler(SearchPanel_OnSearch);
            searchPanel.OnColumnListAsked += new SearchPanel.ColumnListAskedHandler(SearchPanel_OnColumnListAsked);
        }

        /// <summary>
        /// Requires _hmiPresenter to be non-null.
        /// </summary>
        private void InitDisplayArea()
        {
            _hmiPresenter.SubscribeForSynchronizedValueChange();
        }

        /// <summary>
        /// Marshals onto the UI thread with BeginInvoke when called from another thread.
        /// </summary>
        protected override void DisplayPanel(IPanelContainer panelToDisplay)
        {
            if (InvokeRequired)
            {
                BeginInvoke((InvokeDisplayPanel)DisplayPanel, new object[] { panelToDisplay });
            }
            else
            {
                // The previous panel's layout is destroyed before the display area is cleared.
                // When the same panel is shown again, as after a mode change, it is destroyed and
                // then added back.
                if (CurrentSelectedPanel != null)
                {
                    CurrentSelectedPanel.DestroyLayout();
                }

                displayPanel.Controls.Clear();

                // A null panel leaves the area empty, and UpdateSubpanelProperties then disables
                // both expand and search.
                if (panelToDisplay != null)
                {
                    Control panelToDisplayAsControl = panelToDisplay as Control;

                    displayPanel.Controls.Add(panelToDisplayAsControl);
                    panelToDisplayAsControl.Dock = DockStyle.Fill;
                }
                UpdateSubpanelProperties(panelToDisplay);
            }

            // This runs in both branches, so on a worker thread it is called right after queuing,
            // before the queued swap has happened.
            SetFocusOnTreeView();
        }

        /// <summary>
        /// Fills the panel's grid only when all six conditions hold. The selected node's Tag must
        /// be a string path because it is cast directly. The link is looked up by the current
        /// representation mode id, the tree view control's Name and that path. Panels that are not
        /// FunctionalPanel are skipped, and the base method is always called.
        /// </summary>
        protected override void PreparePanelWithData(IPanelContainer panelToDisplay)
        {
            if ((_hmiPresenter != null)&&
                (CurrentSelectedTreeView != null) &&
                (panelToDisplay != null) &&
                (CurrentSelectedTreeView.SelectedNode != null) &&
                (CurrentSelectedTreeView.SelectedNode.Tag != null) &&
                (!string.IsNullOrEmpty(CurrentRepresentationModeId)))
            {
                string nodePath = (string)CurrentSelectedNode.Tag;
                string trvName = ((Control)CurrentSelectedTreeView).Name;
                LinkSetting goToSetting = _hmiPresenter.GetNodeLink(CurrentRepresentationModeId, trvName, nodePath);

                if (goToSetting != null)
                {
                    FunctionalPanel curSelectedFunctionalPanel = panelToDisplay as FunctionalPanel;
                    if (curSelectedFunctionalPanel != null)
                    {
                        curSelectedFunctionalPanel.UpdatePropertyValue("POPULATE_GRID", goToSetting); //update of property to populate Grid
                    }
                }

            }
            base.PreparePanelWithData(panelToDisplay);
        }

        /// <summary>
        /// Uses its own marshaling with an early return so the rest runs only on the UI thread.
        /// Both flags default to false, so a panel that does not expose a key gets that tool
        /// disabled. IsSubclassOf is strict, so an instance whose exact type is FunctionalPanel
        /// does not match and gets both tools disabled.
        /// </summary>
        private void UpdateSubpanelProperties(IPanelContainer parentPanel)
        {
            if (InvokeRequired)
            {
                BeginInvoke((InvokeUpdateSubpanelProperties)UpdateSubpanelProperties, new object[] { parentPanel });
                return;
            }

            bool expandSupported = false;
            bool searchSupported = false;

            if (parentPanel != null)
            {
                if (parentPanel.GetType().IsSubclassOf(typeof(FunctionalPanel)))
                {
                    FunctionalPanel functionalPanel = (FunctionalPanel)parentPanel;

                    if (functionalPanel.GetPropertiesValues().ContainsKey(_EXPAND_SUPPORTED))
                        expandSupported = (bool)functionalPanel.GetPropertyValue(_EXPAND_SUPPORTED);
                    if (functionalPanel.GetPropertiesValues().ContainsKey(_SEARCH_SUPPORTED))
                        searchSupported = (bool)functionalPanel.GetPropertyValue(_SEARCH_SUPPORTED);
                }

                // Colors are pushed to any non-null panel, whether or not it passed the
                // FunctionalPanel test.
                UpdatePanelColors(parentPanel);
            }

            collapsingPanel.CollapsingExpandingEnabled(expandSupported);
            searchPanel.SearchEnabled(searchSupported);
        }

        /// <summary>
        /// Only the panel argument is used; the tree view and node are read back through the
        /// Current* properties.
        /// </summary>
        private void TreeViewScreenPanel_OnNodeSelected(CommonFmkHmiLib.Controls.ExtPSTreeView.ExtPSTreeView trView, global::Syncfusion.Windows.Forms.Tools.TreeNodeAdv selectedNode, IPanelContainer panel)
        {
            PreparePanelWithData(panel);
            DisplayPanel(panel);

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Changes the colors of the panel depending on the sychronized state.
        /// </summary>
        /// <param name="state"></param>
        public override void OnSynchronizedStateChanged(Boolean state)
        {
            if (InvokeRequired && this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => OnSynchronizedStateChanged(state)));
                return;
            }

            isSynchronized = state;

            if (state)
            {
                mainColor = synchronizedMainColor;
                darkColor = synchronizedDarkColor;
            }
            else
            {
                mainColor = notSynchronizedMainColor;
                darkColor = notSynchronizedDarkColor;
            }

            collapsingPanel.SetColors(mainColor, darkColor);
            representationModePanel.SetColors(mainColor, darkColor);

            foreach (string clientId in ClientOwnerIds)
            {
                foreach (IPanelContainer subPanel in PanelsListClientOwners[clientId])
                {
                    UpdatePanelColors(subPanel);
                    UpdatePanelProperty(subPanel, _SYNCHRONIZED_STATE, state);
                }
            }
        }

        /// <summary>
        /// The array order is main color first, then dark color. A null panel is skipped.
        /// </summary>
        private void UpdatePanelColors(IPanelContainer panel)
        {
            Color[] colorsToUpdate = new Color[2] { mainColor, darkColor };
            if (panel != null)
            {
                UpdatePanelProperty(panel, _COLORS, colorsToUpdate);
            }
        }

        /// <summary>
        /// Only the panel currently shown receives EXPAND_ALL; bExpand true expands all, and false
        /// collapses all.
        /// </summary>
        private void CollapsingPanel_ExpandCollapse(object sender, EventArgs e, Boolean bExpand)
        {
            if (CurrentSelectedPanel != null)
            {
                UpdatePanelProperty(CurrentSelectedPanel, _EXPAND_ALL, bExpand);
            }
        }

        /// <summary>
        /// When the current panel does not expose VISIBLE_COLUMNS_ORDER, null is passed to
        /// SetColumsLabels.
        /// </summary>
        private void SearchPanel_OnColumnListAsked(object sender, EventArgs e)
        {
            ColumnDescriptorCollection columnDesc = null;
            if ((CurrentSelectedPanel != null) && (CurrentSelectedPanel.GetType().IsSubclassOf(typeof(FunctionalPanel))))
            {
                FunctionalPanel functionalPanel = (FunctionalPanel)CurrentSelectedPanel;

                if (functionalPanel.GetPropertiesValues().ContainsKey(_VISIBLE_COLUMNS_ORDER))
                    columnDesc = (ColumnDescriptorCollection)functionalPanel.GetPropertyValue(_VISIBLE_COLUMNS_ORDER);
            }

            searchPanel.SetColumsLabels(columnDesc);
        }

        /// <summary>
        /// searchArgs must hold at least three strings: [0] becomes the outer key, and [1] and [2]
        /// become the inner key/value pair. LAST_SEARCH_SUCCESSFULL is read immediately after the
        /// update, so it reflects what the panel stored while handling SEARCH. Panels without
        /// SEARCH report false.
        /// </summary>
        private void SearchPanel_OnSearch(object sender, EventArgs e, object[] searchArgs)
        {
            Boolean searchResult = false;

            if ((CurrentSelectedPanel != null) && (CurrentSelectedPanel.GetType().IsSubclassOf(typeof(FunctionalPanel))))
            {
                FunctionalPanel functionalPanel = (FunctionalPanel)CurrentSelectedPanel;

                if (functionalPanel.GetPropertiesValues().ContainsKey(_SEARCH))
                {
                    KeyValuePair<string, string> value = new KeyValuePair<string, string>((string)searchArgs[1],
                                                                                          (string)searchArgs[2]);
                    KeyValuePair<string, KeyValuePair<string, string>> kvp = new KeyValuePair<string, KeyValuePair<string, string>>((string)searchArgs[0],
                                                                                                                                    value);
                    functionalPanel.UpdatePropertyValue(_SEARCH, kvp);
                    searchResult = (bool)functionalPanel.GetPropertyValue(_LAST_SEARCH_SUCCESSFULL);
                }
            }

            searchPanel.SearchResult(searchResult);
        }

        /// <summary>
        /// Forwards the per-mode availability map to the mode buttons.
        /// </summary>
        private void TreeViewsScreenPanel_OnRepresentationModesAvailabilityChanged(IDictionary<string, bool> reprModesAvailability)
        {
            representationModePanel.SetCurrentRepresentationModeAvailabilty(reprModesAvailability);
        }

        private void TreeViewScreenPanel_OnRepresentationAdded(string representationId, string labelAttrValue, string bitmapFileNameAttrValue)
        {
            representationModePanel.AddRepresentationMode(representationId, labelAttrValue, bitmapFileNameAttrValue);
        }

        private void TreeViewScreenPanel_OnRepresentationRemoved(string representationId)
        {
        }

        /// <summary>
        /// Keeps the selected mode button in step with mode changes that come from the base.
        /// </summary>
        private void TreeViewsScreenPanel_OnRepresentationModeChanged(String reprModeId)
        {
            representationModePanel.SetCurrentRepresentationMode(reprModeId);
        }

        /// <summary>
        /// Re-selecting the active mode does nothing. Otherwise the associated panel is switched
        /// first, so CurrentSelectedPanel is read after the switch, and the grid is filled before
        /// it is displayed.
        /// </summary>
        private void RepresentationModePanel_OnRepresentationModeSelected(object sender, EventArgs e, string representationModeId)
        {
            if (representationModeId != CurrentRepresentationModeId)
            {
                UpdateAssociatedPanelByRepresentationMode(representationModeId, true);
                PreparePanelWithData(CurrentSelectedPanel);
                DisplayPanel(CurrentSelectedPanel);
            }
        }

        /// <summary>
        /// The collapse state is toggled from the stored flag, and the flag is then read back from
        /// the control. For example, a flag of false collapses Panel1 and leaves the flag true.
        /// </summary>
        private void ParametersListPanel_OnSplitWindowGripClicked()
        {
            //Collapse lateral panel
            splitContainerAdv.Panel1Collapsed = !IsPanelCollapsed;
            IsPanelCollapsed = splitContainerAdv.Panel1Collapsed;
        }

        #endregion

        #region Invoke Delegates
        /// <summary>
        /// These delegates give the method groups a concrete type for BeginInvoke.
        /// </summary>
        private delegate void InvokeDisplayPanel(IPanelContainer panelToDisplay);
        private delegate void InvokeUpdateSubpanelProperties(IPanelContainer parentPanel);
        #endregion

        /// <summary>
        /// Clicking the split container toggles the left panel the same way the grip does.
        /// </summary>
        private void splitContainerAdv_Click(object sender, EventArgs e)
        {
            //Collapse lateral panel
            splitContainerAdv.Panel1Collapsed = !IsPanelCollapsed;
            IsPanelCollapsed = splitContainerAdv.Panel1Collapsed;
        }
    }
}

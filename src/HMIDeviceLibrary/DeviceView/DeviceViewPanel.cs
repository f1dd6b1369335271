/*
 * Hosts a device screen made of nine ReferencedPanelContainer sub-panels in nested table layouts,
 * and switches between a topology-creation view and the full device view. The constructor creates
 * the containers and places them in table cells. For eight of them it records which main-table row
 * they sit in and that row's designed height, then listens to their visibility so a hidden panel
 * collapses its row to zero and a shown one gets its saved height back. BuildLayout asks the
 * DeviceViewHMIPresenter whether a topology exists: if not, only the topology dialog and the
 * status panels are built; otherwise every sub-panel is built and the presenter refreshed. Calls
 * made from other threads are re-posted to the UI thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using ParametersManager;
using Tools.Xml;


namespace HMIDeviceLibrary.DeviceView
{
    /// <summary>
    /// The DevicesPanel DevicesPanel displays the Devices in use, the Topology and bought functionalities of the Device (Device management)
    /// </summary>
    [CLSCompliant(true)]
    public class DeviceViewPanel : FunctionalPanel, IScreenContainer
    {
        private ReferencedPanelContainer _identificationPanelContainer;
        private ReferencedPanelContainer _statusBarPanelContainer;
        private ReferencedPanelContainer actionAreaPanelContainer;
        private ReferencedPanelContainer _commandPanelContainer;
        private ReferencedPanelContainer _topologyPanelContainer;
        private ReferencedPanelContainer _tabsPanelContainer;
        private ReferencedPanelContainer _toolbarsPanelContainer;
        private ReferencedPanelContainer _synchroStatusPanelContainer;
        private ReferencedPanelContainer _alarmFaultStatusPanelContainer;
        /// <summary>
        /// Set once AssignCustomComponents has placed the containers, so its body runs at most once
        /// even if called again.
        /// </summary>
        private bool _customComponentsAreAssigned;

        /// <summary>
        /// Set to Topology while the topology dialog is shown and to DeviceView after the full
        /// build; ShowSubPanel and SetPropertyValue branch on it. Until BuildLayout runs it holds
        /// NoMode, the enum's default first member.
        /// </summary>
        protected DisplayMode CurrentDisplayMode;

        /// <summary>
        /// Tells DestroyLayout whether the topology container and the status panels built with it
        /// need tearing down.
        /// </summary>
        private bool _topologyPanelBuilt;
        /// <summary>
        /// The command panel is shown only when it is checked and not hidden; both flags are
        /// combined in UpdateCommandPanelVisibility, so either setter can change the outcome.
        /// </summary>
        private bool _isCommandPanelHidden;
        private bool _isCommandPanelChecked;
        /// <summary>
        /// Starts true; it decides both the action area's Visible state and whether BuildLayout
        /// builds that panel at all.
        /// </summary>
        private bool _isActionAreaVisible = true;


        private const string _PANEL_ID = "DeviceViewPanel";
        // data types
        private const string _SHOW_AREA_PROPERTY = "ShowArea";
        private const string _TOPOLOGY_CHANGED = "TopologyChanged";
        private const string _LAST_SELECTED_BUTTON_PROPERTY = "LastSelectedButton";
        private const string _IDENTIFICATION_TAG = "Identification";
        private const string _VALUE_ATTRIBUTE = "value";
        private const string _STATUS_TAG = "Status";
        private const string _RELOAD_COMMANDPANEL_PROPERTY = "RELOAD_COMMANDPANEL";

        private const string _COMMAND_PANEL_STATUS_HIDDEN = "MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#CommandPanelDisplay|PRM#Status|ATB#hidden";
        private const string _COMMAND_PANEL_STATUS_CHECKED = "MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#CommandPanelDisplay|PRM#Status|ATB#checked";

        private DeviceViewHMIPresenter _hmiPresenter;

        private const int _DeviceViewSubPanelDefaultWidth = 1016;
        private const int _DeviceViewSubPanelLeftLocation = 0;
        private const int _DeviceViewSubPanelTopLocation = 0;
        private const int _SpaceBetweenSubPanels = 8;

        //main TableLayOut
        private const int _LayoutPanelDefaultWidth = 1016;


        // Identification Panel
        private const int _IdentificationPanelDefaultHeight = 100;
        private const int _IdentificationPanelTabIndex = 0;
        private const int _IdentificationPanelColumnIndex = 0;
        private const int _IdentificationPanelRowIndex = 0;

        //Tools Panel

        private const int _ToolsBarPanelDefaultHeight = 30;
        private const int _ToolBarsPanelTabIndex = 1;
        private const int _ToolBarsPanelColumnIndex = 0;
        private const int _ToolBarsPanelRowIndex = 1;

        private const int _AlarmFaultStatusPanelColumnIndex = 1;
        private const int _AlarmFaultStatusPanelRowIndex = 1;

        //Tabs Panel
        private const int _TabsPanelDefaultHeight = 290;
        private const int _TabsPanelTabIndex = 2;
        private const int _TabsPanelColumnIndex = 0;
        private const int _TabsPanelRowIndex = 0;

        //Command Panel
        private const int _CommandPanelDefaultHeight = 110;
        private const int _CommandPanelTabIndex = 3;
        private const int _CommandPanelColumnIndex = 0;
        private const int _CommandPanelRowIndex = 4;

        //Action Area Panel
        private const int _ActionAreaPanelTabIndex = 4;
        private const int _ActionAreaPanelcolumnIndex = 0;
        private const int _ActionAreaPanelRowIndex = 3;

        //Statusbar Panel
        private const int _StatusBarPanelDefaultHeight = 25;
        private const int _StatusBarPanelTabIndex = 5;
        private const int _StatusBarPanelcolumnIndex = 0;
        private const int _StatusBarPanelRowIndex = 5;


        /// <summary>
        /// While true, SubPanelVisibleChanged ignores events, so a batch of Visible changes in
        /// BuildLayout does not recompute every row height after each single change.
        /// </summary>
        private bool updatingVisibility;

        private IContainer components;
        private TableLayoutPanelAdv tabsPanelTableLayoutPanel;
        private TableLayoutPanel mainTableLayoutPanel;
        private TableLayoutPanel tblTools;

        /// <summary>
        /// Keyed by the container itself; each entry pairs the control whose visibility is watched
        /// with the main-table child whose row height is toggled. The topology container is not in
        /// it, so its row is never resized here.
        /// </summary>
        private readonly Dictionary<Control, SubPanelData> _subPanelsDatas = new Dictionary<Control, SubPanelData>();

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceViewPanel()
        {
            // Used to identity this Panel
            base.panelId = _PANEL_ID;

            InitializeComponent();    // InitializeComponent must be called AFTER the panelId affectation

            // Must run before CreateSubPanelsData, because the containers created here are the
            // dictionary keys and a null key would make Dictionary.Add throw.
            InitializeCustomComponents();

            CreateSubPanelsData();

            // Needs the dictionary filled first, because it ends by reading each entry's row
            // height into HeightBackup.
            AssignCustomComponents();

            SubscribeToSubPanels();
        }

        /// <summary>
        /// Stores the checked flag and reapplies the combined rule, so calling this from any thread
        /// is marshalled inside UpdateCommandPanelVisibility.
        /// </summary>
        public void SetCommandPanelCheckedState(bool isChecked)
        {
            _isCommandPanelChecked = isChecked;
            UpdateCommandPanelVisibility();

        }

        public void SetCommandPanelHiddenState(bool isHidden)
        {
            _isCommandPanelHidden = isHidden;
            UpdateCommandPanelVisibility();

        }

        /// <summary>
        /// Stores the flag for later BuildLayout calls and applies it at once to the action area
        /// container.
        /// </summary>
        public void UpdateActionAreaVisibilityState(bool visibile)
        {
            _isActionAreaVisible = visibile;
            UpdateActionAreaVisibilityState();


        }

        /// <summary>
        /// perform a close HMI 
        /// </summary>
        public void CloseHMI()
        {
            // When called off the UI thread, the call is re-posted to the UI thread and returns
            // without waiting for the unload.
            if (InvokeRequired)
            {
                MethodInvoker closeHmiDelegate = CloseHMI;
                BeginInvoke(closeHmiDelegate);
            }
            else
            {
                // Unload is requested only when the panel has a container owner; otherwise the
                // call does nothing.
                if (PanelContainerOwner != null)
                {
                    this.RequestToUnload();
                }
            }
        }

        /// <summary>
        /// IScreenContainer implementation
        /// </summary>
        public void OnReadyToRelease()
        {
        }

        /// <summary>
        /// IScreenContainer implementation
        /// </summary>
        public bool RequestToReleaseScreen()
        {
            return true;
        }


        public override void SetPropertyValue(string propertyName, object propertyValue)
        {

            // A topology change rebuilds the layout only while the topology dialog is on screen;
            // in DeviceView mode it is ignored here.
            if (propertyName == _TOPOLOGY_CHANGED)
            {
                if (CurrentDisplayMode == DisplayMode.Topology)
                {
                    BuildLayout(string.Empty);
                }

            }
            else if (propertyName == _RELOAD_COMMANDPANEL_PROPERTY)
            {
                // The reload request is forwarded to the command panel's hosted panel only if one
                // has been loaded; otherwise it is dropped.
                if (_commandPanelContainer != null && _commandPanelContainer.ReferencedPanel != null)
                {
                    // propagate update request
                    _commandPanelContainer.ReferencedPanel.ApplyProperty(propertyName, propertyValue);
                }
            }
            else
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // One presenter is created lazily and then reused for every call, whatever id is
            // passed.
            return _hmiPresenter ?? (_hmiPresenter = new DeviceViewHMIPresenter(this));
        }


        /// <summary>
        /// To update presenter controlled components content
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Layout work has to run on the UI thread, so the whole call is re-posted there and
            // this invocation stops.
            if (InvokeRequired)
            {
                // Thread safety issue : BuildLayout is called from _hmiPresenter.EnableVisibility(true);
                // called from BuildLayout(), directly called by the panel creator
                BeginInvoke(new MethodInvoker(delegate
                                                  {
                                                      BuildLayout(context);
                                                  }
                                              ));
                return;
            }

            // The Identification and Status visibility from the presenter is applied before the
            // row heights are recomputed at the end, so those two panels' rows follow it.
            ApplyShowArea(GetPresenterPropertyValue(_SHOW_AREA_PROPERTY));

            SuspendLayout();

            // No topology yet: only the topology dialog and the status-bar, alarm and
            // synchronization panels are built, and the tabs and action area stay hidden.
            if (_hmiPresenter.IsTopologyInitialized() == false)
            {
                // Clears the last button choice so that TopologyPanelContainerVisibleChanged does
                // not act on an OK or Cancel left from an earlier run.
                _topologyPanelContainer.ReferencedPanel.SetPropertyValue(_LAST_SELECTED_BUTTON_PROPERTY, string.Empty); // for resetting..
                _topologyPanelBuilt = true;
                _topologyPanelContainer.BuildLayout(context);

                CurrentDisplayMode = DisplayMode.Topology;

                _statusBarPanelContainer.BuildLayout(context);

                _alarmFaultStatusPanelContainer.BuildLayout(context);
                _synchroStatusPanelContainer.BuildLayout(context);

                mainTableLayoutPanel.Visible = true;
                _topologyPanelContainer.Visible = true;
                tabsPanelTableLayoutPanel.Visible = false;
                actionAreaPanelContainer.Visible = false;

                // The topology container sits at row 1; spanning 3 rows lets it cover rows 1 to 3,
                // the tools, tabs and action-area rows.
                mainTableLayoutPanel.SetRowSpan(_topologyPanelContainer, 3);
                // Disable Oscilloscope btn
                _hmiPresenter.HideFunction("Oscilloscope");

            }
            else
            {
                // Suppresses the per-change row recalculation while several sub-panels change
                // visibility; one full update runs after the branch.
                updatingVisibility = true;

                _topologyPanelContainer.Visible = false;
                _toolbarsPanelContainer.Visible = true;

                _alarmFaultStatusPanelContainer.Visible = true;
                _synchroStatusPanelContainer.Visible = true;

                mainTableLayoutPanel.Visible = true;


                tabsPanelTableLayoutPanel.Visible = true;
                tabsPanelTableLayoutPanel.Visible = true;

                actionAreaPanelContainer.Visible = _isActionAreaVisible;

                updatingVisibility = false;

                // Every sub-panel is built except the action area, which is built only when it is
                // meant to be visible. Entries with a null control are skipped.
                foreach (var s in _subPanelsDatas.Values)
                {
                    if (s.MyControl != null)
                    {
                        if (s.MyControl == actionAreaPanelContainer)
                        {
                            if (_isActionAreaVisible)
                            {
                                ((IPanelContainer)s.MyControl).BuildLayout(context);
                            }
                        }
                        else
                        {
                            ((IPanelContainer)s.MyControl).BuildLayout(context);
                        }
                    }
                }
                
                CurrentDisplayMode = DisplayMode.DeviceView;
                // Toggling visibility on makes the presenter reload its data for the freshly built
                // sub-panels.
                _hmiPresenter.ChangeVisibility(true); // To force presenter to refresh its data
                _hmiPresenter.UpdateTabControlStatus();
                // Disable Oscilloscope btn
                _hmiPresenter.HideFunction("Oscilloscope");
            }

            // Row heights are recomputed from the final Visible states, then the command panel's
            // checked and hidden rule is applied on top.
            UpdateSubPanelsShowedState();
            UpdateCommandPanelVisibility();

            ResumeLayout();
            PerformLayout();
        }

        /// <summary>
        /// To reset presenter controlled components content
        /// </summary>
        public override void DestroyLayout()
        {
            // Every sub-panel in the dictionary is torn down, including the action area even when
            // it was not built.
            foreach (var s in _subPanelsDatas.Values)
            {
                ((IPanelContainer)s.MyControl).DestroyLayout();
            }

            if (_topologyPanelBuilt)
            {
                _topologyPanelContainer.DestroyLayout();
                _topologyPanelBuilt = false;
                _statusBarPanelContainer.DestroyLayout();
                _alarmFaultStatusPanelContainer.DestroyLayout();
                _synchroStatusPanelContainer.DestroyLayout();
            }
            // Tells the presenter the panel is no longer shown; BuildLayout turns it back on.
            _hmiPresenter.ChangeVisibility(false);
            _hmiPresenter.HideFunction("Oscilloscope");

            base.DestroyLayout();
        }

        public override void Unload()
        {
            // Removes the VisibleChanged handlers added in SubscribeToSubPanels before the base
            // unload runs.
            UnsubscribeToSubPanels();

            base.Unload();
        }

        /// <summary>
        /// Callback called on Presenter property value changed
        /// </summary>
        /// <param name="propertyName"> the property name</param>
        /// <param name="propertyValue"> the new property value</param>
        public override void OnPresenterPropertyChanged(string propertyName, string propertyValue)
        {
            // Only the ShowArea property is handled; other presenter properties are ignored here.
            if (propertyName == _SHOW_AREA_PROPERTY)
            {
                ApplyShowArea(propertyValue);
            }
        }


        /// <summary>
        /// Expects XML with an Identification element followed by a Status element, each with a
        /// value attribute. For example, Identification value "true" and Status value "false" shows
        /// the identification panel and hides the status bar.
        /// </summary>
        private void ApplyShowArea(string showArea)
        {
            if (showArea != null)
            {
                // The reader moves forward only, so Status must come after Identification in the
                // document.
                XmlReader reader = Reading.CreateXmlReader(showArea, true, true, true);
                reader.ReadToFollowing(_IDENTIFICATION_TAG);
                bool identificationVisibility = false;
                bool statusVisibility = false;
                // A missing element or attribute, or text that is not a boolean, leaves the flag
                // false, so that panel is hidden.
                bool.TryParse(reader.GetAttribute(_VALUE_ATTRIBUTE), out identificationVisibility);
                _identificationPanelContainer.Visible = identificationVisibility;
                reader.ReadToFollowing(_STATUS_TAG);
                bool.TryParse(reader.GetAttribute(_VALUE_ATTRIBUTE), out statusVisibility);
                _statusBarPanelContainer.Visible = statusVisibility;

                reader.Close();
            }
            else
            {
                // With no ShowArea value at all, both panels are shown.
                _identificationPanelContainer.Visible = true;
                _statusBarPanelContainer.Visible = true;
            }
        }

        private void UnsubscribeToSubPanels()
        {
            foreach (var s in _subPanelsDatas.Values)
            {
                s.MyControl.VisibleChanged -= SubPanelVisibleChanged;
            }
        }

        private void UpdateCommandPanelVisibility()
        {
            // The Visible change must happen on the command panel's UI thread; from any other
            // thread the method re-posts itself there and returns.
            if (!_commandPanelContainer.InvokeRequired)
            {
                // For example, checked true and hidden false shows the panel; checked true and
                // hidden true, or checked false, hides it.
                if (_isCommandPanelChecked && !_isCommandPanelHidden)
                {
                    _commandPanelContainer.Visible = true;
                    _commandPanelContainer.Refresh();
                }
                else
                {
                    _commandPanelContainer.Visible = false;
                }
            }
            else
            {
                _commandPanelContainer.BeginInvoke(new MethodInvoker(UpdateCommandPanelVisibility));
            }
        }

        private void UpdateActionAreaVisibilityState()
        {
            // Same thread rule as the command panel: apply on the UI thread, or re-post this
            // method there.
            if (!actionAreaPanelContainer.InvokeRequired)
            {
                actionAreaPanelContainer.Visible = _isActionAreaVisible;
                actionAreaPanelContainer.Refresh();
            }
            else
            {
                actionAreaPanelContainer.BeginInvoke(new MethodInvoker(UpdateActionAreaVisibilityState));
            }
        }

        /// <summary>
        /// Each sub-panel's row is sized from its container's current Visible state.
        /// </summary>
        private void UpdateSubPanelsShowedState()
        {
            foreach (var s in _subPanelsDatas.Values)
            {
                ShowSubPanel(s, s.MyControl.Visible);
            }
        }

        /// <summary>
        /// Sets the row height of the main-table cell that holds the sub-panel: either its saved
        /// height or zero.
        /// </summary>
        private void ShowSubPanel(SubPanelData subPanelData, bool show)
        {
            // The row belongs to the main-table child, not the sub-panel itself; the toolbars,
            // synchronization and alarm panels all resolve to tblTools in row 1.
            int row = mainTableLayoutPanel.GetRow(subPanelData.MainTableLayoutPanelChild);

            // A shown sub-panel gets its saved height back, for example 115 for the command
            // panel's row 4. The three tools-row panels are excluded because they share one row.
            if (show && ((subPanelData.MyControl.Name != _toolbarsPanelContainer.Name) && (subPanelData.MyControl.Name != _alarmFaultStatusPanelContainer.Name) && (subPanelData.MyControl.Name != _synchroStatusPanelContainer.Name)))
            {
                mainTableLayoutPanel.RowStyles[row].Height = subPanelData.HeightBackup;
            }
            else
            {
                // In Topology mode the tabs, toolbars, command and alarm rows keep their height
                // even when hidden, leaving space for the topology container that spans them.
                if (CurrentDisplayMode != DisplayMode.Topology || (!(subPanelData.MyControl.Name == _tabsPanelContainer.Name)
                     && (!(subPanelData.MyControl.Name == _toolbarsPanelContainer.Name))
                     && !(subPanelData.MyControl.Name == _commandPanelContainer.Name)
                     && !(subPanelData.MyControl.Name == _alarmFaultStatusPanelContainer.Name)))
                {
                    // The three tools-row panels never collapse the shared row, so one hidden tool
                    // does not hide the other two. In practice only the identification, tabs,
                    // command, action-area and status-bar rows reach zero.
                    if (!(subPanelData.MyControl.Name == _synchroStatusPanelContainer.Name)
                        && (subPanelData.MyControl.Name != _toolbarsPanelContainer.Name)
                        && (subPanelData.MyControl.Name != _alarmFaultStatusPanelContainer.Name)
                        && (subPanelData.MyControl.Name != _synchroStatusPanelContainer.Name))
                    {
                        mainTableLayoutPanel.RowStyles[row].Height = 0;
                    }
                }
            }
        }

        private void SubscribeToSubPanels()
        {
            foreach (var s in _subPanelsDatas.Values)
            {
                s.MyControl.VisibleChanged += SubPanelVisibleChanged;
            }

            _commandPanelContainer.ControlAdded += CommandPanelContainerControlAdded;
        }

        private void SubPanelVisibleChanged(object sender, EventArgs eventArgs)
        {
            // Ignored while BuildLayout is changing several panels at once; it recomputes all rows
            // itself afterwards.
            if (updatingVisibility)
                return;

            UpdateSubPanelsShowedState();
        }

        private void CommandPanelContainerControlAdded(object sender, ControlEventArgs e)
        {
            // Whenever a control is added to the command container, the container takes on the
            // visibility of the panel it hosts.
            _commandPanelContainer.Visible = _commandPanelContainer.ReferencedPanel.Visible;
        }

        /// <summary>
        /// Assign the controls to the controls added in the CODE.
        /// </summary>
        private void AssignCustomComponents()
        {
            if (!_customComponentsAreAssigned)
            {
                SuspendLayout();

                // Adding a container to a table's Controls moves it out of this panel's own
                // Controls, where InitializeCustomComponents put it.
                mainTableLayoutPanel.Controls.Add(_identificationPanelContainer, _IdentificationPanelColumnIndex, _IdentificationPanelRowIndex);
                mainTableLayoutPanel.SetColumnSpan(_identificationPanelContainer, 2);
                
                // The toolbars, synchronization status and alarm status share the single row of
                // tblTools, in columns 0, 1 and 2.
                tblTools.Controls.Add(_toolbarsPanelContainer,0,0);
                tblTools.Controls.Add(_synchroStatusPanelContainer, 1,0);
                tblTools.Controls.Add(_alarmFaultStatusPanelContainer, 2,0);
                
                tabsPanelTableLayoutPanel.Controls.Add(_tabsPanelContainer, _TabsPanelColumnIndex, _TabsPanelRowIndex);
                
                mainTableLayoutPanel.Controls.Add(_commandPanelContainer, _CommandPanelColumnIndex, _CommandPanelRowIndex);
                mainTableLayoutPanel.SetColumnSpan(_commandPanelContainer, 2);
                
                mainTableLayoutPanel.Controls.Add(actionAreaPanelContainer, _ActionAreaPanelcolumnIndex, _ActionAreaPanelRowIndex);
                mainTableLayoutPanel.SetColumnSpan(actionAreaPanelContainer, 2);
                mainTableLayoutPanel.Controls.Add(_statusBarPanelContainer, _StatusBarPanelcolumnIndex, _StatusBarPanelRowIndex);
                mainTableLayoutPanel.SetColumnSpan(_statusBarPanelContainer, 2);
                
                // The topology container shares row 1 with tblTools; BuildLayout widens it to
                // three rows and shows only one of them at a time.
                mainTableLayoutPanel.Controls.Add(_topologyPanelContainer, 0, 1);
                mainTableLayoutPanel.SetColumnSpan(_topologyPanelContainer, 2);


                // Runs after every container is placed, so each entry's row lookup finds its final
                // cell.
                InitializeSubPanelsData();

                // The tabs area scrolls when its content is taller than the space left to it.
                tabsPanelTableLayoutPanel.AutoScroll = true;

                ResumeLayout();
                PerformLayout();

                _customComponentsAreAssigned = true;
            }
        }

        private void CreateSubPanelsData()
        {
            // Panels placed directly in the main table watch and resize themselves; the rest name
            // the table that occupies their main-table row.
            _subPanelsDatas.Add(_identificationPanelContainer, new SubPanelData(_identificationPanelContainer, _identificationPanelContainer));
            _subPanelsDatas.Add(_toolbarsPanelContainer, new SubPanelData(_toolbarsPanelContainer, tblTools));
            _subPanelsDatas.Add(_synchroStatusPanelContainer, new SubPanelData(_synchroStatusPanelContainer, tblTools));
            _subPanelsDatas.Add(_alarmFaultStatusPanelContainer, new SubPanelData(_alarmFaultStatusPanelContainer, tblTools));
            // The tabs container lives inside tabsPanelTableLayoutPanel, which occupies main-table
            // row 2, so that row is the one resized.
            _subPanelsDatas.Add(_tabsPanelContainer, new SubPanelData(_tabsPanelContainer, tabsPanelTableLayoutPanel));

            _subPanelsDatas.Add(_commandPanelContainer, new SubPanelData(_commandPanelContainer, _commandPanelContainer));
            _subPanelsDatas.Add(actionAreaPanelContainer, new SubPanelData(actionAreaPanelContainer, actionAreaPanelContainer));
            _subPanelsDatas.Add(_statusBarPanelContainer, new SubPanelData(_statusBarPanelContainer, _statusBarPanelContainer));
        }

        private void InitializeSubPanelsData()
        {
            foreach (var s in _subPanelsDatas.Values)
            {
                // Saves the designed height of each child's row, for example 58 for row 0 and 29
                // for row 5. Row 2 is a percent row, so its value is a percentage.
                s.HeightBackup = mainTableLayoutPanel.RowStyles[mainTableLayoutPanel.GetRow(s.MainTableLayoutPanelChild)].Height;
            }
        }


        /// <summary>
        /// Initialize all the controls created in the CODE.
        /// </summary>
        private void InitializeCustomComponents()
        {
            // Only the containers and their settings are created here; placement in the tables
            // happens in AssignCustomComponents.
            _identificationPanelContainer = new ReferencedPanelContainer();

            _toolbarsPanelContainer = new ReferencedPanelContainer();

            _synchroStatusPanelContainer = new ReferencedPanelContainer();
            _alarmFaultStatusPanelContainer = new ReferencedPanelContainer();

            _tabsPanelContainer = new ReferencedPanelContainer();

            _commandPanelContainer = new ReferencedPanelContainer();

            actionAreaPanelContainer = new ReferencedPanelContainer();

            _statusBarPanelContainer = new ReferencedPanelContainer();

            _topologyPanelContainer = new ReferencedPanelContainer();

            // _identificationPanelContainer
            //
            _identificationPanelContainer.Dock = DockStyle.Fill;
            _identificationPanelContainer.Name = "identificationPanelContainer";
            // The identifierPanel string names the panel each container loads; the containers here
            // differ only in this value and their placement.
            _identificationPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.IdentificationPanel";
            _identificationPanelContainer.TabIndex = _IdentificationPanelTabIndex;

            // _toolbarsPanelContainer
            // 
            _toolbarsPanelContainer.Dock = DockStyle.Fill;
            // The three tools-row panels start hidden and are shown by BuildLayout in DeviceView
            // mode.
            _toolbarsPanelContainer.Visible = false;
            _toolbarsPanelContainer.AutoSize = true;
            _toolbarsPanelContainer.Name = "toolbarsPanelContainer";
            _toolbarsPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.ToolBarsPanel";
            _toolbarsPanelContainer.TabIndex = _ToolBarsPanelTabIndex;

            // synchroStatusPanelContainer
            //
            _synchroStatusPanelContainer.Dock = DockStyle.Fill;

            _synchroStatusPanelContainer.Visible = false;
            _synchroStatusPanelContainer.Name = "synchroStatusPanelContainer";
            _synchroStatusPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.SynchronizationStatusPanel";

            //_alarmFaultStatusPanelContainer
            //
            _alarmFaultStatusPanelContainer.Dock = DockStyle.Fill;

            _alarmFaultStatusPanelContainer.Visible = false;

            _alarmFaultStatusPanelContainer.Name = "alarmFaultStatusPanelContainer";
            _alarmFaultStatusPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.AlarmFaultStatusPanel";


            // _tabsPanelContainer
            // 
            _tabsPanelContainer.Dock = DockStyle.Fill;
            _tabsPanelContainer.Name = "tabsPanelContainer";
            _tabsPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.TabsPanel";
            _tabsPanelContainer.TabIndex = _TabsPanelTabIndex;

            // _commandPanelContainer
            //
            _commandPanelContainer.Dock = DockStyle.Fill;
            _commandPanelContainer.Name = "commandPanelContainer";
            _commandPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.CommandPanel";
            _commandPanelContainer.TabIndex = _CommandPanelTabIndex;

            // actionAreaPanelContainer
            //
            actionAreaPanelContainer.Dock = DockStyle.Fill;
            actionAreaPanelContainer.Name = "actionAreaPanelContainer";
            actionAreaPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.ActionAreaPanel";
            actionAreaPanelContainer.TabIndex = _ActionAreaPanelTabIndex;

            //statusBarPanelContainer
            //
            _statusBarPanelContainer.Dock = DockStyle.Fill;
            _statusBarPanelContainer.Name = "statusBarPanelContainer";
            _statusBarPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.StatusBarPanel";
            _statusBarPanelContainer.TabIndex = _StatusBarPanelTabIndex;
            
            //
            // DevicesPanel
            // 

            Controls.Add(_identificationPanelContainer);
            // Parented here first; the later moves into the table layouts take them out of this
            // collection again.
            Controls.Add(_toolbarsPanelContainer);
            Controls.Add(_synchroStatusPanelContainer);
            Controls.Add(_alarmFaultStatusPanelContainer);
            Controls.Add(_tabsPanelContainer);
            Controls.Add(_commandPanelContainer);
            Controls.Add(actionAreaPanelContainer);
            Controls.Add(_statusBarPanelContainer);

            #region topology initialisation management

            // _topologyPanelContainer
            //
            _topologyPanelContainer.Dock = DockStyle.Fill;
            _topologyPanelContainer.Name = "topologyPanelContainer";
            _topologyPanelContainer.PSReferencedPanelId.identifierPanel = "CreateTopologyDialog";
            // Watches the topology dialog's visibility to react to its OK or Cancel choice.
            _topologyPanelContainer.VisibleChanged += TopologyPanelContainerVisibleChanged;
            Controls.Add(_topologyPanelContainer);
            #endregion

            mainTableLayoutPanel.Dock = DockStyle.Fill;
            // The main table stays hidden until BuildLayout or a confirmed topology dialog shows
            // it.
            mainTableLayoutPanel.Visible = false;
            
            Dock = DockStyle.Fill;
        }

        private void TopologyPanelContainerVisibleChanged(object sender, EventArgs e)
        {
            string lastSelectedButton = string.Empty;
            // Before the dialog has a hosted panel there is no choice to read, and the empty
            // string leads to no action.
            if (_topologyPanelContainer.ReferencedPanel != null)
            {
                lastSelectedButton = (string)_topologyPanelContainer.ReferencedPanel.GetPropertyValue(_LAST_SELECTED_BUTTON_PROPERTY);
            }
            // Cancel closes the whole screen, because no topology was created.
            if (lastSelectedButton == "Cancel")
            {
                this.RequestToUnload();
            }
            else if (lastSelectedButton == "OK")
            {
                // OK builds every sub-panel and shows the main table. The display mode does not
                // change here.
                foreach (var s in _subPanelsDatas.Values)
                {
                    ((IPanelContainer)s.MyControl).BuildLayout(string.Empty);
                }
                mainTableLayoutPanel.Visible = true;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // size is less accurate than Location, parent has always the same width, so
            // a resize of the parent raise a size change of the child. In this case,
            // we don't need to force adaptation.
            if (IsHandleCreated)
            {
                // Once a window handle exists, the base size handling is deferred through the
                // message queue. Before that the base method is not called, so SizeChanged is not
                // raised.
                BeginInvoke(new MethodInvoker(delegate { base.OnSizeChanged(e); }));
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer components container; the sub-panel containers are
            // children and go with the base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tabsPanelTableLayoutPanel = new TableLayoutPanelAdv();
            mainTableLayoutPanel = new TableLayoutPanel();
            tblTools = new TableLayoutPanel();
            mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            
            // tabsPanelTableLayoutPanel
            // 
            tabsPanelTableLayoutPanel.AutoSize = true;
            tabsPanelTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            tabsPanelTableLayoutPanel.ColumnCount = 1;
            mainTableLayoutPanel.SetColumnSpan(tabsPanelTableLayoutPanel, 2);
            tabsPanelTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tabsPanelTableLayoutPanel.Dock = DockStyle.Fill;
            tabsPanelTableLayoutPanel.Location = new Point(0, _CommandPanelDefaultHeight);
            tabsPanelTableLayoutPanel.Margin = new Padding(0);
            tabsPanelTableLayoutPanel.Name = "tabsPanelTableLayoutPanel";
            tabsPanelTableLayoutPanel.RowCount = 1;
            tabsPanelTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tabsPanelTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 392F));
            tabsPanelTableLayoutPanel.Size = new Size(1021, 392);
            tabsPanelTableLayoutPanel.TabIndex = 0;
            // 
            // mainTableLayoutPanel
            // 
            mainTableLayoutPanel.AutoSize = true;
            mainTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            mainTableLayoutPanel.ColumnCount = 2;
            mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60.03341F));
            mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 39.96659F));
            mainTableLayoutPanel.Controls.Add(tabsPanelTableLayoutPanel, 0, 2);
            mainTableLayoutPanel.Controls.Add(tblTools, 0, 1);
            mainTableLayoutPanel.Dock = DockStyle.Fill;
            mainTableLayoutPanel.Location = new Point(0, 0);
            mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            mainTableLayoutPanel.RowCount = 6;
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 115F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            mainTableLayoutPanel.Size = new Size(1021, 682);
            mainTableLayoutPanel.TabIndex = 1;

            #region _tblTools

            tblTools.AutoSize = true;
            tblTools.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tblTools.ColumnCount = 3;
            mainTableLayoutPanel.SetColumnSpan(tblTools, 2);
            tblTools.ColumnStyles.Add(new ColumnStyle());
            tblTools.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblTools.ColumnStyles.Add(new ColumnStyle());
            tblTools.Dock = DockStyle.Fill;
            tblTools.Location = new Point(3, 61);
            tblTools.Name = "tblTools";
            tblTools.RowCount = 1;
            tblTools.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tblTools.Size = new Size(1015, 46);
            tblTools.TabIndex = 1;

            #endregion _tblTools
            
            // DevicesPanel
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(mainTableLayoutPanel);
            Name = _PANEL_ID;
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = OperationValue.Modification;
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = OperationValue.Modification;
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = OperationValue.Modification;
            Size = new Size(1021, 682);
            mainTableLayoutPanel.ResumeLayout(false);
            mainTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
        /// <summary>
        /// Per sub-panel bookkeeping: the control whose visibility is watched, the main-table child
        /// whose row is resized, and that row's saved height.
        /// </summary>
        private class SubPanelData
        {
            private readonly Control control;
            /// <summary>
            /// Filled by InitializeSubPanelsData and written back to the row by ShowSubPanel when
            /// the panel is shown again.
            /// </summary>
            private float heightBackup;
            private readonly Control mainTableLayoutPanelChild;
            
            public SubPanelData(Control myControl, Control myMainTableLayoutPanelChild)
            {
                control = myControl;
                mainTableLayoutPanelChild= myMainTableLayoutPanelChild;
                   
            }

            public Control MyControl
            {
                get { return control; }
            }


            public float HeightBackup
            {
                get { return heightBackup; }
                set { heightBackup = value; }
            }

            public Control MainTableLayoutPanelChild
            {
                get { return mainTableLayoutPanelChild; }
            }
        }
        /// <summary>
        /// Only Topology is tested in ShowSubPanel; NoMode stays in place until the first
        /// BuildLayout sets one of the other two.
        /// </summary>
        protected enum DisplayMode
        {
            NoMode, DeviceView, Topology
        }
    }
}

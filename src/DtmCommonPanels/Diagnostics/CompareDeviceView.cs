/*
 * Shows two rows of device tiles, one for the project's devices and one for the devices read from
 * the island, compares them slot by slot, and lists the differences in a grid. Device lists come
 * from hmiPresenter.GetInfo, and SetInfo notifications trigger rebuilds, which are marshalled to
 * the UI thread. UpdateProjectDeviceView rebuilds the project tiles, then calls
 * UpdateIslandDeviceView, which rebuilds the island tiles and runs UpdateMisMatchInfo. That method
 * sets each tile's DeviceStatus and fills the grid. The two control lists are index-aligned after
 * sorting by Position, and the comparison depends on that alignment.
 */
using GarneVik;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared;
using DtmCommonShared.Model;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// Diagnostics view comparing the project devices with the devices found on the island
    /// </summary>
    public partial class CompareDeviceView : DtmCommonPanel
    {
        /// <summary>
        /// The two DeviceStatus values used on tiles. Every tile is created as a mismatch and is
        /// switched to NOMISMATCH only when its slot matches the other side.
        /// </summary>
        private const string AVATAR_OR_DEVICE_MISMATCH = "MismatchAvatarOrDevice";
        private const string NOMISMATCH = "NoMismatch";

        /// <summary>
        /// Project device data from the presenter. It is kept so that rebuilds triggered by
        /// notifications or handle creation can redraw without asking the presenter again.
        /// </summary>
        private List<PhysicalViewInfo> projectPhysicalViewList = null;
        /// <summary>
        /// Project tiles in ascending Position order, one per added tile. UpdateMisMatchInfo
        /// compares entry i here with entry i of islandPhysicalViewcontrols.
        /// </summary>
        private List<DiagnosticPhysicalView> projectPhysicalViewcontrols = null;

        /// <summary>
        /// Island device data, fetched again from the presenter on every island rebuild.
        /// </summary>
        private List<PhysicalViewInfo> islandPhysicalViewList = null;
        private List<DiagnosticPhysicalView> islandPhysicalViewcontrols = null;

        /// <summary>
        /// Rows for the grid, rebuilt on every comparison. Position is the 1-based slot index, not
        /// the device's own Position string.
        /// </summary>
        private List<MismatchInfo> deviceMisMatches;
        private BindingSource bindingSource;
        /// <summary>
        /// While true, UpdateProjectDeviceView does nothing. A false value arriving through SetInfo
        /// triggers a rebuild.
        /// </summary>
        bool fileTransferInProgress;

        /// <summary>
        /// Constructor
        /// </summary>
        public CompareDeviceView()
        {
            InitializeComponent();
            // Defines the grid columns before any data is bound, so the grid never auto-generates
            // columns from MismatchInfo.
            InitializeMisMatchGridView();
        }
        #region Override Functions

        /// <summary>
        /// Get the project physical view map and build the device views
        /// </summary>
        /// <param name="context"></param>
        public override void BuildLayout(string context)
        {
            // Returns null if the presenter's value isn't a List<PhysicalViewInfo>, and
            // UpdateProjectDeviceView then skips the rebuild.
            projectPhysicalViewList = hmiPresenter.GetInfo("GET_PHYSCALVIEW_MAP") as List<PhysicalViewInfo>;

            UpdateProjectDeviceView();
            base.BuildLayout(context);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Notifications that arrive before the handle exists are ignored by SetInfo.
            // Rebuilding here draws whatever project list is stored at that moment.
            UpdateProjectDeviceView();
        }

        /// <summary>
        /// Override function "Unload" to dispose space.
        /// </summary>
        public override void Unload()
        {
            // Only the tracking lists are emptied. The tile controls remain children of the flow
            // panels until the next rebuild disposes them.
            if (projectPhysicalViewcontrols != null)
            {
                projectPhysicalViewcontrols.Clear();
            }
            if (islandPhysicalViewcontrols != null)
            {
                islandPhysicalViewcontrols.Clear();
            }

            base.Unload();
        }

        /// <summary>
        /// Override function DestroyLayout to clear space allocated.
        /// </summary>
        public override void DestroyLayout()
        {
            if (projectPhysicalViewcontrols != null)
            {
                projectPhysicalViewcontrols.Clear();
            }

            if (islandPhysicalViewcontrols != null)
            {
                islandPhysicalViewcontrols.Clear();
            }

            base.DestroyLayout();
        }


        /// <summary>
        /// Handle device registration, device info, compare and file transfer notifications
        /// </summary>
        /// <param name="infoId"></param>
        /// <param name="newValue"></param>
        public override void SetInfo(string infoId, object newValue)
        {
            // The base class is notified first, on the caller's thread, before the call is
            // marshalled.
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns at once. The
                // switch below therefore only ever runs on the UI thread.
                BeginInvoke(new MethodInvoker(() => { SetInfo(infoId, newValue); }));
            }
            else if (this.IsHandleCreated)
            {
                switch (infoId)
                {
                    case "REGISTER_AVATAR":
                        UpdateRegisterClient(newValue as List<PhysicalViewInfo>);
                        break;
                    case "UNREGISTER_AVATAR":
                        UpdateUnRegisterClient(newValue as string);
                        break;
                    case "UPDATE_DEVICE_INFO":
                        UpdateDeviceInfo(newValue as PhysicalViewInfo);
                        break;
                    case "DoCompare":
                        // Only a boxed true triggers a compare. A false value or a non-bool value
                        // is ignored.
                        if (newValue is bool && (bool)newValue == true)
                        {
                            UpdateProjectDeviceView();
                        }
                        break;
                    case "FileTransferInProgress":
                        if (newValue is bool)
                        {
                            // Storing the flag before rebuilding matters, because
                            // UpdateProjectDeviceView reads it. When a transfer ends with false,
                            // the views are redrawn straight away.
                            fileTransferInProgress = (bool)newValue;
                            if (!fileTransferInProgress)
                            {
                                UpdateProjectDeviceView();
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Initial Grid view headers and binding
        /// </summary>
        private void InitializeMisMatchGridView()
        {
            bindingSource = new BindingSource();
            // With auto-generation off, the grid shows only the four columns below. Each column's
            // DataPropertyName must match a MismatchInfo property name, or that column stays
            // empty.
            misMatchDetailsGrid.AutoGenerateColumns = false;
            misMatchDetailsGrid.Columns.Clear();

            DataGridViewTextBoxColumn col_Position = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "Position",
                HeaderText = Resources.Mismatch_DevicePosition
            };
            misMatchDetailsGrid.Columns.Add(col_Position);

            DataGridViewTextBoxColumn col_Parameter = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "Parameter",
                HeaderText = Resources.Mismatch_Parameter
            };

            misMatchDetailsGrid.Columns.Add(col_Parameter);

            DataGridViewTextBoxColumn col_ProjectDeviceValue = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "ProjectDeviceValue",
                HeaderText = Resources.Mismatch_ProjectDeviceValue
            };

            misMatchDetailsGrid.Columns.Add(col_ProjectDeviceValue);

            DataGridViewTextBoxColumn col_IslandDeviceValue = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "IslandDeviceValue",
                HeaderText = Resources.Mismatch_IslandDeviceValue
            };

            misMatchDetailsGrid.Columns.Add(col_IslandDeviceValue);
        }


        /// <summary>
        /// Take the registered project physical view list and refresh the view
        /// </summary>
        /// <param name="listPhysicalViewInfo"></param>
        private void UpdateRegisterClient(List<PhysicalViewInfo> listPhysicalViewInfo)
        {
            if (this.InvokeRequired)
            {
                // When called off the UI thread, only a rebuild is queued, from the list already
                // stored.
                BeginInvoke(new MethodInvoker(() => { UpdateProjectDeviceView(); }));
            }
            else
            {
                // The new list replaces the stored one, and the rebuild only happens once the
                // handle exists. Otherwise OnHandleCreated draws it later.
                projectPhysicalViewList = listPhysicalViewInfo;
                // update your UI with the new information
                if (IsHandleCreated)
                {
                    UpdateProjectDeviceView();
                }
            }
        }

        private void UpdateUnRegisterClient(string key)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { UpdateUnRegisterClient(key); }));
            }
            else if (IsHandleCreated)
            {
                // The view is redrawn from the stored project list.
                UpdateProjectDeviceView();
            }
        }
        private void UpdateDeviceInfo(PhysicalViewInfo physicalViewInfo)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { UpdateDeviceInfo(physicalViewInfo); }));
            }
            else
            {
                if (physicalViewInfo != null)
                {
                    if (projectPhysicalViewcontrols != null)
                    {
                        // Tag holds object, so == here compares references. Only the exact
                        // PhysicalViewInfo instance that built a tile matches it; an equal copy
                        // does not.
                        DiagnosticPhysicalView ctrl = projectPhysicalViewcontrols.FirstOrDefault(c => c.Tag == physicalViewInfo);
                        if (ctrl != null)
                        {
                            // The tile takes the new Reference and image in place. The island side
                            // is then rebuilt and compared again, so status colours and grid rows
                            // follow the new reference.
                            ctrl.Reference = physicalViewInfo.Reference;
                            ctrl.ImagePath = physicalViewInfo.DeviceImagePath;
                            // Update Island device view
                            UpdateIslandDeviceView();                        
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuild the project device views and compare them with the island
        /// </summary>
        private void UpdateProjectDeviceView()
        {
            // Nothing is drawn until a project list exists and no file transfer is running.
            if (projectPhysicalViewList != null && !fileTransferInProgress)
            {
                try
                {
                    // Position is a string parsed as an int for sorting, so "10" comes after "9".
                    // A non-numeric Position throws FormatException. The catch below logs it and
                    // the rest of the rebuild is skipped.
                    var projectPhysicalView = projectPhysicalViewList?.OrderBy(o => int.Parse(o.Position)).ToList();
                    projectPhysicalViewcontrols = new List<DiagnosticPhysicalView>();
                    // The old tiles are copied out first because Clear only detaches them. Each
                    // one is then disposed to free its window handle.
                    var oldProjectControls = flpnl_ProjectDevicePhysicalView.Controls.Cast<Control>().ToList();
                    flpnl_ProjectDevicePhysicalView.Controls.Clear();
                    oldProjectControls.ForEach(c => c.Dispose());
                    foreach (PhysicalViewInfo ctrl in projectPhysicalView)
                    {
                        DiagnosticPhysicalView diagnosticPhysicalView = new DiagnosticPhysicalView
                        {
                            Tag = ctrl,
                            ImagePath = ctrl.DeviceImagePath,
                            Position = ctrl.Position,
                            Reference = ctrl.Reference,
                            DeviceStatus = AVATAR_OR_DEVICE_MISMATCH
                        };
                        // The name is Designation plus Position, for example "X_3". A second entry
                        // with the same name is not added to the panel or to the list, so the list
                        // stays aligned with the visible tiles.
                        diagnosticPhysicalView.Name = ctrl.Designation + "_" + ctrl.Position;
                        if (!flpnl_ProjectDevicePhysicalView.Controls.ContainsKey(diagnosticPhysicalView.Name))
                        {
                            flpnl_ProjectDevicePhysicalView.Controls.Add(diagnosticPhysicalView);
                            projectPhysicalViewcontrols.Add(diagnosticPhysicalView);
                        }
                    }

                    // Update Island device view
                    UpdateIslandDeviceView();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }
        /// <summary>
        /// Update Island Device View
        /// </summary>
        private void UpdateIslandDeviceView()
        {
            // A fresh island list is requested on every call, including calls that come from
            // UpdateDeviceInfo.
            islandPhysicalViewList = hmiPresenter.GetInfo("GET_ISLAND_PHYSCAL_DEVICE_VIEW_MAP") as List<PhysicalViewInfo>;
            // With a null or empty island list, the panel and the previous island tiles are left
            // as they are, and the comparison below still runs on them.
            if (islandPhysicalViewList != null && islandPhysicalViewList.Count > 0)
            {
                var islandPhysicalView = islandPhysicalViewList?.OrderBy(o => int.Parse(o.Position)).ToList();

                islandPhysicalViewcontrols = new List<DiagnosticPhysicalView>();
                // Old island tiles are detached and then disposed, in the same way as the project
                // panel.
                var oldIslandControls = flpnl_IslandDevicePhysicalView.Controls.Cast<Control>().ToList();
                flpnl_IslandDevicePhysicalView.Controls.Clear();
                oldIslandControls.ForEach(c => c.Dispose());
                foreach (PhysicalViewInfo ctrl in islandPhysicalView)
                {
                    DiagnosticPhysicalView diagnosticPhysicalView = new DiagnosticPhysicalView
                    {
                        Tag = ctrl,
                        ImagePath = ctrl.DeviceImagePath,
                        Position = ctrl.Position,
                        Reference = ctrl.Reference,
                        DeviceStatus = AVATAR_OR_DEVICE_MISMATCH
                    };
                    // Duplicate Designation_Position names are dropped here too, so the index
                    // alignment holds on this side as well.
                    diagnosticPhysicalView.Name = ctrl.Designation + "_" + ctrl.Position;
                    if (!flpnl_IslandDevicePhysicalView.Controls.ContainsKey(diagnosticPhysicalView.Name))
                    {
                        flpnl_IslandDevicePhysicalView.Controls.Add(diagnosticPhysicalView);
                        islandPhysicalViewcontrols.Add(diagnosticPhysicalView);
                    }
                }
            }

            // The comparison runs only once at least one island tile exists.
            if (islandPhysicalViewcontrols !=null && islandPhysicalViewcontrols.Count > 0) {
                // True when the island has at least as many tiles as the project, which includes
                // equal counts. UpdateMisMatchInfo uses it to choose which list drives the loops
                // so that neither index goes out of range.
                bool isIslandContainsMoreDevices = islandPhysicalViewcontrols.Count < projectPhysicalViewcontrols.Count?
                    false: true;
                UpdateMisMatchInfo(isIslandContainsMoreDevices);
            }
            SetTablelayoutPanelSize();
        }

        private void UpdateMisMatchInfo(bool isIslandContainsMoreDevices)
        {
            deviceMisMatches = new List<MismatchInfo>();
            // A new BindingSource replaces the previous one, so rows from an earlier comparison
            // never carry over.
            bindingSource = new BindingSource();
            if (!isIslandContainsMoreDevices)
            {
                // The index is declared outside the loop so the second loop continues from the
                // first unmatched slot. Example with project refs A,B,C and island refs A,X: slot
                // 0 matches, slot 1 gives row Position 2 (B vs X), and the tail loop adds row
                // Position 3 with only C.
                int mismatchAtIndex = 0;
                for (mismatchAtIndex = 0; mismatchAtIndex < islandPhysicalViewcontrols.Count; mismatchAtIndex++)
                {
                    // Slots are paired by sorted index, not by matching Position values. One
                    // missing device in the middle therefore shifts every later pair.
                    if (islandPhysicalViewcontrols[mismatchAtIndex].Reference == projectPhysicalViewcontrols[mismatchAtIndex].Reference)
                    {
                        islandPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = NOMISMATCH;
                        projectPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = NOMISMATCH;
                    }
                    else
                    {
                        islandPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = AVATAR_OR_DEVICE_MISMATCH;
                        projectPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = AVATAR_OR_DEVICE_MISMATCH;
                        deviceMisMatches.Add(new MismatchInfo
                        {
                            Position = mismatchAtIndex + 1,
                            Parameter = "Product Code",
                            ProjectDeviceValue = projectPhysicalViewcontrols[mismatchAtIndex].Reference,
                            IslandDeviceValue = islandPhysicalViewcontrols[mismatchAtIndex].Reference
                        });
                    }
                }

                // Project tiles with no island counterpart become mismatches, and their rows leave
                // IslandDeviceValue unset.
                for (; mismatchAtIndex < projectPhysicalViewcontrols.Count; mismatchAtIndex++)
                {
                    projectPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = AVATAR_OR_DEVICE_MISMATCH;
                    deviceMisMatches.Add(new MismatchInfo
                    {
                        Position = mismatchAtIndex + 1,
                        Parameter = "Product Code",
                        ProjectDeviceValue = projectPhysicalViewcontrols[mismatchAtIndex].Reference
                    });
                }
            }
            else
            {
                // This branch mirrors the one above with the roles swapped. With equal counts, the
                // tail loop does not run.
                int mismatchAtIndex = 0;
                for (mismatchAtIndex = 0; mismatchAtIndex < projectPhysicalViewcontrols.Count; mismatchAtIndex++)
                {
                    if (projectPhysicalViewcontrols[mismatchAtIndex].Reference == islandPhysicalViewcontrols[mismatchAtIndex].Reference)
                    {
                        projectPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = NOMISMATCH;
                        islandPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = NOMISMATCH;
                    }
                    else
                    {
                        projectPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = AVATAR_OR_DEVICE_MISMATCH;
                        islandPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = AVATAR_OR_DEVICE_MISMATCH;
                        deviceMisMatches.Add(new MismatchInfo
                        {
                            Position = mismatchAtIndex + 1,
                            Parameter = "Product Code",
                            ProjectDeviceValue = projectPhysicalViewcontrols[mismatchAtIndex].Reference,
                            IslandDeviceValue = islandPhysicalViewcontrols[mismatchAtIndex].Reference
                        });
                    }
                }
                // Extra island devices are flagged, and their rows carry only the island value.
                for (; mismatchAtIndex < islandPhysicalViewcontrols.Count; mismatchAtIndex++)
                {
                    islandPhysicalViewcontrols[mismatchAtIndex].DeviceStatus = AVATAR_OR_DEVICE_MISMATCH;
                    deviceMisMatches.Add(new MismatchInfo
                    {
                        Position = mismatchAtIndex + 1,
                        Parameter = "Product Code",
                        IslandDeviceValue = islandPhysicalViewcontrols[mismatchAtIndex].Reference
                    });
                }
            }
            if (deviceMisMatches.Count > 0)
            {
                // Rows are already added in ascending slot order, so sorting by Position keeps
                // that order in the grid.
                deviceMisMatches.OrderBy(x => x.Position)
               .ToList()
               .ForEach(item =>
               {
                   bindingSource.Add(item);
               });
            }

            // Reassigning DataSource makes the grid show the new row set, or an empty grid when
            // every slot matched.
            misMatchDetailsGrid.DataSource = bindingSource;
        }

        private void SetTablelayoutPanelSize()
        {
            // Undocking lets the width be set by hand. The table then takes the host panel's
            // current width.
            deviceViewPanelTableLayout.Dock = DockStyle.None;
            deviceViewPanelTableLayout.Width = deviceViewPanel.Width;
        }
        #endregion

    }
}

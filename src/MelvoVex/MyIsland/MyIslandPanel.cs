/*
 * A WinForms panel that shows island measurements in labels, the available space as a progress
 * bar, the placed devices as images in a flow panel, and the bill of materials in a grid. The
 * presenter pushes single parameter values through SetControlValue and the device list through
 * UpdateRegisterClient. UpdateRegisterClient only stores that list until the window handle exists.
 * OnHandleCreated or BuildLayout then replays it through UpdateUi. Calls from other threads are
 * re-posted to the UI thread with BeginInvoke, and double-clicking a device image sends its slot
 * id back to the presenter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarneVik;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonPanels.Common;
using DtmCommonPanels.Utility;

namespace MelvoVex.MyIsland
{
    /// <summary>
    /// Panel displaying the island characteristics, its physical view and its bill of materials.
    /// </summary>
    public partial class MyIslandPanel : DtmCommonPanel
    {
        #region Fields
        /// <summary>
        /// Last list given to UpdateRegisterClient; it is kept even before the handle exists so it
        /// can be rendered later, and UpdateUi rewrites the Position of its items in place.
        /// </summary>
        private List<BillOfMaterial> billOfMaterialsList;
        /// <summary>
        /// Replaced by a new instance on every UpdateUi and assigned to the grid only once that
        /// update finishes.
        /// </summary>
        private BindingSource bindingSource;
        private bool motorRatingUnitKw;
        /// <summary>
        /// Stays false while InitializeComponent runs, so a handle created during construction
        /// skips the presenter query and refresh in OnHandleCreated.
        /// </summary>
        private bool componentInit;
        #endregion

        #region Constructor
        public MyIslandPanel()
        {
            componentInit = false;

            InitializeComponent();
            // Must come after InitializeComponent, because it works on the designer-created grid.
            InitializeBillOfMaterialsDataGridView();

            componentInit = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the boolean.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Unit catalog motor rating in kW]; otherwise, <c>false</c>.
        /// </value>
        public bool MotorRatingUnitKw
        {
            get { return motorRatingUnitKw; }
            // Exactly one of the two parameter controls is shown: control 1 when the value is
            // false, control 7 when it is true.
            set
            {
                motorRatingUnitKw = value;
                dtmParameterUserControl1.ShowParameter = !motorRatingUnitKw;
                dtmParameterUserControl7.ShowParameter = motorRatingUnitKw;
                dtmParameterUserControl1.VisibleEx = !motorRatingUnitKw;
                dtmParameterUserControl7.VisibleEx = motorRatingUnitKw;
            }
        }
        #endregion

        #region Public methods

        public override GUILibraryInterfaces.UIPresenter.HMIPresenter CreateHMIPresenter(string id)
        {
            // Creates the presenter once and caches it; later calls return the same instance and
            // their id is not used.
            return hmiPresenter = hmiPresenter ?? new MyIslandPanelPresenter(id, this);
        }

        public override void BuildLayout(string context)
        {
            isTooltipNeeded = true;
            base.BuildLayout(context);

            // Without a handle nothing is refreshed here; OnHandleCreated runs the same sequence
            // once the handle appears. The bool cast throws if GetInfo returns null or a non-bool.
            if (IsHandleCreated)
            {
                this.MotorRatingUnitKw = (bool)hmiPresenter.GetInfo("RATING_UNIT");

                // Replays the stored list; now that a handle exists, UpdateRegisterClient renders
                // it, and a null list leaves the views as they are.
                UpdateRegisterClient(billOfMaterialsList);
                UpdateGridViewColumns();
                UpdateControlState();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if(componentInit)
            {
                this.MotorRatingUnitKw = (bool)hmiPresenter.GetInfo("RATING_UNIT");

                UpdateRegisterClient(billOfMaterialsList);
                UpdateGridViewColumns();
                UpdateControlState();
            }
        }

        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);

            // The base handling runs first; a null info is ignored here.
            if (controlInfo != null)
            {
                switch (controlInfo.ParameterCode)
                {
                    case "D417":
                        // Label text is the value, a space and the unit, e.g. value 45 and unit
                        // "mm" give "45 mm".
                        if (controlInfo.Value != null) { lblMaxWidth.Text = controlInfo.Value + " " + controlInfo.Unit; }
                        break;

                    case "D416":
                        if (controlInfo.Value != null) { lblWidth.Text = controlInfo.Value + " " + controlInfo.Unit; }
                        break;

                    case "D697":
                        if (controlInfo.Value != null) { lblWeight.Text = controlInfo.Value + " " + controlInfo.Unit; }
                        break;

                    case "D696":
                        if (controlInfo.Value != null) { lblHeatDissipation.Text = controlInfo.Value + " " + controlInfo.Unit; }
                        break;

                    case "D698":

                        if (controlInfo.Value != null)
                        {
                            int val = 0;
                            // Parsing uses the invariant culture and any number style, so "1,200"
                            // gives 1200 and "12.0" gives 12. "12.5" or text fails and leaves val
                            // at 0.
                            int.TryParse(controlInfo.Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out val);
                            lblAvailableSpace.Text = string.Format("{0} {1}", val, controlInfo.Unit);

                            // The label always shows val, but the bar moves only inside its range,
                            // since ProgressBar.Value throws outside it. For a 0–100 bar, 150
                            // shows "150 …" while the bar keeps its old value.
                            if (val >= progressAvailableState.Minimum && val <= progressAvailableState.Maximum)
                            {
                                progressAvailableState.Value = val;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Overridden with an empty body, so calls to it do nothing for this panel.
        /// </summary>
        public override void SetControlLabelWidth()
        {
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);

            // Going online or offline changes whether panel1 may be edited.
            UpdateControlState();
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);

            UpdateControlState();
        }

        public override void Unload()
        {
            // Detaches the double-click handlers before unloading; the null-conditionals let this
            // pass when the flow panel or its controls are absent.
            flpnl_PhysicalView?.Controls?.OfType<PhysicalView>()?.ToList().ForEach(deviceView =>
            {
                deviceView.OnDoubleClicked -= DeviceView_DoubleClick;
            });

            base.Unload();
        }

        private void DeviceView_DoubleClick(object sender, EventArgs e)
        {
            // The value is null when the sender is not a PhysicalView, and that null is still
            // forwarded.
            var slotId = (sender as PhysicalView)?.SlotId;

            hmiPresenter.SetInfo("GoToParentAvatar", slotId);
        }

        /// <summary>
        /// Builds six read-only text columns bound by property name. AutoGenerateColumns is off, so
        /// only these columns appear whatever properties BillOfMaterial has.
        /// </summary>
        private void InitializeBillOfMaterialsDataGridView()
        {
            bindingSource = new BindingSource();
            billOfMaterialGridView.AutoGenerateColumns = false;
            billOfMaterialGridView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            billOfMaterialGridView.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            billOfMaterialGridView.ShowCellToolTips = true;
            billOfMaterialGridView.Columns.Clear();

            // FillWeight sets relative widths: Position 35, Designation and NameTag the default
            // 100, the last three 50.
            DataGridViewTextBoxColumn clmnDinRail = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "Position",
                HeaderText = Properties.Resources.Label_Position,
                FillWeight = 35,
            };

            billOfMaterialGridView.Columns.Add(clmnDinRail);

            DataGridViewTextBoxColumn clmnElectronicDevice = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "Designation",
                HeaderText = Properties.Resources.Label_DeviceType,
            };

            billOfMaterialGridView.Columns.Add(clmnElectronicDevice);

            DataGridViewTextBoxColumn clmnNameTag = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "NameTag",
                HeaderText = Properties.Resources.Label_NameTag
            };

            billOfMaterialGridView.Columns.Add(clmnNameTag);

            DataGridViewTextBoxColumn clmnCatalogReference = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "Reference",
                HeaderText = Properties.Resources.Label_Reference,
                FillWeight = 50,
            };

            billOfMaterialGridView.Columns.Add(clmnCatalogReference);

            DataGridViewTextBoxColumn clmnAvatarLocation = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "AvatarLocation",
                HeaderText = Properties.Resources.Label_AvatarLocation,
                FillWeight = 50,
            };

            billOfMaterialGridView.Columns.Add(clmnAvatarLocation);

            DataGridViewTextBoxColumn clmnSafetyGroup = new DataGridViewTextBoxColumn
            {
                ReadOnly = true,
                DataPropertyName = "SafetyGroup",
                HeaderText = Properties.Resources.Label_SafetyGroup,
                FillWeight = 50,
            };

            billOfMaterialGridView.Columns.Add(clmnSafetyGroup);
        }

        /// <summary>
        /// Centres columns 0, 3, 4 and 5; each count check stops an index error when the grid has
        /// fewer columns.
        /// </summary>
        private void UpdateGridViewColumns()
        {
            if (billOfMaterialGridView.Columns.Count >= 1)
            {
                billOfMaterialGridView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            if (billOfMaterialGridView.Columns.Count >= 4)
            {
                billOfMaterialGridView.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            if (billOfMaterialGridView.Columns.Count >= 5)
            {
                billOfMaterialGridView.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            if (billOfMaterialGridView.Columns.Count >= 6)
            {
                billOfMaterialGridView.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
        }

        private void UpdateControlState()
        {
            // BeginInvoke is asynchronous, so a call from another thread returns before the state
            // is applied.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    UpdateControlState();
                });
                return;
            }

            if (IsHandleCreated)
            {
                // Editing is possible only when modification is allowed and the device is offline.
                this.panel1.Enabled = AllowModification && !isOnline;
            }
        }

        /// <summary>
        /// Rebuilds the grid and the device images from billOfMaterialsList. Any exception ends the
        /// update silently. If it stops before the last step, the grid keeps its previous data
        /// source.
        /// </summary>
        private void UpdateUi()
        {
            bindingSource = new BindingSource();

            try
            {
                // For each AvatarLocation, this holds the highest numeric Position among items
                // that have both a SlotId and an image. Example: placed items at 2 and 5 give "5".
                var avatarLocationMaxPosition = new Dictionary<string, string>();

                foreach (var item in billOfMaterialsList.Select(x => x.AvatarLocation).Distinct())
                {
                    int maxPosition = 0;

                    foreach (var value in billOfMaterialsList.Where(x => x.AvatarLocation == item))
                    {
                        if (!string.IsNullOrEmpty(value.SlotId) && !string.IsNullOrEmpty(value.DeviceImagePath))
                        {
                            int posNumber = 0;
                            // A non-numeric Position counts as 0 here.
                            Int32.TryParse(value.Position, out posNumber);
                            if (maxPosition < posNumber) { maxPosition = posNumber; }
                        }
                    }

                    // Locations with no placed item of positive position get no entry.
                    if (maxPosition > 0)
                    {
                        avatarLocationMaxPosition.Add(item, maxPosition.ToString());
                    }
                }

                for (int i = 0; i < billOfMaterialsList.Count; i++)
                {
                    // Only items with neither a SlotId nor an image are moved. An item that has
                    // just one of them is neither counted above nor renumbered.
                    if (string.IsNullOrEmpty(billOfMaterialsList[i].SlotId) && string.IsNullOrEmpty(billOfMaterialsList[i].DeviceImagePath))
                    {
                        string maxPositionValue;
                        // Unplaced items take their location's highest position, so they sort
                        // after its placed devices. Without an entry they get "0" and sort first.
                        // In the example they become "5".
                        billOfMaterialsList[i].Position = avatarLocationMaxPosition.TryGetValue(billOfMaterialsList[i].AvatarLocation, out maxPositionValue) ? maxPositionValue : "0";
                    }
                }

                // int.Parse throws on any non-numeric Position still present, which ends the
                // update through the catch.
                var billOfMaterialListSorted = billOfMaterialsList?.OrderBy(o => int.Parse(o.Position))?.ToList();
                (billOfMaterialListSorted).ForEach(x =>
                {
                    // The grid binds to the same item objects. The blank Position written for
                    // unplaced items below therefore also shows in the grid, after the sort has
                    // used their number.
                    this.bindingSource.Add(x);
                });

                this.flpnl_PhysicalView.Controls.Clear();

                foreach (var item in billOfMaterialListSorted)
                {
                    // Skip the devices that aren't physicaly connected(no SlotId) and do not have any position on the DIN rail
                    if ((string.IsNullOrEmpty(item.SlotId) && string.IsNullOrEmpty(item.DeviceImagePath)))
                    {
                        // Unplaced items get no image and appear in the grid with a blank
                        // position.
                        item.Position = " ";
                        continue;
                    }

                    var deviceView = new PhysicalView
                    {
                        Tag                 = item.SlotId,
                        SlotId              = item.SlotId,
                        ImagePath           = item.DeviceImagePath,
                        Position            = item.Position,
                        BOM                 = item
                    };

                    deviceView.OnDoubleClicked += DeviceView_DoubleClick;

                    // Devices with the same designation and position share a name; only the first
                    // is added. The handler and tooltip are still set on the duplicate.
                    deviceView.Name = item.Designation + "_" + item.Position;

                    if (!flpnl_PhysicalView.Controls.ContainsKey(deviceView.Name))
                    {
                        flpnl_PhysicalView.Controls.Add(deviceView);
                    }

                    deviceView.SetTooltip();
                }

                // The grid is rebound only after the images are built.
                this.billOfMaterialGridView.DataSource = bindingSource;
            }

            catch (Exception)
            {
            }
        }

        internal void UpdateRegisterClient(List<BillOfMaterial> billOfMaterialList)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) delegate
                {
                    UpdateRegisterClient(billOfMaterialList);
                });
                return;
            }

            // Before a handle exists the list is stored even if null, and nothing is drawn.
            if (!IsHandleCreated)
            {
                billOfMaterialsList = billOfMaterialList;
                return;
            }

            // With a handle, a null list is ignored and the previous list stays shown.
            if (billOfMaterialList != null)
            {
                billOfMaterialsList = billOfMaterialList;
                UpdateUi();
            }
        }

        internal void UpdateUnregisterClient(string ownerId)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) delegate
                {
                    UpdateUnregisterClient(ownerId);
                });
                return;
            }

            // Re-renders the stored list; nothing here reads ownerId, and with no handle nothing
            // happens.
            if (IsHandleCreated)
            {
                UpdateUi();
            }
        }

        internal void UpdateBillOfMaterial(BillOfMaterial bom)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    UpdateBillOfMaterial(bom);
                });
                return;
            }

            // Updates every image whose Tag, set to the SlotId in UpdateUi, equals bom.SlotId.
            // Object.Equals allows null on either side. The grid and the stored list are not
            // changed here.
            foreach (var ctrl in flpnl_PhysicalView.Controls)
            {
                var control = ctrl as PhysicalView;

                if (control != null)
                {
                    var tag = control.Tag;

                    if (bom != null && Object.Equals(bom.SlotId, tag))
                    {
                        control.ImagePath = bom.DeviceImagePath;
                        control.BOM = bom;
                        control.SetTooltip();
                    }
                }
            }
        }

        #endregion
    }
}

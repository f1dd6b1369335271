/*
 * Lays out one clickable tile per device in a flow panel, ordered by slot position, and shows a
 * detail panel for the selected tile. The device list comes from the presenter at BuildLayout and
 * is replaced through SetInfo messages. Those messages are marshalled to the UI thread and ignored
 * until the handle exists, and each change rebuilds all tiles. Clicking a tile swaps the detail
 * panel in the splitter's second pane and reports the slot to the presenter, while device updates
 * patch existing tiles in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarneVik;
using DtmCommonShared;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using DtmCommonPanels.Common;
using GUILibraryInterfaces.FunctionalPanel;

namespace DtmCommonPanels.Diagnostics
{
    public partial class DeviceView : DtmCommonPanel
    {
        /// <summary>
        /// Holds the last device list received. Each rebuild reads it, and a null value skips the
        /// rebuild.
        /// </summary>
        private List<PhysicalViewInfo> physicalViewList;
        private IPanelContainer CurrentSelectedPanel { get; set; }
        private DiagnosticPhysicalView currentPhysicalDevice;
        /// <summary>
        /// Holds the tiles actually added on the last rebuild, so UpdateDeviceInfo can find a tile
        /// by its device object.
        /// </summary>
        private List<DiagnosticPhysicalView> controls;

        public DeviceView()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            this.physicalViewList = this.hmiPresenter.GetInfo("GET_PHYSCALVIEW_MAP") as List<PhysicalViewInfo>;
            
            base.BuildLayout(context);
            UpdateRegisterClient();
        }

        /// <summary>
        /// Rebuilds once the handle exists, because SetInfo drops messages before that and the list
        /// fetched in BuildLayout must still be shown.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateRegisterClient();
        }

        public override void Unload()
        {
            // Unload and DestroyLayout empty only the tracking list, so UpdateDeviceInfo finds no
            // tile afterwards, while the tiles themselves stay in the flow panel.
            if (controls != null)
            {
                controls.Clear();
            }

            base.Unload();
        }

        public override void DestroyLayout()
        {
            if (controls != null)
            {
                controls.Clear();
            }

            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // Calls from other threads are re-posted to the UI thread and return at once, so the
            // handlers below run on the UI thread.
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.SetInfo(infoId, newValue)));
                return;
            }

            if (IsHandleCreated)
            {
                if ("REGISTER_AVATAR".Equals(infoId))
                {
                    this.UpdateRegisterClient(newValue as List<PhysicalViewInfo>);
                }
                else if ("UNREGISTER_AVATAR".Equals(infoId))
                {
                    this.UpdateUnRegisterClient(newValue as string);
                }
                else if ("UPDATE_DEVICE_INFO".Equals(infoId))
                {
                    this.UpdateDeviceInfo(newValue as PhysicalViewInfo);
                }

            }
        }

        private void UpdateRegisterClient(List<PhysicalViewInfo> listPhysicalViewInfo)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.UpdateRegisterClient(listPhysicalViewInfo)));
                return;
            }

            this.physicalViewList = listPhysicalViewInfo;
            if (IsHandleCreated)
            {
                this.UpdateRegisterClient();
            }
        }

        private void UpdateUnRegisterClient(string key)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.UpdateUnRegisterClient(key)));
                return;
            }

            if (IsHandleCreated)
            {
                this.UpdateRegisterClient();
            }
        }

        private void UpdateRegisterClient()
        {
            if (this.physicalViewList != null)
            {
                try
                {
                    // Positions are parsed as integers, so "10", "2" and "1" sort as 1, 2, 10. A
                    // non-numeric or null position throws here, before anything is cleared, and
                    // the catch leaves the previous tiles in place.
                    List<PhysicalViewInfo> list = this.physicalViewList?.OrderBy(o => int.Parse(o.Position)).ToList();
                    this.controls = new List<DiagnosticPhysicalView>();
                    this.flpnl_PhysicalView.Controls.Clear();

                    // padding Label
                    var label = new DiagnosticPhysicalViewLabel();
                    // The padding label takes index 0, which is why the first device tile is
                    // looked up at index 1 below.
                    this.flpnl_PhysicalView.Controls.Add(label);

                    foreach (var item in list)
                    {
                        DiagnosticPhysicalView view = new DiagnosticPhysicalView()
                        {
                            Tag = item,
                            DeviceStatus = item.DeviceStatus,
                            ImagePath = item.DeviceImagePath,
                            Position = item.Position,
                            Reference = item.Reference
                        };
                        view.OnControlClicked += DeviceView_Click;

                        // Tiles are named by designation and position. A second item with the same
                        // pair, such as two with designation X and position 3, produces X_3 again
                        // and is skipped, so only the first is shown and tracked.
                        view.Name = item.Designation + "_" + item.Position;
                        if (!this.flpnl_PhysicalView.Controls.ContainsKey(view.Name))
                        {
                            this.flpnl_PhysicalView.Controls.Add(view);
                            this.controls.Add(view);
                        }
                    }

                    if (this.flpnl_PhysicalView.Controls.Count > 0)
                    {
                        DiagnosticPhysicalView view = this.flpnl_PhysicalView.Controls[1] as DiagnosticPhysicalView;
                        if (view != null)
                        {
                            view.SelectDevice();
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore failure  
                }
            }
        }

        private void DeviceView_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DiagnosticPhysicalView view = sender as DiagnosticPhysicalView;

                if (view != null)
                {
                    // Clicking the tile that is already selected does nothing, so its detail panel
                    // is not rebuilt.
                    if (currentPhysicalDevice != view)
                    {
                        if (currentPhysicalDevice != null)
                        {
                            // The old tile returns to the normal background and the new one gets
                            // the darker highlight.
                            this.currentPhysicalDevice.BackColor = Color.FromArgb(247, 247, 247);
                        }
                        view.BackColor = Color.FromArgb(230, 230, 230);
                        this.currentPhysicalDevice = view;

                        DtmCommonPanel panel = this.GetPanel("DiagnosticsDeviceInfoPanel") as DtmCommonPanel;
                        if (panel != null)
                        {
                            if (this.CurrentSelectedPanel != null)
                            {
                                // The previously shown detail panel is torn down before its
                                // replacement is added to the second pane.
                                this.CurrentSelectedPanel.DestroyLayout();
                            }
                            this.CurrentSelectedPanel = panel;

                            PhysicalViewInfo physicalViewInfo = view.Tag as PhysicalViewInfo;
                            // The owner id is set to the tile's slot before BuildLayout, so the
                            // detail panel builds for that device. A tile without device info
                            // passes null.
                            panel.SetPropertyValue("CLIENT_OWNER_ID", physicalViewInfo?.SlotId, true);
                            panel.Dock = System.Windows.Forms.DockStyle.Fill;
                            this.splt_DeviceView.Panel2.Controls.Add(panel);
                            panel.BuildLayout("");
                            HMIPresenter presenter = this.hmiPresenter;
                            presenter?.SetInfo("ActiveDeviceNode", physicalViewInfo?.SlotId);
                           
                        }
                    }
                }
            }
            finally
            {
                // Restores the cursor even if building the detail panel throws.
                Cursor.Current = Cursors.Default;
            }
        }

        private void UpdateDeviceInfo(PhysicalViewInfo physicalViewInfo)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.UpdateDeviceInfo(physicalViewInfo)));
                return;
            }

            if (physicalViewInfo != null)
            {
                if (controls != null)
                {
                    // Matching is by reference, so the update must carry the same PhysicalViewInfo
                    // instance the tile was built from. An equal copy finds nothing and is
                    // ignored.
                    DiagnosticPhysicalView control = controls.FirstOrDefault(c => c.Tag == physicalViewInfo);
                    if (control != null)
                    {
                        control.DeviceStatus = physicalViewInfo.DeviceStatus;
                        control.Reference = physicalViewInfo.Reference;
                        control.ImagePath = physicalViewInfo.DeviceImagePath;
                    }
                }
            }
        }
    }
}

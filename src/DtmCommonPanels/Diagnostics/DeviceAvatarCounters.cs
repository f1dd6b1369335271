/*
 * Builds a diagnostics panel that lists trip, warning and auto-reset counter parameters as
 * dynamically created parameter controls, with buttons to reset the trip and warning counters.
 * Each layout build disposes and clears the controls from the previous build in all three tables.
 * It then asks the presenter for three parameter lists and fills each table one row per item. The
 * two reset buttons are enabled only while modification is allowed and the device is online, and
 * are recomputed when either of those states is reported to change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class DeviceAvatarCounters : DtmCommonPanel
    {
        public DeviceAvatarCounters()
        {
            InitializeComponent();
            // All five containers share one light grey; the last row of the trip and warning
            // tables is later given a darker grey by SetLastControlBackColor.
            curvedPanel1.BackColor = Color.FromArgb(247, 247, 247);
            panelTripCounters.BackColor = Color.FromArgb(247, 247, 247);
            panelWarningCounters.BackColor = Color.FromArgb(247, 247, 247);
            tableLayoutPanel2.BackColor = Color.FromArgb(247, 247, 247);
            tableLayoutPanel1.BackColor = Color.FromArgb(247, 247, 247);
        }

        /// <summary>
        /// Redraw the panel when screen is loaded ,view is clicked
        /// Prepare the panel each time
        /// </summary>
        public override void BuildLayout(string context)
        {
            // Tables 1 and 2 are hidden while their rows are removed and re-added, and
            // InitializeControls shows them again at its end; table 3 is never hidden here.
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            InitializeControls();
            base.BuildLayout(context);
        }

        public override void Unload()
        {
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            base.Unload();
        }

        public override void DestroyLayout()
        {
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            base.DestroyLayout();
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // Runs after the base call, so the button state is computed after the base has handled
            // the new value.
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        private void InitializeControls()
        {
            // Controls.Clear removes child controls without disposing them, so the parameter
            // controls from the last build are disposed first.
            DisposeParameterControls(tableLayoutPanel1);
            DisposeParameterControls(tableLayoutPanel2);
            DisposeParameterControls(tableLayoutPanel3);
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel2.Controls.Clear();
            tableLayoutPanel3.Controls.Clear();
            // GetInfo returns an object; if the result is null or not an
            // IList<ParameterControlInfo>, the variable is null and that table stays empty.
            var tripCountersParameters = hmiPresenter.GetInfo("GetTripCountersInfo") as IList<ParameterControlInfo>;
            var warningCountersParameters = hmiPresenter.GetInfo("GetWarningCountersInfo") as IList<ParameterControlInfo>;
            var autoResetCountersParameters = hmiPresenter.GetInfo("GetAutoResetCountersInfo") as IList<ParameterControlInfo>;
            // controlCount runs across all three lists so every control gets a distinct name: 3
            // trip and 2 warning items give suffixes 1 to 3, then 4 and 5. Row restarts at 0 for
            // each table, always in column 0.
            int controlCount = 0;
            int row = 0;
            if (tripCountersParameters != null)
            {
                tripCountersParameters.ToList().ForEach(parameterControlInfo =>
                  tableLayoutPanel1.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++));
                // Only the trip and warning tables get the darker last row; the auto-reset table
                // does not.
                SetLastControlBackColor(tableLayoutPanel1);
            }
            if (warningCountersParameters != null)
            {
                row = 0;
                warningCountersParameters.ToList().ForEach(parameterControlInfo =>
                    tableLayoutPanel2.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++));
                SetLastControlBackColor(tableLayoutPanel2);
            }

            if (autoResetCountersParameters != null)
            {               
                row = 0;
                autoResetCountersParameters.ToList().ForEach(parameterControlInfo =>
                    tableLayoutPanel3.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++));                
            }
            tableLayoutPanel1.Visible = true;
            tableLayoutPanel2.Visible = true;
        }

        private Control GetControl(int controlCount, ParameterControlInfo parameterControlInfo)
        {
            // Each control is bound to one fixed parameter code and path and shows a textbox whose
            // upper limit comes from the parameter's MaxValue.
            return new DtmParameterUserControl()
            {
                Name = "dtmParameterUserControl" + controlCount,
                LinkedParameterName = parameterControlInfo.ParameterCode,
                LinkParameterType = LinkParameterType.Fixed,
                LinkedParameterFullPath = parameterControlInfo.FullPath,
                ValueControlType = ValueControlType.Textbox_with_Min_Max,
                MaxValue = parameterControlInfo.MaxValue,
                Size = new Size(400, 32),
                LabelWidth = 290F,
                HideModifySymbol = true,
                ValueControlWidth = 100F,
                CreatedDynamically = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(1),
                Padding = new Padding(5, 0, 0, 0),
                TitleLabelContentAlignment = ContentAlignment.MiddleLeft,
                ValueLabelContentAlignment = ContentAlignment.MiddleRight,
            };
        }

        private void DisposeParameterControls(TableLayoutPanel tableLayoutPanel)
        {
            // The list is copied first because disposing a WinForms control also removes it from
            // its parent's Controls collection, which would change the collection while it is
            // enumerated.
            foreach (var control in tableLayoutPanel.Controls.OfType<DtmParameterUserControl>().ToList())
            {
                control.Dispose();
            }
        }

        private void SetLastControlBackColor(TableLayoutPanel tableLayoutPanel)
        {
            if (tableLayoutPanel.Controls.Count > 0)
            {
                // Cells are added in list order, so the control at the highest index is the last
                // parameter row.
                var lastControl = tableLayoutPanel.Controls[tableLayoutPanel.Controls.Count - 1] as DtmParameterUserControl;
                if (lastControl != null)
                {
                    lastControl.BackColor = Color.FromArgb(230, 230, 230);
                }
            }
        }

        private void UpdateButtonState()
        {
            // State changes may be reported from a non-UI thread; BeginInvoke queues the same call
            // on the UI thread without blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => UpdateButtonState()));
                return;
            }
            btnResetTrip.Enabled = AllowModification && isOnline;
            btnResetWarning.Enabled = AllowModification && isOnline;
        }

        private void btnResetTrip_Click(object sender, EventArgs e)
        {
            // The reset request is started without waiting for its result; the shown counters are
            // not rebuilt by this handler.
            hmiPresenter.SendPerformActionRequestAsync("ResetCounter", "Trip");
        }

        private void btnResetWarning_Click(object sender, EventArgs e)
        {
            hmiPresenter.SendPerformActionRequestAsync("ResetCounter", "Warning");
        }
    }
}

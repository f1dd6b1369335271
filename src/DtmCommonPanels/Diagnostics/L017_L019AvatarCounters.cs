/*
 * Builds a read-only diagnostics panel with three counter tables (trip, warning and auto-reset)
 * and an embedded trip record register panel. BuildLayout hides the tables, then
 * InitializeControls asks the presenter for each table's parameter infos and adds one read-only
 * parameter control per info before showing the tables again. Once the base layout is built, the
 * register panel is fetched, given this panel's owner and data source ids, placed and built. The
 * two reset buttons depend on modification rights and the online state, which are re-evaluated
 * whenever either changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using DtmCommonPanels.Common;
using GUILibraryInterfaces.BaseClassContainer;
using DtmCommonShared.Common;
using GUILibraryInterfaces.FunctionalPanel;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L017_L019_AvatarCounters : DtmCommonPanel
    {
        /// <summary>
        /// Stays null when GetPanel returns nothing of this type, so every use of it is
        /// null-guarded.
        /// </summary>
        TripRecordRegisterPanel tripRecordRegisterPanel;
        public L017_L019_AvatarCounters()
        {
            InitializeComponent();
            // Matching light grey backgrounds make the tables blend into their group panels; only
            // a table's last row is shaded darker, by SetLastControlBackColor.
            panelGroupAutoResetRetry.BackColor = Color.FromArgb(247, 247, 247);
            panelTripCounters.BackColor = Color.FromArgb(247, 247, 247);
            panelWarningCounters.BackColor = Color.FromArgb(247, 247, 247);
            tableLayoutPanel1.BackColor = Color.FromArgb(247, 247, 247);
            tableLayoutPanel2.BackColor = Color.FromArgb(247, 247, 247);
            tableLayoutPanel3.BackColor = Color.FromArgb(247, 247, 247);
        }

        public override void BuildLayout(string context)
        {
            // Tables stay hidden while their rows are cleared and re-added, and InitializeControls
            // makes them visible again at its end.
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            tableLayoutPanel3.Visible = false;

            InitializeControls();

            base.BuildLayout(context);
            // Fetched only after base.BuildLayout has run; the "as" cast yields null for a missing
            // panel or a panel of another type.
            tripRecordRegisterPanel = GetPanel("TripRecordRegisterPanel") as TripRecordRegisterPanel;
            if (tripRecordRegisterPanel != null)
            {
                // Passing the same owner and data source ids lets the register panel read from the
                // same source as this panel.
                tripRecordRegisterPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                tripRecordRegisterPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                tripRecordRegisterPanel.Location = new Point(10, 388);
                tripRecordRegisterPanel.Size = new Size(414, 184);
                tripRecordRegisterPanel.TableHeader = DtmCommonPanels.Properties.Resources.TripRecordRegister_Header;
                tripRecordRegisterPanel.EventColumnHeaderText = DtmCommonPanels.Properties.Resources.TripEventColumn_Header;

                tripRecordRegisterPanel.SetDatGridViewRowTextWrap(DataGridViewTriState.NotSet, DataGridViewAutoSizeRowsMode.None);
                Controls.Add(tripRecordRegisterPanel);
                // The child is added to Controls first and then built with an empty context.
                tripRecordRegisterPanel.BuildLayout(String.Empty);
            }
        }

        public override void Unload()
        {
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            tableLayoutPanel3.Visible = false;
            if (tripRecordRegisterPanel != null)
            {
                // The child is unloaded before the base class unloads this panel.
                tripRecordRegisterPanel.Unload();
            }
            base.Unload();
        }

        public override void DestroyLayout()
        {
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            tableLayoutPanel3.Visible = false;
            if (tripRecordRegisterPanel != null)
            {
                tripRecordRegisterPanel.DestroyLayout();
            }
            base.DestroyLayout();
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // Button state is derived from AllowModification and isOnline, so it is recomputed
            // after either one changes.
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        private void InitializeControls()
        {
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel2.Controls.Clear();
            tableLayoutPanel3.Controls.Clear();

            // A null result, or one that is not an IList<ParameterControlInfo>, skips that table
            // and leaves it empty.
            var tripCountersInfos = hmiPresenter.GetInfo("GetTripCountersInfo") as IList<ParameterControlInfo>;
            var warningCountersInfos = hmiPresenter.GetInfo("GetWarningCountersInfo") as IList<ParameterControlInfo>;
            var autoResetCountersInfos = hmiPresenter.GetInfo("GetAutoResetCountersInfo") as IList<ParameterControlInfo>;

            // controlCount is shared across all three tables so control names stay unique, while
            // row restarts at zero for each table. For example, with 3 trip infos and 2 warning
            // infos, the trip controls are named 1 to 3 in rows 0 to 2, the warning controls 4 and
            // 5 in rows 0 and 1, and auto-reset names start at 6.
            int controlCount = 0;
            int row = 0;
            if (tripCountersInfos != null)
            {
                tripCountersInfos.ToList().ForEach(parameterControlInfo =>
                {
                    // Pre-increment makes the first name suffix 1, and post-increment makes the
                    // first row 0.
                    tableLayoutPanel1.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++);
                });
                // Required last row with diffrent colour
                SetLastControlBackColor(tableLayoutPanel1);
            }
            if (warningCountersInfos != null)
            {
                row = 0;
                warningCountersInfos.ToList().ForEach(parameterControlInfo =>
                {
                    tableLayoutPanel2.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++);
                });
                // Required last row with diffrent colour
                SetLastControlBackColor(tableLayoutPanel2);
            }
            // Unlike the other two tables, the auto-reset table gets no darker last row.
            if (autoResetCountersInfos != null)
            {
                row = 0;
                autoResetCountersInfos.ToList().ForEach(parameterControlInfo =>
                {
                    tableLayoutPanel3.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++);
                });
            }

            tableLayoutPanel1.Visible = true;
            tableLayoutPanel2.Visible = true;
            tableLayoutPanel3.Visible = true;
        }

        private Control GetControl(int controlCount, ParameterControlInfo parameterControlInfo)
        {
            // Every counter is shown read-only, with the modify symbol hidden, at a fixed
            // 290-pixel label and 100-pixel value width, docked to fill its table cell.
            return new DtmParameterUserControl()
            {
                Name = "dtmParameterUserControl" + controlCount,
                LinkedParameterName = parameterControlInfo.ParameterCode,
                LinkParameterType = LinkParameterType.MVVMParameter,
                LinkedParameterFullPath = parameterControlInfo.FullPath,
                ValueControlType = ValueControlType.Readonly,
                MaxValue = parameterControlInfo.MaxValue,
                Size = new System.Drawing.Size(400, 32),
                LabelWidth = 290,
                HideModifySymbol = true,
                ValueControlWidth = 100,
                CreatedDynamically = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(1),
                Padding = new Padding(5, 0, 0, 0),
                TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft,
                ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleRight
            };
        }

        private void SetLastControlBackColor(TableLayoutPanel tableLayoutPanel)
        {
            // The count check avoids indexing an empty table; Count - 1 is the control added last,
            // which is the bottom row.
            if (tableLayoutPanel.Controls.Count > 0)
            {
                if (tableLayoutPanel.Controls[tableLayoutPanel.Controls.Count - 1] is DtmParameterUserControl lastControl)
                {
                    lastControl.BackColor = Color.FromArgb(230, 230, 230);
                }
            }
        }

        private void UpdateButtonState()
        {
            // State changes can arrive off the UI thread, so the call is re-posted to the UI
            // thread asynchronously and this invocation returns.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => UpdateButtonState()));
                return;
            }
            // Both buttons need modification rights and an online connection; losing either
            // disables them.
            btnResetTrip.Enabled = AllowModification && isOnline;
            btnResetWarning.Enabled = AllowModification && isOnline;
        }

        private void btnResetTrip_Click(object sender, EventArgs e)
        {
            // The request is sent with the action name and the counter kind, and nothing here
            // waits for its result.
            hmiPresenter.SendPerformActionRequestAsync("ResetCounter", "Trip");
        }

        private void btnResetWarning_Click(object sender, EventArgs e)
        {
            hmiPresenter.SendPerformActionRequestAsync("ResetCounter", "Warning");
        }
    }
}

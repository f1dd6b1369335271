/*
 * Shows trip, warning and auto-reset counters as numeric parameter rows built from lists that the
 * presenter returns, hosts an embedded trip record register panel, and sends reset requests for
 * the trip and warning counters. BuildLayout hides the three tables, refills them through
 * InitializeControls, calls the base BuildLayout and then fetches and sets up the embedded panel.
 * Unload and DestroyLayout hide the tables again and forward to the embedded panel before calling
 * the base. UpdateButtonState enables the two reset buttons only when both AllowModification and
 * isOnline are true, and it runs again after every change to either state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Common;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class LoadAvatarCounters : DtmCommonPanel
    {
        #region Construction

        /// <summary>
        /// Set in BuildLayout from GetPanel. It stays null when no panel of this type comes back,
        /// and then Unload and DestroyLayout skip it.
        /// </summary>
        private TripRecordRegisterPanel tripRecordRegisterPanel;

        
        public LoadAvatarCounters()
        {
            InitializeComponent();

            //Panel Colours
            panelGroupAutoResetRetry.BackColor = Color.FromArgb(0xF7, 0xF7, 0xF7);
            panelTripCounters.BackColor = Color.FromArgb(0xF7, 0xF7, 0xF7);
            panelWarningCounters.BackColor = Color.FromArgb(0xF7, 0xF7, 0xF7);
            tableLayoutPanel2.BackColor = Color.FromArgb(0xF7, 0xF7, 0xF7);
            tableLayoutPanel3.BackColor = Color.FromArgb(0xF7, 0xF7, 0xF7);
            tableLayoutPanel1.BackColor = Color.FromArgb(0xF7, 0xF7, 0xF7);
        }

        #endregion

        #region DtmCommonPanel Overrides

        /// <summary>
        /// The tables stay hidden while InitializeControls clears and rebuilds them, and that
        /// method shows them again at its end.
        /// </summary>
        public override void BuildLayout(string context)
        {
            //Set Initial State
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            tableLayoutPanel3.Visible = false;

            InitializeControls();
            base.BuildLayout(context);

            // Populate the embedded panels
            tripRecordRegisterPanel = GetPanel("TripRecordRegisterPanel") as TripRecordRegisterPanel;

            if (tripRecordRegisterPanel != null)
            {
                // The owner and data source ids are copied to the embedded panel before its own
                // BuildLayout call below.
                tripRecordRegisterPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);

                tripRecordRegisterPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);

                // Fixed position and size in pixels, independent of the designer resources.
                tripRecordRegisterPanel.Location = new Point(10, 561);
                tripRecordRegisterPanel.Size = new Size(414, 184);

                tripRecordRegisterPanel.TableHeader = Resources.TripRecordRegister_Header;
                tripRecordRegisterPanel.EventColumnHeaderText = Resources.TripEventColumn_Header;

                tripRecordRegisterPanel.SetDatGridViewRowTextWrap(DataGridViewTriState.NotSet, DataGridViewAutoSizeRowsMode.None);

                // The panel is added to Controls first, then built with an empty context.
                Controls.Add(tripRecordRegisterPanel);

                tripRecordRegisterPanel.BuildLayout(string.Empty);

            }
        }

        /// <summary>
        /// Hiding the tables leaves their rows in place; they are removed only by the next
        /// InitializeControls.
        /// </summary>
        public override void Unload()
        {
            //Set Initial State
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            tableLayoutPanel3.Visible = false;

            if (tripRecordRegisterPanel != null)
            {
                tripRecordRegisterPanel.Unload();
            }

            base.Unload();
        }

        public override void DestroyLayout()
        {
            //Set Initial State
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel2.Visible = false;
            tableLayoutPanel3.Visible = false;

            if (tripRecordRegisterPanel != null)
            {
                tripRecordRegisterPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        /// <summary>
        /// The button state is recomputed after the base call, and so is the online change below.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        #endregion

        #region Control Initialization

        /// <summary>
        /// controlCount runs across all three lists, so control names stay unique across the
        /// tables. For example, 3 trip and 2 warning entries give names ending 1 to 3 and 4 to 5,
        /// and the auto-reset rows start at 6. row starts again at 0 for each table. A null list
        /// leaves its table empty but still visible.
        /// </summary>
        private void InitializeControls()
        {
            tableLayoutPanel1.Controls.Clear();

            tableLayoutPanel2.Controls.Clear();

            tableLayoutPanel3.Controls.Clear();

            IList<ParameterControlInfo> tripCountersInfo = hmiPresenter.GetInfo("GetTripCountersInfo") as IList<ParameterControlInfo>;
            IList<ParameterControlInfo> warningCountersInfo = hmiPresenter.GetInfo("GetWarningCountersInfo") as IList<ParameterControlInfo>;
            IList<ParameterControlInfo> autoResetCountersInfo = hmiPresenter.GetInfo("GetAutoResetCountersInfo") as IList<ParameterControlInfo>;

            int controlCount = 0;
            int row = 0;

            if (tripCountersInfo != null)
            {

                tripCountersInfo.ToList().ForEach(parameterControlInfo =>
                {
                    // With the pre-increment the first name ends in 1, and with the post-increment
                    // the first row is 0.
                    tableLayoutPanel1.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++);
                });

                // Only the trip and warning tables get the darker last row.
                SetLastControlBackColor(tableLayoutPanel1);
            }

            if (warningCountersInfo != null)
            {
                row = 0;

                warningCountersInfo.ToList().ForEach(parameterControlInfo =>
                {
                    tableLayoutPanel2.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++);
                });

                SetLastControlBackColor(tableLayoutPanel2);
            }

            if (autoResetCountersInfo != null)
            {
                row = 0;

                autoResetCountersInfo.ToList().ForEach(parameterControlInfo =>
                {
                    tableLayoutPanel3.Controls.Add(GetControl(++controlCount, parameterControlInfo), 0, row++);
                });
            }

            tableLayoutPanel1.Visible = true;
            tableLayoutPanel2.Visible = true;
            tableLayoutPanel3.Visible = true;

        }

        /// <summary>
        /// Each row is a value-only numeric up-down bound to the parameter code and full path and
        /// capped at its MaxValue. Dock Fill makes it take the whole table cell.
        /// </summary>
        Control GetControl(int controlCount, ParameterControlInfo parameterControlInfo)
        {
            return new DtmParameterUserControl
            {
                Name = "dtmParameterUserControl" + controlCount,
                LinkedParameterName = parameterControlInfo.ParameterCode,
                LinkParameterType = LinkParameterType.ValueOnly,
                LinkedParameterFullPath = parameterControlInfo.FullPath,
                ValueControlType = ValueControlType.NumericUpDown,
                MaxValue = parameterControlInfo.MaxValue,
                Size = new Size(400, 32),
                LabelWidth = 290,
                HideModifySymbol = true,
                ValueControlWidth = 100,
                CreatedDynamically = true,
                Dock = DockStyle.Fill,
                Margin= new Padding(1),
                Padding = new Padding(5,0,0,0),
                TitleLabelContentAlignment = ContentAlignment.MiddleLeft,
                ValueLabelContentAlignment = ContentAlignment.MiddleRight
            };
        }

        /// <summary>
        /// The control at the last index is the one added last. An empty table, or a last control
        /// of another type, is left unchanged.
        /// </summary>
        void SetLastControlBackColor(TableLayoutPanel tableLayoutPanel)
        {
            if (tableLayoutPanel.Controls.Count > 0)
            {
                DtmParameterUserControl control = tableLayoutPanel.Controls[tableLayoutPanel.Controls.Count - 1] as DtmParameterUserControl;

                if (control != null)
                {
                    control.BackColor = Color.FromArgb(0xE6, 0xE6, 0xE6);
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// When called off the UI thread, the method queues itself on the UI thread with
        /// BeginInvoke and returns at once, so the buttons are only touched from the UI thread.
        /// </summary>
        private void UpdateButtonState()
        {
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
            // The async request is not awaited, so the click handler returns at once without
            // seeing its result.
            hmiPresenter.SendPerformActionRequestAsync("ResetCounter", "Trip");
        }

        private void btnResetWarning_Click(object sender, EventArgs e)
        {
            hmiPresenter.SendPerformActionRequestAsync("ResetCounter", "Warning");
        }


        #endregion
    }
}

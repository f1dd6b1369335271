/*
 * Builds a diagnostics panel that lists warning counter parameters in a two-column table and adds
 * a reset button beside each code in parameterWithReset. A trip record register panel is embedded
 * below the table. BuildLayout fills the table from presenter info before calling the base, then
 * configures and builds the embedded panel. Unload and DestroyLayout detach the button handlers,
 * clear the button list and forward to the embedded panel before calling the base. Button
 * enablement follows AllowModification and isOnline, and a click maps the button's Tag code to a
 * perform-action request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarneVik;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Common;

namespace DtmCommonPanels.Diagnostics
{
    public partial class SystemAvatarCounter : DtmCommonPanel
    {
        TripRecordRegisterPanel minorFaultRecordRegisterPanel;
        /// <summary>
        /// Codes that get a reset button; OnResetButtonClick needs a matching case for each,
        /// otherwise that button sends nothing.
        /// </summary>
        List<string> parameterWithReset = new List<string> { "D743", "D744", "D745" };
        /// <summary>
        /// Holds the buttons created by InitializeControls so their handlers can be detached and
        /// their enablement changed together.
        /// </summary>
        List<Button> buttons = new List<Button>();
        
        public SystemAvatarCounter()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // Hidden while the rows are rebuilt; InitializeControls makes it visible again as its
            // last step.
            tableLayoutPanel.Visible = false;
            InitializeControls();
            base.BuildLayout(context);
            // The embedded panel is optional: when GetPanel yields nothing or another type, only
            // the counter table is shown.
            minorFaultRecordRegisterPanel = GetPanel("TripRecordRegisterPanel") as TripRecordRegisterPanel;
            if (minorFaultRecordRegisterPanel != null)
            {
                // The ids are copied before the child's BuildLayout call below, so that call runs
                // with them set.
                minorFaultRecordRegisterPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                minorFaultRecordRegisterPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                minorFaultRecordRegisterPanel.Location=new Point(30, 135);
                minorFaultRecordRegisterPanel.Size = new Size(617, 400);
                minorFaultRecordRegisterPanel.TableHeader = Resources.MinorFaultRecordRegister_Header;
                minorFaultRecordRegisterPanel.EventColumnHeaderText = Resources.FaultEventColumn_Header;
                minorFaultRecordRegisterPanel.SetDatGridViewRowTextWrap(DataGridViewTriState.True, DataGridViewAutoSizeRowsMode.AllCells);
                Controls.Add(minorFaultRecordRegisterPanel);
                minorFaultRecordRegisterPanel.BuildLayout(string.Empty);
            }
        }
        public override void Unload()
        {
            tableLayoutPanel.Visible = false;
            // Detaching here and clearing the list keeps UpdateButtonState from touching buttons
            // of an earlier layout.
            buttons.ForEach(b => 
            {
                b.Click -= OnResetButtonClick;
            });
            buttons.Clear();
            if (minorFaultRecordRegisterPanel != null)
            {
                minorFaultRecordRegisterPanel.Unload();
            }
            base.Unload();
        }
        public override void DestroyLayout()
        {
            tableLayoutPanel.Visible = false;
            buttons.ForEach(b =>
            {
                b.Click -= OnResetButtonClick;
            });
            buttons.Clear();
            if (minorFaultRecordRegisterPanel != null)
            {
                minorFaultRecordRegisterPanel.DestroyLayout();
            }
            base.DestroyLayout();
        }
        public override void SetAllowModificationValue(bool allowModification)
        {
            // The base call comes first so the button update reads the state it leaves.
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        private void InitializeControls()
        {
            // Clearing first keeps repeated builds from stacking rows.
            tableLayoutPanel.Controls.Clear();
            // When the result is null or not a parameter list, the table stays empty but is still
            // made visible.
            var parameters = hmiPresenter.GetInfo("GetWarningCountersInfo") as List<ParameterControlInfo>;
            var controlCount = 0;
            var row = 0;
            if(parameters!=null)
            {
                // Each parameter takes one row, with its value control in column 0 and an optional
                // reset button in column 1. For example, with a non-reset code followed by D743,
                // the first lands in row 0 with no button and D743 in row 1 with a button.
                // controlCount is pre-incremented, so control names start at
                // dtmParameterUserControl1.
                parameters.ToList().ForEach(parameterControlInfo =>
                {
                    tableLayoutPanel.Controls.Add(GetDtmParameterUserControl(++controlCount, parameterControlInfo), 0, row);
                    if (parameterWithReset.Contains(parameterControlInfo.ParameterCode))
                    {
                        // Tag carries the parameter code that OnResetButtonClick switches on; the
                        // initial Enabled value uses the same rule as UpdateButtonState.
                        Button button = new Button
                        {
                            Text = Resources.Label_Reset,
                            ForeColor = Color.FromArgb(51, 51, 51),
                            BackColor = Color.FromArgb(247, 247, 247),
                            Tag = parameterControlInfo.ParameterCode,
                            Enabled = AllowModification && isOnline,
                            UseVisualStyleBackColor = true,
                            Margin = new Padding(3, 5, 3, 3)
                        };
                        buttons.Add(button);
                        button.Click += OnResetButtonClick;
                        tableLayoutPanel.Controls.Add(button, 1, row);
                    }
                    // The row advances for every parameter, whether or not a button was added.
                    row++;
                });
            }
            tableLayoutPanel.Visible = true;
        }

        private Control GetDtmParameterUserControl(int controlCount, ParameterControlInfo parameterControlInfo)
        {
            // Binds the control to the parameter by code and full path; the controlCount suffix
            // keeps names distinct within one build.
            return new DtmParameterUserControl
            {
                Name = "dtmParameterUserControl" + controlCount,
                LinkedParameterName = parameterControlInfo.ParameterCode,
                LinkParameterType = LinkParameterType.PERSISTED,
                LinkedParameterFullPath = parameterControlInfo.FullPath,
                ValueControlType = ValueControlType.CONTROLLABLE_WITH_UNITS_LABEL,
                MaxValue = parameterControlInfo.MaxValue,
                Size = new Size(550, 32),
                LabelWidth = 350,
                HideModifySymbol = true,
                ValueControlWidth = 150,
                CreatedDynamically = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(1),
                Padding = new Padding(5, 0, 0, 0),
                TitleLabelContentAlignment = ContentAlignment.MiddleLeft,
                ValueLabelContentAlignment = ContentAlignment.MiddleCenter,
            };
        }

        private void OnResetButtonClick(object sender, EventArgs e)
        {
            // Senders that are not buttons or have no Tag are ignored, and codes without a case
            // send no request.
            var control = sender as Button;
            if (control != null && control.Tag != null)
            {
                switch (control.Tag.ToString())
                {
                    case "D743":
                        // All three codes use the same action name and differ only in the command
                        // argument.
                        hmiPresenter.SendPerformActionRequestAsync("SystemAvatarResetCounter", "SystemMinorFaultsCntrRstCmd");
                        break;

                    case "D744":
                        hmiPresenter.SendPerformActionRequestAsync("SystemAvatarResetCounter", "FieldbusComErrorsCntrRstCmd");
                        break;

                    case "D745":
                        hmiPresenter.SendPerformActionRequestAsync("SystemAvatarResetCounter", "SystemWarningsCntrRstCmd");
                        break;
                }
            }

        }

        private void UpdateButtonState()
        {
            // When called off the control's creating thread, the update is queued to that thread
            // with BeginInvoke and this call returns before any button changes.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateButtonState();
                }));

                return;
            }


            buttons.ForEach(b =>
            {
                // A button is enabled only when modification is allowed and the panel is online.
                b.Enabled = AllowModification && isOnline;
            });
        }
    }
}

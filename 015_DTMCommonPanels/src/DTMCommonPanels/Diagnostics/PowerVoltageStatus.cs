using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Common;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The drive's power voltage status (016 PowerVoltageStatusPresenter): the parameters of its two voltage status groups,
    /// the voltage fluctuation status D648 with its reset
    /// </summary>
    public class PowerVoltageStatus : DtmCommonPanel
    {
        private readonly List<string> parameterWithReset = new List<string> { "D648" };
        private readonly List<Button> buttons = new List<Button>();
        private readonly TableLayoutPanel tableLayoutPanel = new TableLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ColumnCount = 2, Location = new Point(3, 3) };

        public PowerVoltageStatus()
        {
            Controls.Add(tableLayoutPanel);
            BackColor = Color.FromArgb(247, 247, 247);
            Size = new Size(650, 110);
        }

        public override void BuildLayout(string context)
        {
            tableLayoutPanel.Controls.Clear();
            var parameters = new List<ParameterControlInfo>();
            parameters.AddRange(hmiPresenter.GetInfo("GetVoltageStatusGroup1") as IEnumerable<ParameterControlInfo> ?? new List<ParameterControlInfo>());
            parameters.AddRange(hmiPresenter.GetInfo("GetVoltageStatusGroup2") as IEnumerable<ParameterControlInfo> ?? new List<ParameterControlInfo>());
            var row = 0;
            parameters.ForEach(parameterControlInfo =>
            {
                tableLayoutPanel.Controls.Add(new DtmParameterUserControl
                {
                    Name = "dtmParameterUserControl" + (row + 1),
                    LinkedParameterName = parameterControlInfo.ParameterCode,
                    LinkParameterType = LinkParameterType.PERSISTED,
                    LinkedParameterFullPath = parameterControlInfo.FullPath,
                    ValueControlType = ValueControlType.CONTROLLABLE_WITH_UNITS_LABEL,
                    Size = new Size(550, 32),
                    LabelWidth = 350,
                    HideModifySymbol = true,
                    ValueControlWidth = 150,
                    CreatedDynamically = true,
                    Margin = new Padding(1),
                    Padding = new Padding(5, 0, 0, 0),
                    TitleLabelContentAlignment = ContentAlignment.MiddleLeft,
                    ValueLabelContentAlignment = ContentAlignment.MiddleCenter
                }, 0, row);
                if (parameterWithReset.Contains(parameterControlInfo.ParameterCode))
                {
                    Button button = new Button
                    {
                        Text = Resources.Label_Reset,
                        Tag = parameterControlInfo.ParameterCode,
                        Enabled = AllowModification && isOnline,
                        UseVisualStyleBackColor = true,
                        Margin = new Padding(3, 5, 3, 3)
                    };
                    buttons.Add(button);
                    button.Click += OnResetButtonClick;
                    tableLayoutPanel.Controls.Add(button, 1, row);
                }
                row++;
            });
            base.BuildLayout(context);
        }

        public override void Unload()
        {
            ClearButtons();
            base.Unload();
        }

        public override void DestroyLayout()
        {
            ClearButtons();
            base.DestroyLayout();
        }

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

        private void ClearButtons()
        {
            buttons.ForEach(b =>
            {
                b.Click -= OnResetButtonClick;
                tableLayoutPanel.Controls.Remove(b);
            });
            buttons.Clear();
        }

        private void UpdateButtonState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateButtonState));
                return;
            }

            buttons.ForEach(b => b.Enabled = AllowModification && isOnline);
        }

        private void OnResetButtonClick(object sender, EventArgs e)
        {
            if ("D648".Equals((sender as Button)?.Tag))
            {
                hmiPresenter.SendPerformActionRequestAsync("VoltageFluctuationStsRstCmd", null);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Common;
using DtmCommonShared.Model;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The drive's voltage dips and swells (016 PowerVoltageDipSwellPresenter): their counters D607 and D623 with their resets,
    /// and a table of the records of each, the magnitude and the start and stop dates of each record
    /// </summary>
    public class PowerVoltageDipSwell : DtmCommonPanel
    {
        private readonly List<Button> buttons = new List<Button>();
        private readonly TableLayoutPanel tableLayoutPanel = new TableLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ColumnCount = 2, Location = new Point(3, 3) };
        private readonly Dictionary<string, DataGridView> grids = new Dictionary<string, DataGridView>();

        public PowerVoltageDipSwell()
        {
            Controls.Add(tableLayoutPanel);
            AddRecordTable("DipRecords", "Voltage dip records", 80);
            AddRecordTable("SwellRecords", "Voltage swell records", 260);
            BackColor = Color.FromArgb(247, 247, 247);
            Size = new Size(650, 440);
        }

        public override void BuildLayout(string context)
        {
            tableLayoutPanel.Controls.Clear();
            var parameters = hmiPresenter.GetInfo("GET_PARAMETER_INFO") as IEnumerable<ParameterControlInfo> ?? new List<ParameterControlInfo>();
            var row = 0;
            foreach (ParameterControlInfo parameterControlInfo in parameters)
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
                row++;
            }

            base.BuildLayout(context);
            foreach (DataGridView grid in grids.Values)
            {
                grid.Rows.Clear();
            }

            var records = hmiPresenter.GetInfo("GET_DIP_SWELL_RECORD_REGISTERS") as IEnumerable<VoltageRecordRegister>;
            if (records != null)
            {
                foreach (VoltageRecordRegister record in records)
                {
                    ShowRecord(record);
                }
            }
        }

        public override void Unload()
        {
            ClearButtons();
            base.Unload();
        }

        public override void DestroyLayout()
        {
            ClearButtons();
            foreach (DataGridView grid in grids.Values)
            {
                grid.Rows.Clear();
            }

            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            if (("DipRecords".Equals(infoId) || "SwellRecords".Equals(infoId)) && newValue is VoltageRecordRegister)
            {
                ShowRecord((VoltageRecordRegister)newValue);
            }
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

        private void AddRecordTable(string recordType, string header, int top)
        {
            var grid = new DataGridView
            {
                Name = recordType,
                Location = new Point(3, top + 22),
                Size = new Size(620, 150),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Magnitude", "Magnitude");
            grid.Columns.Add("Start", "Start");
            grid.Columns.Add("Stop", "Stop");
            grids[recordType] = grid;
            Controls.Add(new Label { Text = header, Location = new Point(3, top), Size = new Size(620, 22), TextAlign = ContentAlignment.MiddleLeft });
            Controls.Add(grid);
        }

        private void ShowRecord(VoltageRecordRegister record)
        {
            DataGridView grid;
            if (record.Type == null || record.VoltMagnitudeParameterId == null || !grids.TryGetValue(record.Type, out grid))
            {
                return;
            }

            DataGridViewRow row = null;
            foreach (DataGridViewRow existingRow in grid.Rows)
            {
                if (record.VoltMagnitudeParameterId.Equals(existingRow.Tag))
                {
                    row = existingRow;
                }
            }

            if (row == null)
            {
                row = grid.Rows[grid.Rows.Add()];
                row.Tag = record.VoltMagnitudeParameterId;
            }

            row.Cells["Magnitude"].Value = record.VoltMagnitudeValue;
            row.Cells["Start"].Value = record.VoltStartDateTimeRecord?.DateTimeStamp;
            row.Cells["Stop"].Value = record.VoltStopDateTimeRecord?.DateTimeStamp;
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
            switch ((sender as Button)?.Tag as string)
            {
                case "D607":
                    hmiPresenter.SendPerformActionRequestAsync("VoltageDipCntrRstCmd", null);
                    break;

                case "D623":
                    hmiPresenter.SendPerformActionRequestAsync("VoltageSwellCntrRstCmd", null);
                    break;
            }
        }
    }
}

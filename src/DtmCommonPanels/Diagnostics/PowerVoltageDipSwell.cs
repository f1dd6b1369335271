using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonShared.Common;
using DtmCommonShared.Model;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The drive's voltage dips and swells (016 PowerVoltageDipSwellPresenter): their counters D607 and D623 with their resets,
    /// and a table of the records of each, the magnitude and the start and stop dates of each record
    /// </summary>
    public class PowerVoltageDipSwell : PowerVoltagePanel
    {
        private readonly Dictionary<string, DataGridView> grids = new Dictionary<string, DataGridView>();

        public PowerVoltageDipSwell() : base(new Size(650, 440))
        {
            AddRecordTable("DipRecords", "Voltage dip records", 80);
            AddRecordTable("SwellRecords", "Voltage swell records", 260);
        }

        public override void BuildLayout(string context)
        {
            ShowParameters(hmiPresenter.GetInfo("GET_PARAMETER_INFO") as IEnumerable<ParameterControlInfo> ?? new List<ParameterControlInfo>());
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

        public override void DestroyLayout()
        {
            foreach (DataGridView grid in grids.Values)
            {
                grid.Rows.Clear();
            }

            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            base.SetInfo(infoId, newValue);
            if (("DipRecords".Equals(infoId) || "SwellRecords".Equals(infoId)) && newValue is VoltageRecordRegister)
            {
                ShowRecord((VoltageRecordRegister)newValue);
            }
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

        protected override string GetResetAction(string parameterCode)
        {
            switch (parameterCode)
            {
                case "D607":
                    return "VoltageDipCntrRstCmd";

                case "D623":
                    return "VoltageSwellCntrRstCmd";

                default:
                    return null;
            }
        }
    }
}

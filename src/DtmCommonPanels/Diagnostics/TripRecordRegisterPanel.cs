using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Model;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The trip record register of an avatar: a table of the records, the date and time of each and its event
    /// </summary>
    public class TripRecordRegisterPanel : DtmCommonPanel
    {
        private readonly Label headerLabel = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft };
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            ReadOnly = true,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public TripRecordRegisterPanel()
        {
            grid.Columns.Add("DateTimeStamp", "Date and time");
            grid.Columns.Add("TripId", string.Empty);
            Controls.Add(grid);
            Controls.Add(headerLabel);
        }

        public string TableHeader
        {
            get { return headerLabel.Text; }
            set { headerLabel.Text = value; }
        }

        public string EventColumnHeaderText
        {
            get { return grid.Columns["TripId"].HeaderText; }
            set { grid.Columns["TripId"].HeaderText = value; }
        }

        public void SetDatGridViewRowTextWrap(DataGridViewTriState wrapMode, DataGridViewAutoSizeRowsMode autoSizeRowsMode)
        {
            grid.DefaultCellStyle.WrapMode = wrapMode;
            grid.AutoSizeRowsMode = autoSizeRowsMode;
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            grid.Rows.Clear();
            var tripRecords = hmiPresenter != null ? hmiPresenter.GetInfo("GetTripRecordRegisters") as IEnumerable<TripEventRecord> : null;
            if (tripRecords != null)
                foreach (TripEventRecord tripRecord in tripRecords)
                    ShowTripRecord(tripRecord);
        }

        public override void DestroyLayout()
        {
            grid.Rows.Clear();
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

            if ("UpdateTripRecord".Equals(infoId) && newValue is TripEventRecord)
                ShowTripRecord((TripEventRecord)newValue);
        }

        private void ShowTripRecord(TripEventRecord tripRecord)
        {
            DataGridViewRow row = null;
            foreach (DataGridViewRow existingRow in grid.Rows)
                if (tripRecord.ParameterID.Equals(existingRow.Tag))
                    row = existingRow;

            if (row == null)
            {
                row = grid.Rows[grid.Rows.Add()];
                row.Tag = tripRecord.ParameterID;
            }

            row.Cells["DateTimeStamp"].Value = tripRecord.DateTimeStamp;
            row.Cells["TripId"].Value = tripRecord.TripId;
        }
    }
}

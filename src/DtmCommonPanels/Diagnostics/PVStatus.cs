using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Model;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// Status of the PV inputs of an avatar: one line a PV input, its name and its value
    /// </summary>
    public class PVStatus : DtmCommonPanel
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        private readonly Dictionary<string, Label[]> rows = new Dictionary<string, Label[]>();

        public PVStatus()
        {
            Controls.Add(table);
            Size = new Size(270, 130);
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            var pvStatusDatas = hmiPresenter != null ? hmiPresenter.GetInfo("GetPVStatusData") as IEnumerable<PVStatusData> : null;
            if (pvStatusDatas != null)
                foreach (PVStatusData pvStatusData in pvStatusDatas)
                    ShowPVStatusData(pvStatusData);
        }

        public override void DestroyLayout()
        {
            table.Controls.Clear();
            rows.Clear();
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

            if ("UpdatePVStatusData".Equals(infoId))
            {
                var pvStatusDatas = newValue as IEnumerable<PVStatusData>;
                if (pvStatusDatas != null)
                    foreach (PVStatusData pvStatusData in pvStatusDatas)
                        ShowPVStatusData(pvStatusData);
                else if (newValue is PVStatusData)
                    ShowPVStatusData((PVStatusData)newValue);
            }
        }

        private void ShowPVStatusData(PVStatusData pvStatusData)
        {
            Label[] row;
            if (!rows.TryGetValue(pvStatusData.Id, out row))
            {
                row = new[] { new Label { AutoSize = true }, new Label { AutoSize = true } };
                rows[pvStatusData.Id] = row;
                table.Controls.AddRange(row);
            }

            row[0].Text = pvStatusData.Name;
            row[1].Text = pvStatusData.Value;
            row[0].Visible = row[1].Visible = pvStatusData.Visible;
        }
    }
}

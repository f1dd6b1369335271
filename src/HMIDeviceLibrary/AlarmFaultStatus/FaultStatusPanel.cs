using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;

namespace HMIDeviceLibrary.AlarmFaultStatus
{
    /// <summary>
    /// The fault status of the island in the device view's alarm and fault status (panel
    /// DeviceView.AlarmFaultStatusPanel.FaultStatus): the counts of the devices' trips and warnings its business presenter
    /// (FaultStatusPresenter) sends as Critical and NonCritical, and, while it sends NewFirmware true, a notice that shows the
    /// presenter's new firmware message (action ShowMessage) when clicked; OK there runs the firmware update function.
    /// </summary>
    public class FaultStatusPanel : DtmCommonPanel
    {
        private readonly Label criticalLabel;
        private readonly Label nonCriticalLabel;
        private readonly LinkLabel newFirmwareLink;

        public FaultStatusPanel()
        {
            this.criticalLabel = new Label { Name = "criticalLabel", AutoSize = true, ForeColor = Color.Red, Margin = new Padding(3, 6, 3, 3) };
            this.nonCriticalLabel = new Label { Name = "nonCriticalLabel", AutoSize = true, ForeColor = Color.DarkOrange, Margin = new Padding(3, 6, 3, 3) };
            this.newFirmwareLink = new LinkLabel { Name = "newFirmwareLink", Text = "New firmware available", AutoSize = true, Visible = false, Margin = new Padding(3, 6, 3, 3) };
            this.newFirmwareLink.LinkClicked += (sender, e) =>
            {
                if (true.Equals(this.hmiPresenter?.SendPerformActionRequest("ShowMessage", null)))
                {
                    this.hmiPresenter.ExecuteFunctionId("FirmwareUpdateService");
                }
            };
            FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, WrapContents = false };
            flowLayoutPanel.Controls.Add(this.criticalLabel);
            flowLayoutPanel.Controls.Add(this.nonCriticalLabel);
            flowLayoutPanel.Controls.Add(this.newFirmwareLink);
            this.Controls.Add(flowLayoutPanel);
            this.BackColor = Color.White;
            this.AutoSize = true;
            this.Size = new Size(300, 30);
        }

        public override void SetInfo(string infoId, object newValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.SetInfo(infoId, newValue)));
                return;
            }
            base.SetInfo(infoId, newValue);
            switch (infoId)
            {
                case "Critical":
                    this.criticalLabel.Text = "Critical: " + newValue;
                    break;
                case "NonCritical":
                    this.nonCriticalLabel.Text = "Non critical: " + newValue;
                    break;
                case "NewFirmware":
                    this.newFirmwareLink.Visible = true.Equals(newValue);
                    break;
            }
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace HMIDeviceLibrary.AlarmFaultStatus
{
    /// <summary>
    /// The alarm and fault status of the device view (panel DeviceView.AlarmFaultStatusPanel): the last fault and the
    /// last alarm of the device, with their tooltips, as its business presenter (AlarmFaultStatusBusinessPresenter)
    /// gives them, shown while the data is synchronized with the device; beside them the island's fault status (panel
    /// DeviceView.AlarmFaultStatusPanel.FaultStatus).
    /// </summary>
    public class AlarmFaultStatusPanel : FunctionalPanel
    {
        private const string NotSynchronized = "NO";

        private readonly Label faultLabel;
        private readonly Label alarmLabel;
        private readonly ToolTip toolTip;
        private readonly ReferencedPanelContainer faultStatusPanelContainer;
        private AlarmFaultStatusHMIPresenter alarmFaultStatusHMIPresenter;

        public AlarmFaultStatusPanel()
        {
            this.toolTip = new ToolTip();
            this.faultLabel = new Label { Name = "faultLabel", AutoSize = true, ForeColor = Color.Red, Margin = new Padding(3, 6, 3, 3) };
            this.alarmLabel = new Label { Name = "alarmLabel", AutoSize = true, ForeColor = Color.DarkOrange, Margin = new Padding(3, 6, 3, 3) };
            FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, WrapContents = false };
            flowLayoutPanel.Controls.Add(this.faultLabel);
            flowLayoutPanel.Controls.Add(this.alarmLabel);
            this.faultStatusPanelContainer = new ReferencedPanelContainer { Name = "faultStatusPanelContainer", AutoSize = true };
            this.faultStatusPanelContainer.PSReferencedPanelId.identifierPanel = "DeviceView.AlarmFaultStatusPanel.FaultStatus";
            flowLayoutPanel.Controls.Add(this.faultStatusPanelContainer);
            this.Controls.Add(flowLayoutPanel);
            this.BackColor = Color.White;
            this.AutoSize = true;
            this.Size = new Size(400, 30);
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            return this.alarmFaultStatusHMIPresenter ?? (this.alarmFaultStatusHMIPresenter = new AlarmFaultStatusHMIPresenter(id, this));
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            object[] info = this.alarmFaultStatusHMIPresenter.GetAlarmFaultInfo("AlarmFaultInfo");
            if (info != null && info.Length == 6)
            {
                this.SetFault("FaultLabel", info[0] as string);
                this.SetFault("FaultTooltip", info[1] as string);
                this.SetFault("AlarmLabel", info[3] as string);
                this.SetFault("AlarmTooltip", info[4] as string);
            }
            object[] synchronization = this.alarmFaultStatusHMIPresenter.GetAlarmFaultInfo("SyncStatus");
            if (synchronization != null && synchronization.Length > 0)
            {
                this.OnSynchronizationChanged(synchronization[0] as string);
            }
        }

        /// <summary>
        /// Shows a fault or alarm value (FaultLabel, FaultTooltip, AlarmLabel or AlarmTooltip) of the business presenter.
        /// </summary>
        public void SetFault(string infoId, string value)
        {
            switch (infoId)
            {
                case "FaultLabel":
                    this.faultLabel.Text = value;
                    break;
                case "FaultTooltip":
                    this.toolTip.SetToolTip(this.faultLabel, value);
                    break;
                case "AlarmLabel":
                    this.alarmLabel.Text = value;
                    break;
                case "AlarmTooltip":
                    this.toolTip.SetToolTip(this.alarmLabel, value);
                    break;
            }
        }

        /// <summary>
        /// Shows the fault and the alarm while the data is synchronized with the device, hides them otherwise.
        /// </summary>
        public void OnSynchronizationChanged(string synchronized)
        {
            this.faultLabel.Visible = synchronized != NotSynchronized;
            this.alarmLabel.Visible = synchronized != NotSynchronized;
        }
    }
}

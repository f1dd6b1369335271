using DeviceView.ControlPanel.BaseZone;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using System;
using System.Windows.Forms;

namespace DeviceView.ControlPanel.ATVZones
{

    public partial class ATVDeviceVisualLocalizationZone : ZoneBase
    {
        public ATVDeviceVisualLocalizationZone()
        {
            InitializeComponent();
            EnabledZone(false);
        }
        public override void Initialize()
        {
        }
        public override HMIPresenter CreateHMIPresenter(string id)
        {
            return zoneBasePresenter ?? (zoneBasePresenter = new ATVDeviceVisualLocalizationZonePresenter(id, this));
        }
        /// <summary>
        /// This method is used to set the enabled condition of the zone based on the value param.
        /// </summary>
        /// <param name="value">to set enabled = true(have been connected to replay) or false(not yet connected with replay)</param>
        public void SetConnectedStatus(bool value)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetConnectedStatus(value)));
                return;
            }
            EnabledZone(value);
        }
        private void btnIdentifyDevice_Click(object sender, EventArgs e)
        {
            btnIdentifyDevice.Enabled = false;
            this.zoneBasePresenter.SendSetInfoRequest("MDL#Environment|CFG#ATVCommandState|PRM#Command_DeviceVisualLocalization|ATB#command.state", true);
            btnIdentifyDevice.Enabled = true;
        }
    }
}

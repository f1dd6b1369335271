using DeviceView.ControlPanel.BaseZone;
using DeviceView.ControlPanel.Properties;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using System.Globalization;
using System.Windows.Forms;

namespace DeviceView.ControlPanel.ATVZones
{
    public partial class ATVCurrentValueZone : ZoneBase
    {
        public ATVCurrentValueZone()
        {
            InitializeComponent();
            EnabledZone(true);
        }
        public override void Initialize()
        {
        }
        public override HMIPresenter CreateHMIPresenter(string id)
        {
            return zoneBasePresenter ?? (zoneBasePresenter = new ATVCurrentValueZonePresenter(id, this));
        }
        /// <summary>
        /// set the direction label: forward or reverse
        /// </summary>
        /// <param name="state">true for forward, false for reverse</param>
        public void SetForwardState(bool state)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetForwardState(state);
                }));
                return;
            }


            if (state) { lblDirection.Text = Resources.FORWARD; }
            else { lblDirection.Text = Resources.REVERSE; }

        }

        /// <summary>
        /// The polled frequency value is given in tenths of Hz;
        /// the label displays its absolute value in Hz.
        /// </summary>
        /// <param name="frequency">polled frequency value</param>
        public void SetFrequencyValue(short frequency)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetFrequencyValue(frequency);
                }));
                return;
            }

            float frequencyInHz = frequency / 10.0f;
            if (frequencyInHz < 0) frequencyInHz = frequencyInHz * (-1);
            lblFrequencyValue.Text = frequencyInHz.ToString(CultureInfo.InvariantCulture) + Resources.UNIT_HZ;
        }

        /// <summary>
        /// The polled motor speed value is given in RPM;
        /// the label displays it with the RPM unit.
        /// </summary>
        /// <param name="speed">polled motor speed value</param>
        public void SetSpeedValue(ushort speed)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetSpeedValue(speed);
                }));
                return;
            }

            lblRpmValue.Text = speed.ToString() + Resources.UNIT_RPM;

        }
    }
}

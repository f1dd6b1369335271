using DeviceView.ControlPanel.BaseZone;
using DeviceView.ControlPanel.Properties;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using System.Windows.Forms;

namespace DeviceView.ControlPanel.ATVZones
{
    public partial class ATVForwardZone : ZoneBase
    {
        private const string COMMAND_FORWARD = nameof(COMMAND_FORWARD);
        private const string COMMAND_REVERSE = nameof(COMMAND_REVERSE);
        

        public ATVForwardZone()
        {
            InitializeComponent();
            EnabledZone(false);
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            return zoneBasePresenter ?? ( zoneBasePresenter = new ATVForwardZonePresenter(id, this) );
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Button Click event of "Forward" Button
        /// execute: 1. disable Zone
        ///          2. send set info request "Forward" with true
        ///          3. disable the "Forward" button and enable the "Reverse" button
        /// </summary>
        private void ForwardButton_Click(object sender, System.EventArgs e)
        {
            Forward_Validation();
            btnForward.Enabled = false;
            btnReverse.Enabled = true;
        }

        private void Forward_Validation()
        {
            EnabledZone(false);
            zoneBasePresenter.SendSetInfoRequest(COMMAND_FORWARD, true);

        }

        /// <summary>
        /// Button Click event of "Reverse" Button
        /// execute: 1. disable Zone
        ///          2. send set info request "Reverse" with true
        /// </summary>
        private void ReverseButton_Click(object sender, System.EventArgs e)
        {
            Reverse_Validation();
        }

        private void Reverse_Validation()
        {
            EnabledZone(false);
            zoneBasePresenter.SendSetInfoRequest(COMMAND_REVERSE, true);

        }

        #region methods : set enabled value, set clickCompleted state
        /// <summary>
        /// set the group box enable
        /// </summary>
        /// <param name="value"></param>
        public void SetEnabledZone(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetEnabledZone(value)));
                return;
            }
            EnabledZone(value);
        }

        /// <summary>
        /// set the state of zone is "allowed"
        /// </summary>
        /// <param name="value"></param>
        public void SetAllowedZone(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetAllowedZone(value)));
                return;
            }
            AllowedZone(value);
        }

        /// <summary>
        /// set whether this the device is Forward or reverse.
        /// this method used to toggle the clicked state of the two buttons.
        /// </summary>
        /// <param name="state">if [state],then current turn is forward. else ,turn is reverse</param>
        public void SetUpdateZoneButtons(bool state)
        {
            // Check if call UpdateState method from other thread
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetUpdateZoneButtons(state)));
                return;
            }

            ButtonClickedEnabledState(btnForward, state);
            ButtonClickedEnabledState(btnReverse, !state);
        }

        /// <summary>
        /// enable or disable the zone.
        /// when enabled, a forward command is sent.
        /// </summary>
        /// <param name="state">if [state], the zone is enabled and the forward command is sent</param>
        public void SetUpdateZoneState(bool state)
        {
            // Check if call UpdateState method from other thread
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetUpdateZoneState(state)));
                return;
            }

            EnabledZone(state);
            //allowed: send the forward command
            if (state)
            {
                zoneBasePresenter.SendSetInfoRequest(COMMAND_FORWARD, true);
            }
        }

        #endregion
        private void btnForward_Paint(object sender, PaintEventArgs e)
        {
            btnForward.Text = "";
            Button button = (Button)sender;

            ButtonPaint(button, e, Resources.Label_Forward);
        }

        private void btnReverse_Paint(object sender, PaintEventArgs e)
        {
            btnReverse.Text = "";
            Button button = (Button)sender;

            ButtonPaint(button, e, Resources.Label_Reverse);
        }

    }
}

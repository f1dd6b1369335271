/*
 * A Windows Forms zone that connects the drive and disconnects it through its presenter, using an
 * Active button, an Inactive button and a picture-box switch that drives them. Initialize and each
 * public setter re-post themselves to the UI thread with BeginInvoke when called from another
 * thread, and then act on the controls. Commands and status queries go out as string keys through
 * zoneBasePresenter, which CreateHMIPresenter creates on first use. The same presenter calls the
 * setters when its messages arrive. Clicking the switch flips its Tag between "0" and "1" and
 * fires the matching button's click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DeviceView.ControlPanel.BaseZone;
using GUILibraryInterfaces.UIPresenter;
using DeviceView.ControlPanel.Properties;

namespace DeviceView.ControlPanel.ATVZones
{
    public partial class ATVActivateZone : ZoneBase
    {
        /// <summary>
        /// Set only in Initialize from the IS_CONNECTED_STATUS reply; anything other than a boxed
        /// true counts as disconnected.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Reassigned only in Initialize, and only while it is already true.
        /// </summary>
        private bool serviceBackgroundRun;

        /// <summary>
        /// Keys sent through SendSetInfoRequest and SendGetInfoRequest; changing a value changes
        /// what is sent to the presenter.
        /// </summary>
        private const string COMMAND_CONNECT = "COMMAND_CONNECT";
        private const string COMMAND_DISCONNECT = "COMMAND_DISCONNECT";
        private const string STATE_IS_CONNECTED = "STATE_IS_CONNECTED";
        private const string STOP_BACKGROUND_SERVICE = "STOP_BACKGROUND_SERVICE";
        private const string IS_CONNECTED_STATUS = "IS_CONNECTED_STATUS";
        private const string SAFETY_DIALOG = "SAFETY_DIALOG";
        private const string SERVICE_BACKGROUND_RUN = "SERVICE_BACKGROUND_RUN";
        /// <summary>
        /// Lets UpdateZoneButtons pass its bool argument when it marshals itself through
        /// BeginInvoke.
        /// </summary>
        private delegate void UpdateZoneButtonsDelegate(bool state);

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // Returns the first presenter created, so later calls with a different id still get
            // that same one.
            return zoneBasePresenter ?? (zoneBasePresenter = new ATVActiveZonePresenter(id, this));
        }

        public ATVActivateZone()
        {
            InitializeComponent();

            // The zone starts disabled, with the switch showing the disabled image and the
            // Inactive button off.
            EnabledZone(false);
            this.pbControlSwitch.Image = Resources.ControlDisable;
            this.btnInactive.Enabled = false;
        }

        #region Non Methods

        /// <summary>
        /// If the device reports a connection at start-up, this tears it down: it sends the
        /// disconnect command, records the connected state as false, and then asks the background
        /// service to stop. It does nothing if no presenter exists yet or the status reply is not a
        /// boxed true.
        /// </summary>
        public override void Initialize()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (Initialize));
                return;
            }

            if (zoneBasePresenter == null) return;
            var connectedStatus = zoneBasePresenter.SendGetInfoRequest(IS_CONNECTED_STATUS);
            // The is-bool test makes a null or non-boolean reply count as not connected instead of
            // throwing.
            isConnected = connectedStatus is bool && (bool) connectedStatus;

            if (!isConnected) return;
            zoneBasePresenter.SendSetInfoRequest(COMMAND_DISCONNECT, true);
            zoneBasePresenter.SendSetInfoRequest(STATE_IS_CONNECTED, false);
            // The direct cast expects a boolean reply.
            if (serviceBackgroundRun)
                serviceBackgroundRun = (bool) zoneBasePresenter.SendGetInfoRequest(SERVICE_BACKGROUND_RUN);
            zoneBasePresenter.SendSetInfoRequest(STOP_BACKGROUND_SERVICE,"");
        }

        public void SetAllowedZone(bool value)
        {
            // The lambda captures value, so the re-posted call runs on the control's thread with
            // the same argument; the same pattern follows below.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => SetAllowedZone(value)));
                return;
            }
            AllowedZone(value);
        }

        public void SetUpdateZoneButtons(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => SetUpdateZoneButtons(value)));
                return;
            }
            UpdateZoneButtons(value);
        }

        public void SetEnabledZone(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => SetEnabledZone(value)));
                return;
            }
            EnabledZone(value);
        }


        /// <summary>
        /// If IsApplyButtonEnabled returns true, the click is refused and the Active button is
        /// reset. Otherwise the SAFETY_DIALOG reply decides. True disables the zone, sends the
        /// connect command, enables Inactive and shows the enabled image. False resets Active and
        /// shows the disabled image.
        /// </summary>
        private void ActiveButton_Click(object sender, EventArgs e)
        {
            if (IsApplyButtonEnabled())
            {
                ButtonClickedEnabledState(btnActive, false);
                return;
            }

            // The direct cast expects a boolean reply.
            if ((bool) zoneBasePresenter.SendGetInfoRequest(SAFETY_DIALOG))
            {
                EnabledZone(false);
                zoneBasePresenter.SendSetInfoRequest(COMMAND_CONNECT, true);
                btnInactive.Enabled = true;
                pbControlSwitch.Image = Resources.ControlEnable;
            }
            else
            {
                ButtonClickedEnabledState(btnActive, false);
                pbControlSwitch.Image = Resources.ControlDisable;
            }
        }

        /// <summary>
        /// Disconnects with no confirmation; this handler disables the zone and does not enable it
        /// again.
        /// </summary>
        private void InactiveButton_Click(object sender, EventArgs e)
        {
            EnabledZone(false);
            zoneBasePresenter.SendSetInfoRequest(COMMAND_DISCONNECT, true);
            pbControlSwitch.Image = Resources.ControlDisable;
        }



        /// <summary>
        /// The two buttons always get opposite states: state true passes true for btnActive and
        /// false for btnInactive.
        /// </summary>
        private void UpdateZoneButtons(bool state)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateZoneButtonsDelegate(UpdateZoneButtons), new object[] { state });
                return;
            }
            ButtonClickedEnabledState(btnActive, state);
            ButtonClickedEnabledState(btnInactive, !state);
        }

        private void pbControlSwitch_Click(object sender, EventArgs e)
        {
            // Tag "0" means off, so the click shows the enabled image, stores "1" and fires
            // Active; any other Tag goes the other way. Tag must be non-null because ToString is
            // called on it.
            if (pbControlSwitch.Tag.ToString() == "0")
            {
                pbControlSwitch.Image = Resources.ControlEnable;
                pbControlSwitch.Tag = "1";
                // PerformClick raises Click only when the button can be selected, so a disabled
                // button leaves only the image and Tag changed.
                btnActive.PerformClick();
            }
            else
            {
                pbControlSwitch.Image = Resources.ControlDisable;
                pbControlSwitch.Tag = "0";
                btnInactive.PerformClick();
            }
        }

        
      
        private void btnActive_Paint(object sender, PaintEventArgs e)
        {
            // Text is cleared on every paint, and ButtonPaint draws the label image from Resources
            // in its place.
            btnActive.Text = "";
            var btn = (Button) sender;
            ButtonPaint(btn, e, Resources.Label_Enable);
        }

        private void btnInactive_Paint(object sender, PaintEventArgs e)
        {
            btnInactive.Text = "";
            var btn = (Button)sender;
            ButtonPaint(btn, e, Resources.Label_Disable);
        }

        #endregion



    }
}

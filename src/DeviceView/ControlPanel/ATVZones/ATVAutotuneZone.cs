/*
 * A zone with two buttons that send the autotune command and its clear command, each as a fixed
 * key string with the value true. Three inputs arrive from the presenter and govern the buttons:
 * an update flag, a fault flag stored in isInFault, and an allowed flag passed to AllowedZone.
 * While isInFault is true, SetUpdateZoneButtons leaves the buttons alone, and only ChangeZoneState
 * sets them.
 */
using System;
using System.Windows.Forms;
using DeviceView.ControlPanel.BaseZone;
using GUILibraryInterfaces.UIPresenter;

namespace DeviceView.ControlPanel.ATVZones
{
    public partial class ATVAutotuneZone : ZoneBase
    {
        /// <summary>
        /// Set only by ChangeZoneState; while true, AskToChangeAutotuneButtonState cannot enable
        /// the buttons.
        /// </summary>
        private bool isInFault;
        public ATVAutotuneZone()
        {
            InitializeComponent();
            EnabledZone(false);
        }

        public override void Initialize()
        {
           
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // Returns the first presenter created, whatever id is passed later.
            return zoneBasePresenter ?? (zoneBasePresenter = new ATVAutotuneZonePresenter(id, this));
        }

        /// <summary>
        /// Enables or disables the whole zone and then the two buttons. For example, true with
        /// isInFault false enables both, while with isInFault true only the zone changes.
        /// </summary>
        public void SetUpdateZoneButtons(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) delegate
                                                {
                    SetUpdateZoneButtons(value);
                });
                return;
            }
            EnabledZone(value);
            AskToChangeAutotuneButtonState(value);
        }

        private void AskToChangeAutotuneButtonState(bool value)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) delegate
                                                {
                    AskToChangeAutotuneButtonState(value);
                });
                return;
            }
            // Checks the control's own Enabled property together with the fault flag.
            if (Enabled && !isInFault)
            {
                btnAutotune.Enabled = value;
                btnAutoTuneClr.Enabled = value;
            }
        }

        /// <summary>
        /// Stores the flag and sets both buttons to its opposite, so true disables them and false
        /// enables them, whatever the zone's Enabled state.
        /// </summary>
        public void ChangeZoneState(bool isInFault)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                                                {
                    ChangeZoneState(isInFault);
                });
                return;
            }
            this.isInFault = isInFault;
            if (!isInFault)
            { 
                btnAutotune.Enabled = true;
                btnAutoTuneClr.Enabled = true;
            }
            else
            {
                btnAutotune.Enabled = false;
                btnAutoTuneClr.Enabled = false;
            }
        }

        public void SetAutotuneAllowedStatus(bool value)
        {
            AllowedZone(value);
        }
        private void btnAutotune_Click(object sender, EventArgs e)
        {
            // Each button disables itself before sending and stays off until a later update
            // enables it.
            btnAutotune.Enabled = false;
            zoneBasePresenter.SendSetInfoRequest("MDL#Environment|CFG#ATVCommandState|PRM#Command_Autotune|ATB#command.state", true);
        }

        private void btnAutoTuneClr_Click(object sender, EventArgs e)
        {
            btnAutoTuneClr.Enabled = false;
            zoneBasePresenter.SendSetInfoRequest("MDL#Environment|CFG#ATVCommandState|PRM#Command_Autotune_CLR|ATB#command.state", true);
        }
   } 
}

/*
 * Shows one device's diagnostic panel: gate pictures that turn green or grey from boolean I/O
 * values, six force toggle buttons, the device name, two status lines and a fault label. Incoming
 * values enter through SetInfo, which moves itself onto the UI thread and then sends mapped bit
 * ids to UpdateGateImages and all other ids to a switch. gate3 and gate4 have no id of their own;
 * their images combine the state of the first two toggle buttons with the last output values,
 * which UpdateGateImages keeps in two fields. SetAllowModificationValue and
 * SynchronizedStateChanged both lead to UpdateButtonState, which enables the toggles and greys
 * everything when offline. Toggle clicks send force actions to the presenter.
 */
using GarneVik.CustomControls;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;

namespace DtmCommonPanels.Diagnostics
{
    public partial class D004AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// For Output0, output status variables changed from attribute changed event. These status variables are used in 
        /// UpdateGateImages to update toggling image on screen
        /// </summary>
        private bool d760_OutPut0Cmd_Status = false;
        /// <summary>
        /// For Output1, output status variables changed from attribute changed event. These status variables are used in 
        /// UpdateGateImages to update toggling image on screen
        /// </summary>
        private bool d761_OutPut1Cmd_Status = false;

        /// <summary>
        /// Maps the d tags with attributeid for the avatar diagnostic screen.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>()
        {
            {"D788", "5"},
            {"D790", "6"},
            {"D792", "7"},
            {"D794", "8"},
            {"D760", "1"},
            {"D761", "2"},
            {"D758", "9"},
            {"D759", "10"},
            {"D97", "11"},
            {"D98", "12"}
        };
        /// <summary>
        /// Text tags controls which holds the device Name
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// Constructor
        /// </summary>
        public D004AvatarStatus()
        {
            InitializeComponent();
            // The list holds only the device name label. SetInfo's NameTag case searches it by
            // Tag, which BuildLayout sets to the device's PMId.
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag };
        }

        /// <summary>
        /// Method to build the layout.
        /// </summary>
        /// <param name="context"></param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            // Without a presenter the label's Tag is not set here, so NameTag updates in SetInfo
            // compare against whatever Tag the label already had.
            if (hmiPresenter != null)
            {
                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                // Only the first device of the status is shown, and a missing status or an empty
                // device list leaves the label untouched. The PMId is stored in Tag so that
                // NameTag updates can find this label.
                if (avatarStatus != null && avatarStatus.Devices.Count >=1)
                {
                     labelDeviceNameTag.Text = avatarStatus.Devices[0].NameTag;
                     labelDeviceNameTag.Tag = avatarStatus.Devices[0].PMId;
                }
            }
        }

        /// <summary>
        /// SetInfo method to set the new value received from the server/simulator
        /// </summary>
        /// <param name="infoId">Output, intput, status value can be found from the pmXmlData.spdr.And DNames are mapped in the 
        /// bitAttributeIdMappings dictionary.
        /// </param>
        /// <param name="newValue"></param>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Calls from other threads are posted to the UI thread with BeginInvoke, so the caller
            // does not wait. The posted call runs the whole method again, including the base call
            // above.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate { SetInfo(infoId, newValue); }));
                return;
            }
            // This is for intializing.
            if (!this.IsHandleCreated)
            {
                // Until the window handle exists the update is dropped, not queued, so values sent
                // before the panel is created are not applied here.
                return;
            }
            // For gates outputs
            if (bitAttributeIdMappings.Any(x => x.Key.Equals(infoId)))
            {
                // Mapped ids are matched exactly and case-sensitively. For example, "D790"
                // resolves to suffix "6" and so to the picture box gate6.
                UpdateGateImages(bitAttributeIdMappings[infoId], newValue);
            }
            // Handles the other AttributeId's
            else
            {
                // Ids not in the mapping are handled by name, and unknown ones fall through to the
                // default case.
                switch (infoId)
                {
                    case "NameTag":
                        {
                            // A value that is not a Device is ignored. object.Equals compares the
                            // PMId with the Tag set in BuildLayout, and a null on both sides also
                            // counts as a match.
                            Device d = newValue as Device;
                            if(d != null)
                            {
                                Label c = deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, d.PMId));
                                if (c != null)
                                {
                                    c.Text = d.NameTag;
                                }
                            }
                            break;
                        }
                    case "DeviceStatus":
                        {
                            // Text is shown only for an object array holding one list with exactly
                            // one StatusMessage. Any other shape, or a list of zero or several
                            // messages, leaves the old text in place.
                            object[] objectStatus = newValue as object[];
                            if (objectStatus != null && objectStatus.Length == 1)
                            {
                                List<StatusMessage> statusMessages = objectStatus[0] as List<StatusMessage>;
                                if (statusMessages != null && statusMessages.Count == 1)
                                {
                                    this.labelDeviceStatus1.Text = statusMessages[0].Line1;
                                    this.labelDeviceStatus2.Text = statusMessages[0].Line2;
                                    this.toolTip.SetToolTip(this.labelDeviceStatus1, statusMessages[0].Line1);
                                    this.toolTip.SetToolTip(this.labelDeviceStatus2, statusMessages[0].Line2);
                                }
                            }
                            break;
                        }
                    case "FORCEMODE1":
                        // The value is applied only when online, since UpdateButtonState forces
                        // all toggles OFF while offline. Enum.Parse of the value's own name yields
                        // the same ToggleState. gate3 is green when toggle 1 is ON, or when it is
                        // OFF and the last output 0 value was true; any other case gives grey.
                        if (newValue is ToggleState && isOnline)
                        {
                            this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString()); 
                            gate3.Image =
                            this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON ?
                            DtmCommonPanels.Properties.Resources.green_tag :
                            (this.stateToggleButton1.StateToggleButtonValue == ToggleState.OFF && d760_OutPut0Cmd_Status)
                            ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                        }
                        break;
                    case "FORCEMODE2":
                        // Toggle 2 and gate4 follow the same rule as FORCEMODE1, using the last
                        // output 1 value.
                        if (newValue is ToggleState && isOnline)
                        {
                            this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            gate4.Image =
                            this.stateToggleButton2.StateToggleButtonValue == ToggleState.ON ? 
                            DtmCommonPanels.Properties.Resources.green_tag : 
                            (this.stateToggleButton2.StateToggleButtonValue == ToggleState.OFF && d761_OutPut1Cmd_Status)
                            ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                        }
                        break;
                    case "FORCEMODE3":
                        // Toggles 3 to 6 change only their button state; no picture depends on
                        // them.
                        if (newValue is ToggleState && isOnline)
                            this.stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        break;
                    case "FORCEMODE4":
                        if (newValue is ToggleState && isOnline)
                            this.stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        break;
                    case "FORCEMODE5":
                        if (newValue is ToggleState && isOnline)
                            this.stateToggleButton5.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        break;
                    case "FORCEMODE6":
                        if (newValue is ToggleState && isOnline)
                            this.stateToggleButton6.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        break;
                    case "DeviceFaultStatusIndication":                            
                        // A bool shows or hides the fault label. Values received offline are
                        // ignored, and the label keeps its last visibility because
                        // UpdateButtonState does not touch it.
                        if (newValue is bool && isOnline)                                                  
                            this.lblDeviceFaultStatus.Visible = (bool)newValue;                                                   
                        break;
                    default:
                        // Ids this panel does not handle are passed to the base class again.
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Method which updates the picture box picture based on the IO attribute id changes
        /// </summary>
        /// <param name="gateNameSuffix">
        /// Suffix which needs to be added to gate name to get all the picture box
        /// </param>
        /// <param name="newValue">
        /// New value based on the input and outputs coils true andf false
        /// </param>
        private void UpdateGateImages(string gateNameSuffix, object newValue)
        {
            // Non-bool values and offline updates change nothing here, including the stored output
            // status below.
            if (newValue is bool && isOnline)
            {
                // Controls.Find with true also searches nested containers, and the first control
                // named gate plus the suffix is used. If that control is missing or is not a
                // PictureBox, the whole update is skipped, including the stored status.
                PictureBox picGate = this.Controls.Find(string.Format("gate{0}", gateNameSuffix), true).FirstOrDefault() as PictureBox;
                if (picGate != null)
                {
                    picGate.Image = (bool)newValue ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;

                    #region Added for Output Bits to toggle images
                    // If Output, update Logic
                    if ("1".Equals(gateNameSuffix))
                    {
                        // Suffix "1" (D760) is output 0, and its value is kept so later FORCEMODE1
                        // changes can recompute gate3. For example, D760 true with toggle 1 OFF
                        // turns both gate1 and gate3 green, while D760 false with toggle 1 OFF
                        // turns both grey.
                        d760_OutPut0Cmd_Status = (bool)newValue;
                        gate3.Image =
                        this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON ?
                        DtmCommonPanels.Properties.Resources.green_tag :
                        (this.stateToggleButton1.StateToggleButtonValue == ToggleState.OFF && d760_OutPut0Cmd_Status)
                        ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                    }
                    else if ("2".Equals(gateNameSuffix))
                    {
                        // Suffix "2" (D761) drives gate4 the same way, combined with toggle 2.
                        d761_OutPut1Cmd_Status = (bool)newValue;
                        gate4.Image =
                        this.stateToggleButton2.StateToggleButtonValue == ToggleState.ON ?
                        DtmCommonPanels.Properties.Resources.green_tag :
                        (this.stateToggleButton2.StateToggleButtonValue == ToggleState.OFF && d761_OutPut1Cmd_Status)
                        ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Sets the toggle buttons enable/disable property
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // UpdateButtonState reads AllowModification and isOnline after the base call has run.
            UpdateButtonState();
        }

        /// <summary>
        /// Sets the toggle buttons enable/disable property
        /// </summary>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        /// <summary>
        /// Updates the enabled state of all toggle buttons in one place and resets them when offline.
        /// </summary>
        private void UpdateButtonState()
        {
            // Marshalled to the UI thread like SetInfo, because it changes control properties.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate
                {
                    UpdateButtonState();
                }));
                return;
            }

            // A toggle is usable only when modification is allowed and the panel is online; if
            // either is false, all six are disabled.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;
            stateToggleButton5.Enabled = AllowModification && isOnline;
            stateToggleButton6.Enabled = AllowModification && isOnline;


            if (!isOnline)
            {
                // Offline, every toggle is reset to OFF, so after reconnecting the buttons show
                // OFF until FORCEMODE values arrive.
                stateToggleButton1.StateToggleButtonValue = ToggleState.OFF;
                stateToggleButton2.StateToggleButtonValue = ToggleState.OFF;
                stateToggleButton3.StateToggleButtonValue = ToggleState.OFF;
                stateToggleButton4.StateToggleButtonValue = ToggleState.OFF;
                stateToggleButton5.StateToggleButtonValue = ToggleState.OFF;
                stateToggleButton6.StateToggleButtonValue = ToggleState.OFF;

                #region Added for changing eclipce to grey color incase of device is offline
                // ToList copies the mapping so ForEach can be used, and each mapped gate found by
                // name is greyed.
                bitAttributeIdMappings.ToList().ForEach(id => {
                    PictureBox picGate = this.Controls.Find(string.Format("gate{0}", id.Value), true).FirstOrDefault() as PictureBox;
                    if (picGate != null)
                    {
                        picGate.Image = DtmCommonPanels.Properties.Resources.grey_tag;
                    }
                });

                // gate3 and gate4 have no entry in the mapping, so they are greyed directly. The
                // stored output values are not cleared, so once online again an OFF toggle state
                // can turn these gates green from the value kept from before.
                gate3.Image = DtmCommonPanels.Properties.Resources.grey_tag;
                gate4.Image = DtmCommonPanels.Properties.Resources.grey_tag;
                #endregion
            }
        }

        /// <summary>
        /// Handling on the click event.
        /// </summary>
        private void stateToggleButton1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 1 sends the output 0 force action with the command carried by the event;
                // a null event argument sends nothing.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceOutput0Command", e.Command);
            }
        }

        private void stateToggleButton2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 2 forces output 1 in the same way.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceOutput1Command", e.Command);
            }
        }

        private void stateToggleButton3_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggles 3 to 6 force the status of inputs 0 to 3 in turn, starting here with
                // input 0.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceInput0Status", e.Command);
            }
        }

        private void stateToggleButton4_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 4 forces input 1.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceInput1Status", e.Command);
            }
        }

        private void stateToggleButton5_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 5 forces input 2.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceInput2Status", e.Command);
            }
        }

        private void stateToggleButton6_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 6 forces input 3, the last of the four inputs.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceInput3Status", e.Command);
            }
        }
    }
}

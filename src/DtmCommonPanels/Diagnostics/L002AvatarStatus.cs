/*
 * Shows a live diagnostic view of one device: gate indicator images, six force toggle buttons,
 * status and line texts, a current reading, a motor image, and two optional child panels for motor
 * overheat and motor thermal capacity. The host calls BuildLayout to read the panel flags and the
 * avatar status from the presenter, then pushes updates through SetInfo keyed by string ids;
 * updates from other threads are queued onto the UI thread. BuildLayout and every accepted SetInfo
 * update end in ShowHidePanels, which creates each child panel on first need and rebuilds it while
 * its flag is 1. Online state and modification rights feed UpdateButtonState, which enables the
 * toggles and, when offline, resets toggles, gate images and the motor image. Each toggle click
 * forwards its command to the presenter under a fixed action name, and Unload and DestroyLayout
 * pass down to the child panels before the base.
 */
using GarneVik.src.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The last D74 and D75 values and the last power flag are kept in fields, so images that
    /// depend on two inputs, a toggle state and a signal, can be recomputed when either one
    /// changes.
    /// </summary>
    public class L002AvatarStatus : DtmCommonPanel
    {
        #region members

        /// <summary>
        /// Gets or sets the motor overheat panel.
        /// </summary>
        /// <value>
        /// The motor overheat panel.
        /// </value>
        private DtmCommonPanel motorOverheatPanel;

        /// <summary>
        /// Gets or sets the motor thermal capacity panel.
        /// </summary>
        /// <value>
        /// The motor thermal capacity panel.
        /// </value>
        private DtmCommonPanel motorThermalCapacityPanel;

        /// <summary>
        /// Enables/Disables motor overheat panel
        /// </summary>
        private ushort motorOverheatEnable;

        /// <summary>
        /// Enables/Disables motor thermal capacity panel
        /// </summary>
        private ushort motorThermalCapcityEnable;

        /// <summary>
        /// Gets or sets the device name tag controls.
        /// </summary>
        /// <value>
        /// The device name tag controls.
        /// </value>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// Path of image file, from where the power status image files will be accessed.
        /// </summary>
        private string powerStatusImageFilePath;

        /// <summary>
        /// The flag to have power status.
        /// </summary>
        private bool powerStatus;

        /// <summary>
        /// The flag to have D74 output command status.
        /// </summary>
        private bool d74_OutPut1Cmd_Status;

        /// <summary>
        /// The flag to have D75 output command status.
        /// </summary>
        private bool d75_OutPut2Cmd_Status;

        /// <summary>
        /// Maps the signal ids to the gate picture boxes.
        /// </summary>
        private Dictionary<string, PictureBox> gateControlMapping = new Dictionary<string, PictureBox>();

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="L002AvatarStatus"/> class.
        /// </summary>
        public L002AvatarStatus()
        {
            // InitializeComponent must run first, because the list and the mapping below store
            // references to designer-created controls that are null until then.
            this.InitializeComponent();
            // SetInfo("NameTag") searches this list by each label's Tag, which BuildLayout sets to
            // a device PMId.
            deviceNameTagControls = new List<Label>() { this.labelDeviceNameTag };

            // Each signal id here colours exactly one gate image from its bool value. gate1_2 and
            // gate2_2 are not in this map; SetInfo derives them from a force toggle plus the D74
            // or D75 value. The keys must match the gate case labels in SetInfo, since that case
            // indexes the dictionary directly and a missing key throws KeyNotFoundException.
            gateControlMapping.Add("D74", gate1_1);
            gateControlMapping.Add("D806", gate1_3);
            gateControlMapping.Add("D95", gate1_4);
            gateControlMapping.Add("D75", gate2_1);
            gateControlMapping.Add("D808", gate2_3);
            gateControlMapping.Add("D96", gate2_4);
            gateControlMapping.Add("D818", gate3_3);
            gateControlMapping.Add("D294", gate3_4);
            gateControlMapping.Add("D820", gate4_3);
            gateControlMapping.Add("D295", gate4_4);
        }

        #endregion

        #region PublicCommands

        /// <summary>
        /// Builds the layout.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void BuildLayout(string context)
        {
            // The base layout runs first; everything after it that reads hmiPresenter is skipped
            // when the presenter is null.
            base.BuildLayout(context);

            // Without a presenter the flags keep their previous values, 0 on a fresh instance, so
            // ShowHidePanels below hides both child panels.
            if (this.hmiPresenter != null)
            {
                // The (ushort) cast unboxes, so the presenter must return a boxed ushort here; any
                // other boxed type, such as int, makes the cast throw InvalidCastException. Only
                // the value 1 later shows a panel.
                this.motorOverheatEnable = (ushort)this.hmiPresenter.GetInfo("MotorOverheat");
                this.motorThermalCapcityEnable = (ushort)this.hmiPresenter.GetInfo("MotorThermalCapacity");

                // Get the Avatar Status From Main. According to Main Presenter this status is same for Diagnostic panel as well.
                AvatarStatus status = this.hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                // A missing or differently typed status leaves the image path and the name tag
                // label unchanged.
                if (status != null)
                {
                    // The path is kept because UpdateMotorImage uses it as a format string each
                    // time the D88 power flag or the online state changes.
                    this.powerStatusImageFilePath = status.AvatarImageFilePath;
                    this.UpdateMotorImage();

                    // To load L001 device name tag
                    if (status.Devices.Count == 2)
                    {
                        // Load the appropriate device name tag
                        this.labelDeviceNameTag.Text = status.Devices[1].NameTag;

                        // Loaded value for comparing when event is raised 
                        this.labelDeviceNameTag.Tag = status.Devices[1].PMId;
                    }
                }
            }
            // Runs whether or not a presenter exists, so the child panels always match the flags
            // as they stand after the reads above.
            this.ShowHidePanels();
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public override void Unload()
        {
            // A child panel exists only if its flag was 1 during some ShowHidePanels call, hence
            // the null checks; children are unloaded before the base.
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.Unload();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.Unload();
            }

            base.Unload();
        }

        /// <summary>
        /// Destroy the layout.
        /// </summary>
        public override void DestroyLayout()
        {
            // Same order as Unload: each created child panel first, then the base.
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.DestroyLayout();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        /// <summary>
        /// Sets info to the panel.
        /// </summary>
        /// <param name="infoId">The information id.</param>
        /// <param name="newValue">New value.</param>
        public override void SetInfo(string infoId, object newValue)
        {
            // The base sees every update first, on the calling thread, before the thread check
            // below.
            base.SetInfo(infoId, newValue);

            // Using invoke required property for making UI Thread safe, since Set info is getting executed from different threads.
            if (this.InvokeRequired)
            {
                // Off the UI thread the same call is queued with BeginInvoke and re-enters SetInfo
                // on the UI thread, running the base call at the top a second time; this call
                // returns at once without waiting for the update.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.SetInfo(infoId, newValue);
                }));
                return;
            }

            // Updates that arrive before the window handle exists, with an empty id, or with a
            // null value are dropped rather than stored.
            if (this.IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
            {
                switch (infoId)
                {
                    case "MotorOverheat":
                        // The same unboxing rule as in BuildLayout applies: the value must be a
                        // boxed ushort. ShowHidePanels at the end of this method applies the new
                        // flag.
                        motorOverheatEnable = (ushort)newValue;
                        break;
                    case "MotorThermalCapacity":
                        motorThermalCapcityEnable = (ushort)newValue;
                        break;
                    case "NameTag":
                        Device device = newValue as Device;
                        if (device != null)
                        {
                            // object.Equals compares boxed PMId values by value, so a label whose
                            // Tag was never set does not match, and a device whose PMId matches no
                            // label is ignored.
                            Label targetControl = deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, device.PMId));
                            if (targetControl != null)
                            {
                                targetControl.Text = device.NameTag;
                            }
                        }
                        break;
                    case "D58":
                        // The reading is shown as its ToString text, with no formatting or units
                        // added.
                        this.lblIRMS.Text = newValue?.ToString();
                        break;
                    case "DeviceStatus":           /* Representation of Device Status indication above Avatar (Gray, Yellow, Orange, Blue, Red) */
                        // Expected shape: an object[] of exactly one element that is a
                        // List<StatusMessage> holding exactly one message; any other shape leaves
                        // both labels and tooltips unchanged.
                        object[] statusArg = newValue as object[];
                        if (statusArg != null && statusArg.Length == 1)
                        {
                            List<StatusMessage> statusMessage = statusArg[0] as List<StatusMessage>;

                            if (statusMessage != null && statusMessage.Count == 1)
                            {
                                this.labelDeviceStatus1.Text = statusMessage[0].Line1;
                                this.labelDeviceStatus2.Text = statusMessage[0].Line2;

                                /* Assigning text values to the tooltip, when text is overflowed. */
                                toolTip.SetToolTip(labelDeviceStatus1, statusMessage[0].Line1);
                                toolTip.SetToolTip(labelDeviceStatus2, statusMessage[0].Line2);
                            }
                        }
                        break;
                    case "LineStatus":
                        // Expected shape: an object[] of exactly one element that is a
                        // StatusMessage; anything else is ignored.
                        object[] linevalue = newValue as object[];
                        if (linevalue != null && linevalue.Length == 1)
                        {
                            StatusMessage genericMessage = linevalue[0] as StatusMessage;

                            if (genericMessage != null)
                            {
                                this.lblElecLineStatus1.Text = genericMessage.Line1; /* Ex: Electrical Line Status*/
                                // The bullet prefix is removed from the label text only; the
                                // tooltip below still gets the unmodified Line2. Example: a Line2
                                // of "• On clearance" shows as "On clearance".
                                this.lblElecLineStatus2.Text = genericMessage.Line2.Replace("• ", string.Empty); /* Ex: On clearance */

                                /* Assigning text values to the tooltip, when text is overflowed. */
                                toolTip.SetToolTip(lblElecLineStatus1, genericMessage.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, genericMessage.Line2);
                            }
                        }
                        break;
                    case "MotorStatus":
                        object[] motorvalue = newValue as object[];
                        if (motorvalue != null && motorvalue.Length == 1)
                        {
                            StatusMessage genericMessage = motorvalue[0] as StatusMessage;

                            if (genericMessage != null)
                            {
                                this.lblMotorStatus1.Text = genericMessage.Line1; /* Ex: 1000V DC motor line breaker */                               
                                // As for LineStatus, the bullet is removed from the label only,
                                // and the tooltip keeps the full text.
                                this.lblMotorStatus2.Text = genericMessage.Line2.Replace("• ", string.Empty); /* Ex: Switched OFF */

                                /* Assigning text values to the tooltip, when text is overflowed. */
                                toolTip.SetToolTip(lblMotorStatus1, genericMessage.Line1);
                                toolTip.SetToolTip(lblMotorStatus2, genericMessage.Line2);
                            }
                        }
                        break;
                    case "D74":
                    case "D75":
                    case "D806":
                    case "D95":
                    case "D808":
                    case "D96":
                    case "D818":
                    case "D294":
                    case "D295":
                    case "D820":
                        // Gate signals apply only when the value is a bool and the panel is
                        // online. Offline updates are ignored, not remembered, and
                        // UpdateButtonState keeps every gate grey.
                        if (newValue is bool && this.isOnline == true)
                        {
                            // true shows green_tag and false shows grey_tag; the indexer needs
                            // every case label in this group to have an entry in
                            // gateControlMapping.
                            gateControlMapping[infoId].Image = ((bool)newValue) ? Resources.green_tag : Resources.grey_tag;
                            // D74 and D75 also feed the derived images gate1_2 and gate2_2, so
                            // their last value is stored for the FORCEMODE cases to reuse.
                            if ("D74".Equals(infoId))
                            {
                                this.d74_OutPut1Cmd_Status = (bool)newValue;
                                // gate1_2 is green when force1_1 is ON, or when it is Normal and
                                // D74 was last true; otherwise it is grey. Example: Normal with
                                // D74 true gives green, Normal with D74 false gives grey, and any
                                // state other than ON or Normal gives grey whatever D74 is.
                                gate1_2.Image = this.force1_1.StateToggleButtonValue == ToggleState.ON || (this.force1_1.StateToggleButtonValue == ToggleState.Normal && this.d74_OutPut1Cmd_Status) ? Resources.green_tag : Resources.grey_tag;
                            }
                            else if ("D75".Equals(infoId))
                            {
                                this.d75_OutPut2Cmd_Status = (bool)newValue;
                                // The same rule applies to gate2_2, using force2_1 and the stored
                                // D75 value.
                                gate2_2.Image = this.force2_1.StateToggleButtonValue == ToggleState.ON || (this.force2_1.StateToggleButtonValue == ToggleState.Normal && this.d75_OutPut2Cmd_Status) ? Resources.green_tag : Resources.grey_tag;
                            }
                        }
                        break;
                    case "D88":
                        if (newValue is bool)
                        {
                            // Unlike the gate signals this is not gated by isOnline;
                            // UpdateButtonState sets it back to false when the panel goes offline.
                            powerStatus = (bool)newValue;
                            this.UpdateMotorImage();
                        }
                        break;
                    case "FORCEMODE1_1":
                        if (newValue is ToggleState && this.isOnline == true)
                        {
                            // Enum.Parse of the value's own name returns the same ToggleState, so
                            // the toggle shows exactly the reported state.
                            this.force1_1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                            // Recomputed here as well, because gate1_2 depends on both this toggle
                            // and the stored D74 value; whichever of the two updates arrives last,
                            // the image reflects both.
                            gate1_2.Image = this.force1_1.StateToggleButtonValue == ToggleState.ON || (this.force1_1.StateToggleButtonValue == ToggleState.Normal && this.d74_OutPut1Cmd_Status) ? Resources.green_tag : Resources.grey_tag;
                        }
                        break;
                    case "FORCEMODE1_2":
                        if (newValue is ToggleState && this.isOnline == true)
                        {
                            // FORCEMODE1_2, 2_2, 3_2 and 4_2 only set their toggle, since no image
                            // depends on them.
                            this.force1_2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }
                        break;
                    case "FORCEMODE2_1":
                        if (newValue is ToggleState && this.isOnline == true)
                        {
                            this.force2_1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                            // gate2_2 is recomputed from this toggle and the stored D75 value,
                            // using the same rule as gate1_2.
                            gate2_2.Image = this.force2_1.StateToggleButtonValue == ToggleState.ON || (this.force2_1.StateToggleButtonValue == ToggleState.Normal && this.d75_OutPut2Cmd_Status) ? Resources.green_tag : Resources.grey_tag;
                        }
                        break;
                    case "FORCEMODE2_2":
                        if (newValue is ToggleState && this.isOnline == true)
                        {
                            this.force2_2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }
                        break;
                    case "FORCEMODE3_2":
                        if (newValue is ToggleState && this.isOnline == true)
                        {
                            this.force3_2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }
                        break;
                    case "FORCEMODE4_2":
                        if (newValue is ToggleState && this.isOnline == true)
                        {
                            this.force4_2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }
                        break;
                    case "VoltagePresence":
                        if (newValue is bool)
                        {
                            // Not gated by isOnline: true shows ok_unselected and false shows
                            // critical.
                            pbVoltagePresense.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                        }
                        break;
                    case "DeviceFaultStatusIndication":
                        if (newValue is bool && isOnline == true)
                        {
                            // Only online updates change the visibility; offline the label keeps
                            // its last state, because UpdateButtonState does not touch it.
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                        }
                        break;
                    default:
                        // Unknown ids go back to the base, which already received this same update
                        // at the top of the method.
                        base.SetInfo(infoId, newValue);
                        break;
                }
                // Runs after every accepted update, whatever its id, so each update rebuilds any
                // enabled child panel through BuildLayout.
                this.ShowHidePanels();
            }
        }

        /// <summary>
        /// To set the AllowModification to the panel. This value can be set using a main HMI Panels
        /// </summary>
        /// <param name="allowModification">boolean value of the module.</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            // UpdateButtonState reads AllowModification, so the base call has to store the new
            // value first.
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Syncronized the staus changed.
        /// </summary>
        /// <param name="online">if set to <c>true</c> [online].</param>
        public override void SynchronizedStateChanged(bool online)
        {
            // The base call comes before UpdateButtonState, which reads isOnline; going offline
            // there resets the toggles and the indicator images.
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }

        #endregion PublicCommands

        #region PrivateCommands

        /// <summary>
        /// Shows the hide panels.
        /// </summary>
        private void ShowHidePanels()
        {
            // Visibility follows the flags exactly: only 1 shows a host panel, and 0 or any other
            // value hides it. A child panel that already exists is neither unloaded nor removed
            // when hidden.
            pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (this.motorOverheatEnable == 1)
            {
                // The child panel is created on first need and kept, so later calls reuse the same
                // instance.
                if (this.motorOverheatPanel == null)
                {
                    // The as-cast result is used without a null check, so this name must resolve
                    // to a DtmCommonPanel.
                    this.motorOverheatPanel = this.GetPanel("L002MotorOverheatPanel") as DtmCommonPanel;
                    // The child gets this panel's CLIENT_OWNER_ID and its own data source id, then
                    // is added to the host panel.
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }

                // Properties are set again on every call, so a CLIENT_OWNER_ID changed since
                // creation reaches the child before its layout is rebuilt.
                this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                // BuildLayout runs on every ShowHidePanels call while the flag is 1, which
                // includes every accepted SetInfo update.
                this.motorOverheatPanel.BuildLayout("L002");
            }

            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    // Same creation steps as the overheat panel, with its own panel name and data
                    // source id.
                    this.motorThermalCapacityPanel = this.GetPanel("L002MotorThermalCapacityPanel") as DtmCommonPanel;
                    // To have action event for child panel in the same as per the client owner of this panel
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }
                // To have action event for child panel in the same as per the client owner of this panel
                this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                // As for the overheat panel, this rebuild repeats on every call while the flag is
                // 1.
                this.motorThermalCapacityPanel.BuildLayout("L002");
            }
        }

        /// <summary>
        /// Updates the motor image.
        /// </summary>
        private void UpdateMotorImage()
        {
            // An empty or unset path, meaning no avatar status has been read yet, leaves the
            // current image in place.
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                // The path is a format string whose {0} placeholder receives SELECTED when
                // powerStatus is true and DISABLED otherwise; for example, a path of Motor_{0}.png
                // yields Motor_SELECTED.png.
                this.pbMotorStatus.Image = this.GetImageFromFile(string.Format(this.powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Updates the state of the button.
        /// </summary>
        private void UpdateButtonState()
        {
            // Using invoke required property for making UI Thread safe, since Set info is getting executed from different threads.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.UpdateButtonState();
                }));
                return;
            }
            // A toggle is enabled only when modification is allowed and the panel is online;
            // losing either condition disables all six.
            this.force2_1.Enabled = this.AllowModification && this.isOnline;
            this.force1_1.Enabled = this.AllowModification && this.isOnline;
            this.force2_2.Enabled = this.AllowModification && this.isOnline;
            this.force1_2.Enabled = this.AllowModification && this.isOnline;
            this.force3_2.Enabled = this.AllowModification && this.isOnline;
            this.force4_2.Enabled = this.AllowModification && this.isOnline;
            // Going offline resets everything that shows live data: toggles to Normal, every
            // mapped gate and both derived gates to grey, and the power flag to false.
            if (!this.isOnline)
            {
                this.force2_1.StateToggleButtonValue = ToggleState.Normal;
                this.force1_1.StateToggleButtonValue = ToggleState.Normal;
                this.force2_2.StateToggleButtonValue = ToggleState.Normal;
                this.force1_2.StateToggleButtonValue = ToggleState.Normal;
                this.force3_2.StateToggleButtonValue = ToggleState.Normal;
                this.force4_2.StateToggleButtonValue = ToggleState.Normal;

                foreach (var gateControl in gateControlMapping)
                {
                    gateControl.Value.Image = Resources.grey_tag;
                }
                // gate1_2 and gate2_2 are outside gateControlMapping, so the loop above does not
                // reach them.
                gate1_2.Image = Resources.grey_tag;
                gate2_2.Image = Resources.grey_tag;

                // Clearing powerStatus and redrawing shows the DISABLED motor image, if a path was
                // loaded. The stored D74 and D75 values are not cleared, so a FORCEMODE1_1 or
                // FORCEMODE2_1 update after reconnecting uses them until new values arrive.
                powerStatus = false;
                this.UpdateMotorImage();
            }
        }

        /// <summary>
        /// Resend output command as per the button status
        /// </summary>
        /// <param name="sender">sender as stateToggleButton</param>
        /// <param name="e">Parameters are state(ToggleState) and command(bool)</param>
        void OnForceOutput1Command_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Wired to force1_1 in InitializeComponent. The request is sent without awaiting, so
            // the click returns at once; gate1_2 is not recomputed here and changes only when
            // SetInfo later reports FORCEMODE1_1 or D74.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceOutput1Command", e.Command);
            }
        }

        /// <summary>
        /// Resend force input 1 status command as per the button status
        /// </summary>
        /// <param name="sender">sender as stateToggleButton</param>
        /// <param name="e">Parameters are state(ToggleState) and command(bool)</param>
        void OnForceInput1Status_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Wired to force1_2; the command value from the event arguments is forwarded
            // unchanged.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceInput1Status", e.Command);
            }
        }

        /// <summary>
        /// Resend output command as per the button status
        /// </summary>
        /// <param name="sender">sender as stateToggleButton</param>
        /// <param name="e">Parameters are state(ToggleState) and command(bool)</param>
        void OnForceOutput2Command_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Wired to force2_1; gate2_2 changes only when SetInfo later reports FORCEMODE2_1 or
            // D75.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceOutput2Command", e.Command);
            }
        }

        /// <summary>
        /// Resend force input 2 status command as per the button status
        /// </summary>
        /// <param name="sender">sender as stateToggleButton</param>
        /// <param name="e">Parameters are state(ToggleState) and command(bool)</param>
        void OnForceInput2Status_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Wired to force2_2; the command value from the event arguments is forwarded
            // unchanged.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceInput2Status", e.Command);
            }
        }

        /// <summary>
        /// Resend force output 1 status command as per the button status
        /// </summary>
        /// <param name="sender">sender as stateToggleButton</param>
        /// <param name="e">Parameters are state(ToggleState) and command(bool)</param>
        void OnForceOutput1Status_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Wired to force3_2; the command value from the event arguments is forwarded
            // unchanged.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceOutput1Status", e.Command);
            }
        }

        /// <summary>
        /// Resend force output 2 status command as per the button status
        /// </summary>
        /// <param name="sender">sender as stateToggleButton</param>
        /// <param name="e">Parameters are state(ToggleState) and command(bool)</param>
        void OnForceOutput2Status_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Wired to force4_2; the command value from the event arguments is forwarded
            // unchanged.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceOutput2Status", e.Command);
            }
        }

        #endregion PrivateCommands

        #region Designer

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private TableLayoutPanel tableLayoutPanel;
        private Panel panelContainer;
        private Label label9;
        private Label label10;
        private Label label2;
        private Label label7;
        private Label label1;
        /// <summary>
        /// There are twelve gate images: ten are coloured through gateControlMapping, and gate1_2
        /// and gate2_2 are derived from the force toggles together with D74 and D75.
        /// </summary>
        private PictureBox gate4_4;
        private PictureBox gate3_4;
        private PictureBox gate2_4;
        private PictureBox gate1_4;
        private PictureBox gate4_3;
        private PictureBox gate3_3;
        private PictureBox gate2_3;
        private PictureBox gate1_3;
        private PictureBox gate2_2;
        private PictureBox gate1_2;
        private PictureBox gate2_1;
        /// <summary>
        /// These four toggles and force1_1 and force2_1 make up the six force buttons;
        /// InitializeComponent wires each one's OnToggleClick to its own handler.
        /// </summary>
        private GarneVik.CustomControls.StateToggleButton force3_2;
        private GarneVik.CustomControls.StateToggleButton force4_2;
        private GarneVik.CustomControls.StateToggleButton force2_2;
        private GarneVik.CustomControls.StateToggleButton force1_2;
        private Label label6;
        private Label label5;
        /// <summary>
        /// pictureBox7 and pictureBox8 keep the green and grey tag images set in
        /// InitializeComponent; nothing else in the class changes them.
        /// </summary>
        private PictureBox pictureBox8;
        private PictureBox pictureBox7;
        private Label label8;
        private PictureBox pbVoltagePresense;
        private PictureBox gate1_1;
        private Label labelDeviceStatus2;
        private Label labelDeviceStatus1;
        private Label labelDeviceNameTag;
        private Label label4;
        private Label label3;
        private GarneVik.CustomControls.StateToggleButton force1_1;
        private GarneVik.CustomControls.StateToggleButton force2_1;
        private PictureBox pictureBox1;
        private PictureBox pictureBoxLayout;
        private Label lblMotorStatus2;
        private Label lblMotorStatus1;
        private Label lblElecLineStatus2;
        private Label lblIRMS;
        private Label lblElecLineStatus1;
        /// <summary>
        /// Its image comes only from UpdateMotorImage, once an image path has been read from the
        /// avatar status.
        /// </summary>
        private PictureBox pbMotorStatus;
        private Panel pnlMotorOverheat;
        private Panel pnlMotorThermalCapacity;
        /// <summary>
        /// Created with the components container, so Dispose releases it through components.
        /// </summary>
        private CustomToolTip toolTip;
        private Label lblDeviceFaultStatus;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip and is disposed only on the managed path; the base then
            // disposes the child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(L002AvatarStatus));
            this.tableLayoutPanel = new TableLayoutPanel();
            this.panelContainer = new Panel();
            this.lblDeviceFaultStatus = new Label();
            this.pnlMotorOverheat = new Panel();
            this.pnlMotorThermalCapacity = new Panel();
            this.lblMotorStatus2 = new Label();
            this.lblMotorStatus1 = new Label();
            this.lblElecLineStatus2 = new Label();
            this.lblIRMS = new Label();
            this.lblElecLineStatus1 = new Label();
            this.pbMotorStatus = new PictureBox();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label2 = new Label();
            this.label7 = new Label();
            this.label1 = new Label();
            this.gate4_4 = new PictureBox();
            this.gate3_4 = new PictureBox();
            this.gate2_4 = new PictureBox();
            this.gate1_4 = new PictureBox();
            this.gate4_3 = new PictureBox();
            this.gate3_3 = new PictureBox();
            this.gate2_3 = new PictureBox();
            this.gate1_3 = new PictureBox();
            this.gate2_2 = new PictureBox();
            this.gate1_2 = new PictureBox();
            this.gate2_1 = new PictureBox();
            this.force3_2 = new GarneVik.CustomControls.StateToggleButton();
            this.force4_2 = new GarneVik.CustomControls.StateToggleButton();
            this.force2_2 = new GarneVik.CustomControls.StateToggleButton();
            this.force1_2 = new GarneVik.CustomControls.StateToggleButton();
            this.label6 = new Label();
            this.label5 = new Label();
            this.pictureBox8 = new PictureBox();
            this.pictureBox7 = new PictureBox();
            this.label8 = new Label();
            this.pbVoltagePresense = new PictureBox();
            this.gate1_1 = new PictureBox();
            this.labelDeviceStatus2 = new Label();
            this.labelDeviceStatus1 = new Label();
            this.labelDeviceNameTag = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.force1_1 = new GarneVik.CustomControls.StateToggleButton();
            this.force2_1 = new GarneVik.CustomControls.StateToggleButton();
            this.pictureBox1 = new PictureBox();
            this.pictureBoxLayout = new PictureBox();
            this.toolTip = new CustomToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ((ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((ISupportInitialize)(this.gate4_4)).BeginInit();
            ((ISupportInitialize)(this.gate3_4)).BeginInit();
            ((ISupportInitialize)(this.gate2_4)).BeginInit();
            ((ISupportInitialize)(this.gate1_4)).BeginInit();
            ((ISupportInitialize)(this.gate4_3)).BeginInit();
            ((ISupportInitialize)(this.gate3_3)).BeginInit();
            ((ISupportInitialize)(this.gate2_3)).BeginInit();
            ((ISupportInitialize)(this.gate1_3)).BeginInit();
            ((ISupportInitialize)(this.gate2_2)).BeginInit();
            ((ISupportInitialize)(this.gate1_2)).BeginInit();
            ((ISupportInitialize)(this.gate2_1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((ISupportInitialize)(this.pbVoltagePresense)).BeginInit();
            ((ISupportInitialize)(this.gate1_1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxLayout)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panelContainer, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContainer.Controls.Add(this.pnlMotorOverheat);
            this.panelContainer.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContainer.Controls.Add(this.lblMotorStatus2);
            this.panelContainer.Controls.Add(this.lblMotorStatus1);
            this.panelContainer.Controls.Add(this.lblElecLineStatus2);
            this.panelContainer.Controls.Add(this.lblIRMS);
            this.panelContainer.Controls.Add(this.lblElecLineStatus1);
            this.panelContainer.Controls.Add(this.pbMotorStatus);
            this.panelContainer.Controls.Add(this.label9);
            this.panelContainer.Controls.Add(this.label10);
            this.panelContainer.Controls.Add(this.label2);
            this.panelContainer.Controls.Add(this.label7);
            this.panelContainer.Controls.Add(this.label1);
            this.panelContainer.Controls.Add(this.gate4_4);
            this.panelContainer.Controls.Add(this.gate3_4);
            this.panelContainer.Controls.Add(this.gate2_4);
            this.panelContainer.Controls.Add(this.gate1_4);
            this.panelContainer.Controls.Add(this.gate4_3);
            this.panelContainer.Controls.Add(this.gate3_3);
            this.panelContainer.Controls.Add(this.gate2_3);
            this.panelContainer.Controls.Add(this.gate1_3);
            this.panelContainer.Controls.Add(this.gate2_2);
            this.panelContainer.Controls.Add(this.gate1_2);
            this.panelContainer.Controls.Add(this.gate2_1);
            this.panelContainer.Controls.Add(this.force3_2);
            this.panelContainer.Controls.Add(this.force4_2);
            this.panelContainer.Controls.Add(this.force2_2);
            this.panelContainer.Controls.Add(this.force1_2);
            this.panelContainer.Controls.Add(this.label6);
            this.panelContainer.Controls.Add(this.label5);
            this.panelContainer.Controls.Add(this.pictureBox8);
            this.panelContainer.Controls.Add(this.pictureBox7);
            this.panelContainer.Controls.Add(this.label8);
            this.panelContainer.Controls.Add(this.pbVoltagePresense);
            this.panelContainer.Controls.Add(this.gate1_1);
            this.panelContainer.Controls.Add(this.labelDeviceStatus2);
            this.panelContainer.Controls.Add(this.labelDeviceStatus1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag);
            this.panelContainer.Controls.Add(this.label4);
            this.panelContainer.Controls.Add(this.label3);
            this.panelContainer.Controls.Add(this.force1_1);
            this.panelContainer.Controls.Add(this.force2_1);
            this.panelContainer.Controls.Add(this.pictureBox1);
            this.panelContainer.Controls.Add(this.pictureBoxLayout);
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(this.pnlMotorOverheat, "pnlMotorOverheat");
            this.pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(this.pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            this.pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(this.lblMotorStatus2, "lblMotorStatus2");
            this.lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(this.lblMotorStatus1, "lblMotorStatus1");
            this.lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(this.lblElecLineStatus2, "lblElecLineStatus2");
            this.lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // lblIRMS
            // 
            resources.ApplyResources(this.lblIRMS, "lblIRMS");
            this.lblIRMS.Name = "lblIRMS";
            // 
            // lblElecLineStatus1
            // 
            resources.ApplyResources(this.lblElecLineStatus1, "lblElecLineStatus1");
            this.lblElecLineStatus1.Name = "lblElecLineStatus1";
            // 
            // pbMotorStatus
            // 
            resources.ApplyResources(this.pbMotorStatus, "pbMotorStatus");
            this.pbMotorStatus.Name = "pbMotorStatus";
            this.pbMotorStatus.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gate4_4
            // 
            resources.ApplyResources(this.gate4_4, "gate4_4");
            this.gate4_4.Name = "gate4_4";
            this.gate4_4.TabStop = false;
            // 
            // gate3_4
            // 
            resources.ApplyResources(this.gate3_4, "gate3_4");
            this.gate3_4.Name = "gate3_4";
            this.gate3_4.TabStop = false;
            // 
            // gate2_4
            // 
            resources.ApplyResources(this.gate2_4, "gate2_4");
            this.gate2_4.Name = "gate2_4";
            this.gate2_4.TabStop = false;
            // 
            // gate1_4
            // 
            resources.ApplyResources(this.gate1_4, "gate1_4");
            this.gate1_4.Name = "gate1_4";
            this.gate1_4.TabStop = false;
            // 
            // gate4_3
            // 
            resources.ApplyResources(this.gate4_3, "gate4_3");
            this.gate4_3.Name = "gate4_3";
            this.gate4_3.TabStop = false;
            // 
            // gate3_3
            // 
            resources.ApplyResources(this.gate3_3, "gate3_3");
            this.gate3_3.Name = "gate3_3";
            this.gate3_3.TabStop = false;
            // 
            // gate2_3
            // 
            resources.ApplyResources(this.gate2_3, "gate2_3");
            this.gate2_3.Name = "gate2_3";
            this.gate2_3.TabStop = false;
            // 
            // gate1_3
            // 
            resources.ApplyResources(this.gate1_3, "gate1_3");
            this.gate1_3.Name = "gate1_3";
            this.gate1_3.TabStop = false;
            // 
            // gate2_2
            // 
            resources.ApplyResources(this.gate2_2, "gate2_2");
            this.gate2_2.Name = "gate2_2";
            this.gate2_2.TabStop = false;
            // 
            // gate1_2
            // 
            resources.ApplyResources(this.gate1_2, "gate1_2");
            this.gate1_2.Name = "gate1_2";
            this.gate1_2.TabStop = false;
            // 
            // gate2_1
            // 
            resources.ApplyResources(this.gate2_1, "gate2_1");
            this.gate2_1.Name = "gate2_1";
            this.gate2_1.TabStop = false;
            // 
            // force3_2
            // 
            resources.ApplyResources(this.force3_2, "force3_2");
            this.force3_2.ForeColor = Color.FromArgb(98, 100, 105);
            this.force3_2.Name = "force3_2";
            this.force3_2.SelectedBackColor = Color.FromArgb(61, 205, 88);
            this.force3_2.SelectedForeColor = Color.White;
            this.force3_2.StateToggleButtonValue = ToggleState.Normal;
            this.force3_2.UnSelectedBackColor = Color.White;
            this.force3_2.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            this.force3_2.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.OnForceOutput1Status_OnClick);
            // 
            // force4_2
            // 
            resources.ApplyResources(this.force4_2, "force4_2");
            this.force4_2.ForeColor = Color.FromArgb(98, 100, 105);
            this.force4_2.Name = "force4_2";
            this.force4_2.SelectedBackColor = Color.FromArgb(61, 205, 88);
            this.force4_2.SelectedForeColor = Color.White;
            this.force4_2.StateToggleButtonValue = ToggleState.Normal;
            this.force4_2.UnSelectedBackColor = Color.White;
            this.force4_2.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            this.force4_2.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.OnForceOutput2Status_OnClick);
            // 
            // force2_2
            // 
            resources.ApplyResources(this.force2_2, "force2_2");
            this.force2_2.ForeColor = Color.FromArgb(98, 100, 105);
            this.force2_2.Name = "force2_2";
            this.force2_2.SelectedBackColor = Color.FromArgb(61, 205, 88);
            this.force2_2.SelectedForeColor = Color.White;
            this.force2_2.StateToggleButtonValue = ToggleState.Normal;
            this.force2_2.UnSelectedBackColor = Color.White;
            this.force2_2.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            this.force2_2.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.OnForceInput2Status_OnClick);
            // 
            // force1_2
            // 
            resources.ApplyResources(this.force1_2, "force1_2");
            this.force1_2.ForeColor = Color.FromArgb(98, 100, 105);
            this.force1_2.Name = "force1_2";
            this.force1_2.SelectedBackColor = Color.FromArgb(61, 205, 88);
            this.force1_2.SelectedForeColor = Color.White;
            this.force1_2.StateToggleButtonValue = ToggleState.Normal;
            this.force1_2.UnSelectedBackColor = Color.White;
            this.force1_2.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            this.force1_2.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.OnForceInput1Status_OnClick);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = Resources.grey_tag;
            resources.ApplyResources(this.pictureBox8, "pictureBox8");
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = Resources.green_tag;
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // pbVoltagePresense
            // 
            this.pbVoltagePresense.Image = Resources.ok_unselected;
            resources.ApplyResources(this.pbVoltagePresense, "pbVoltagePresense");
            this.pbVoltagePresense.Name = "pbVoltagePresense";
            this.pbVoltagePresense.TabStop = false;
            // 
            // gate1_1
            // 
            resources.ApplyResources(this.gate1_1, "gate1_1");
            this.gate1_1.Name = "gate1_1";
            this.gate1_1.TabStop = false;
            // 
            // labelDeviceStatus2
            // 
            this.labelDeviceStatus2.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceStatus2, "labelDeviceStatus2");
            this.labelDeviceStatus2.Name = "labelDeviceStatus2";
            // 
            // labelDeviceStatus1
            // 
            this.labelDeviceStatus1.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceStatus1, "labelDeviceStatus1");
            this.labelDeviceStatus1.Name = "labelDeviceStatus1";
            // 
            // labelDeviceNameTag
            // 
            this.labelDeviceNameTag.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag, "labelDeviceNameTag");
            this.labelDeviceNameTag.Name = "labelDeviceNameTag";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // force1_1
            // 
            resources.ApplyResources(this.force1_1, "force1_1");
            this.force1_1.ForeColor = Color.FromArgb(98, 100, 105);
            this.force1_1.Name = "force1_1";
            this.force1_1.SelectedBackColor = Color.FromArgb(61, 205, 88);
            this.force1_1.SelectedForeColor = Color.White;
            this.force1_1.StateToggleButtonValue = ToggleState.Normal;
            this.force1_1.UnSelectedBackColor = Color.White;
            this.force1_1.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            this.force1_1.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.OnForceOutput1Command_OnClick);
            // 
            // force2_1
            // 
            resources.ApplyResources(this.force2_1, "force2_1");
            this.force2_1.ForeColor = Color.FromArgb(98, 100, 105);
            this.force2_1.Name = "force2_1";
            this.force2_1.SelectedBackColor = Color.FromArgb(61, 205, 88);
            this.force2_1.SelectedForeColor = Color.White;
            this.force2_1.StateToggleButtonValue = ToggleState.Normal;
            this.force2_1.UnSelectedBackColor = Color.White;
            this.force2_1.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            this.force2_1.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.OnForceOutput2Command_OnClick);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Resources.L002;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBoxLayout
            // 
            resources.ApplyResources(this.pictureBoxLayout, "pictureBoxLayout");
            this.pictureBoxLayout.Name = "pictureBoxLayout";
            this.pictureBoxLayout.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // L002AvatarStatus
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "L002AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            ((ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((ISupportInitialize)(this.gate4_4)).EndInit();
            ((ISupportInitialize)(this.gate3_4)).EndInit();
            ((ISupportInitialize)(this.gate2_4)).EndInit();
            ((ISupportInitialize)(this.gate1_4)).EndInit();
            ((ISupportInitialize)(this.gate4_3)).EndInit();
            ((ISupportInitialize)(this.gate3_3)).EndInit();
            ((ISupportInitialize)(this.gate2_3)).EndInit();
            ((ISupportInitialize)(this.gate1_3)).EndInit();
            ((ISupportInitialize)(this.gate2_2)).EndInit();
            ((ISupportInitialize)(this.gate1_2)).EndInit();
            ((ISupportInitialize)(this.gate2_1)).EndInit();
            ((ISupportInitialize)(this.pictureBox8)).EndInit();
            ((ISupportInitialize)(this.pictureBox7)).EndInit();
            ((ISupportInitialize)(this.pbVoltagePresense)).EndInit();
            ((ISupportInitialize)(this.gate1_1)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBoxLayout)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}

/*
 * Shows a diagnostic status panel for a drive: two device name tags and status lines, line and
 * motor status text, a current reading, a set of gate indicator images and four force toggle
 * buttons. Data arrives through SetInfo as id/value pairs, which are marshalled to the UI thread
 * and switched on id to update labels, tooltips and images. Toggle clicks go the other way and are
 * sent as action requests through hmiPresenter. BuildLayout reads the initial settings and embeds
 * child panels: a PVStatus panel always, and the motor overheat and thermal capacity panels only
 * when their enable values are 1. Unload and DestroyLayout pass down to those children. The online
 * state and the modification right decide whether the toggles are enabled; going offline resets
 * the toggles and the gate images.
 */
namespace DtmCommonPanels.Diagnostics
{
    using GarneVik.CustomControls;
    using GarneVik.src.CustomControls;
    using DtmCommonPanels.Common;
    using DtmCommonPanels.Properties;
    using DtmCommonShared.Diagnostics;
    using GUILibraryInterfaces.BaseClassContainer;
    using GUILibraryInterfaces.Common.PropertyModel;
    using GUILibraryInterfaces.FunctionalPanel;
    using GUILibraryInterfaces.UIPresenter;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Avatar Diagnostic Status
    /// </summary>
    public partial class A007AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// The motor overheat panel
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;

        /// <summary>
        /// The motor thermal capacity panel
        /// </summary>
        private DtmCommonPanel motorThermalCapacityPanel;

        /// <summary>
        /// The power status maintenance
        /// </summary>
        private DtmCommonPanel pvStatusPanel;

        /// <summary>
        /// The motor overheat enable
        /// </summary>
        private ushort motorOverheatEnable;

        /// <summary>
        /// The motor thermal capcity enable
        /// </summary>
        private ushort motorThermalCapcityEnable;

        /// <summary>
        /// device NameTag controls to track 
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// The power status image file path
        /// </summary>
        private string powerStatusImageFilePath;

        /// <summary>
        /// The power status
        /// </summary>
        private bool powerStatus;

        /// <summary>
        /// The d fwd run cmd status
        /// </summary>
        private bool d70_RunFwdCmd_Status;

        /// <summary>
        /// The d rev run cmd status
        /// </summary>
        private bool d71_RunRevCmd_Status;
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="A007AvatarStatus" /> class.
        /// </summary>
        public A007AvatarStatus()
        {
            // InitializeComponent must run first, because the list below holds the name tag labels
            // it creates; before that call they are null.
            this.InitializeComponent();
            // The NameTag case of SetInfo searches this list, matching each label's Tag, which
            // BuildLayout sets to a device PMId.
            this.deviceNameTagControls = new List<Label>() { this.labelDeviceNameTag1, this.labelDeviceNameTag2 };
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Builds the layout.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void BuildLayout(string context)
        {
            // The base layout runs first; everything below reads hmiPresenter and GetPanel.
            base.BuildLayout(context);

            // Without a presenter the enable values stay 0, so ShowHidePanels at the end hides
            // both motor panels.
            if (this.hmiPresenter != null)
            {
                // GetInfo must return a boxed ushort for these two ids; unboxing any other type,
                // or null, throws.
                this.motorOverheatEnable = (ushort)this.hmiPresenter.GetInfo("MotorOverheat");
                this.motorThermalCapcityEnable = (ushort)this.hmiPresenter.GetInfo("MotorThermalCapacity");
                // The "as" cast gives null when the value is not an AvatarStatus, and the block is
                // then skipped.
                var status = this.hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (status != null)
                {
                    // The path is a format template that UpdateMotorImage fills with "SELECTED" or
                    // "DISABLED".
                    this.powerStatusImageFilePath = status.AvatarImageFilePath;
                    this.UpdateMotorImage();
                    // Name tags are set only when exactly three devices are listed. Entries 1 and
                    // 2 feed the two labels and entry 0 is not shown. Each label's Tag keeps the
                    // PMId so that later NameTag updates can find it.
                    if (status.Devices.Count == 3)
                    {
                        this.labelDeviceNameTag1.Text = status.Devices[1].NameTag;
                        this.labelDeviceNameTag1.Tag = status.Devices[1].PMId;
                        this.labelDeviceNameTag2.Text = status.Devices[2].NameTag;
                        this.labelDeviceNameTag2.Tag = status.Devices[2].PMId;
                    }
                }
            }

            //add Power status  maintenance
            this.pvStatusPanel = this.GetPanel("PVStatusPanel") as PVStatus;

            // The result is null when GetPanel returns nothing or something that is not a
            // PVStatus, and then no panel is embedded.
            if (this.pvStatusPanel != null)
            {
                // The child gets this panel's owner id before its layout is built, so it is set
                // when BuildLayout runs.
                this.pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), isSourceId: true);
                // The child is placed at a fixed point inside panel1, the lower cell of the table
                // layout.
                this.pvStatusPanel.Location = new System.Drawing.Point(284, 2);
                this.panel1.Controls.Add(this.pvStatusPanel);
                this.pvStatusPanel.BuildLayout(string.Empty);
            }

            // Shows or hides the motor panels from the enable values read above; it creates and
            // builds them the first time one is enabled.
            this.ShowHidePanels();
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public override void Unload()
        {
            // Only child panels that were actually created are unloaded. The motor panels are
            // created lazily in ShowHidePanels and can still be null here.
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.Unload();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.Unload();
            }

            if (this.pvStatusPanel != null)
            {
                this.pvStatusPanel.Unload();
            }

            // Children are unloaded before the base panel.
            base.Unload();
        }

        /// <summary>
        /// Destroys this screen layout
        /// </summary>
        public override void DestroyLayout()
        {
            // Same null guards as Unload; each created child destroys its layout before the base
            // does.
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.DestroyLayout();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.DestroyLayout();
            }

            if (this.pvStatusPanel != null)
            {
                this.pvStatusPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        /// <summary>
        /// Sets the information.
        /// </summary>
        /// <param name="infoId">The information identifier.</param>
        /// <param name="newValue">The new value.</param>
        public override void SetInfo(string infoId, object newValue)
        {
            // The base handler sees every id before the local switch, including when this call
            // comes from a worker thread.
            base.SetInfo(infoId, newValue);
            // Calls from a non-UI thread are queued onto the UI thread with BeginInvoke and return
            // at once, and the queued call runs this method again from the start.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => { this.SetInfo(infoId, newValue); }));
            }
            else
            {
                // Updates are dropped while the control has no window handle, when the id is null
                // or empty, or when the value is null.
                if (this.IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null && this.IsHandleCreated)
                {
                    switch (infoId)
                    {
                        // Only a value of exactly 1 shows the panel; ShowHidePanels treats 0, 2 or
                        // any other number as hidden. The value must be a boxed ushort or the cast
                        // throws.
                        case "MotorOverheat":
                            this.motorOverheatEnable = (ushort)newValue;
                            this.ShowHidePanels();
                            break;

                        case "MotorThermalCapacity":
                            this.motorThermalCapcityEnable = (ushort)newValue;
                            this.ShowHidePanels();
                            break;
                        // The label is chosen by matching its Tag to the device PMId with
                        // object.Equals, so boxed ids that are equal by value match. A device with
                        // no matching label is ignored.
                        case "NameTag":
                            if (newValue is Device device)
                            {
                                Label label = this.deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, device.PMId));
                                if (label != null)
                                {
                                    label.Text = device.NameTag;
                                }
                            }

                            break;

                        // The value's ToString result is shown as the current reading with no
                        // formatting.
                        case "D58":
                            this.lblIRMS.Text = newValue.ToString();
                            break;

                        // The value must be an object[] of length 1 that wraps a
                        // List<StatusMessage> of exactly two entries. Entry 0 fills the device 1
                        // lines and entry 1 the device 2 lines. Any other shape leaves the labels
                        // as they were.
                        case "DeviceStatus":
                            // device line status
                            if (newValue is object[] result && result.Length == 1 && result[0] is List<StatusMessage> status && status.Count == 2)
                            {
                                this.device1Status1.Text = status[0].Line1;
                                this.device1Status2.Text = status[0].Line2;
                                // Tooltips repeat the full text because these labels use
                                // AutoEllipsis and may cut it short.
                                this.toolTip.SetToolTip(this.device1Status1, status[0].Line1);
                                this.toolTip.SetToolTip(this.device1Status2, status[0].Line2);

                                this.device2Status1.Text = status[1].Line1;
                                this.device2Status2.Text = status[1].Line2;

                                this.toolTip.SetToolTip(this.device2Status1, status[1].Line1);
                                this.toolTip.SetToolTip(this.device2Status2, status[1].Line2);
                            }

                            break;
                        case "LineStatus":

                            // update DC-Link
                            if (newValue is object[] resultD && resultD.Length == 1 && resultD[0] is StatusMessage dcLink)
                            {
                                this.lblElecLineStatus1.Text = dcLink.Line1;
                                // The label drops every "• " prefix, so "• Fault" is shown as
                                // "Fault", while the tooltip below keeps the original text.
                                this.lblElecLineStatus2.Text = dcLink.Line2.Replace("• ", string.Empty);

                                this.toolTip.SetToolTip(this.lblElecLineStatus1, dcLink.Line1);
                                this.toolTip.SetToolTip(this.lblElecLineStatus2, dcLink.Line2);
                            }
                            break;
                        case "MotorStatus":

                            // update motor
                            if (newValue is object[] resultM && resultM.Length == 1 && resultM[0] is StatusMessage motorStatus)
                            {
                                this.lblMotorStatus1.Text = motorStatus.Line1;
                                this.lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);

                                this.toolTip.SetToolTip(this.lblMotorStatus1, motorStatus.Line1);
                                this.toolTip.SetToolTip(this.lblMotorStatus2, motorStatus.Line2);
                            }
                            break;
                        #region G series inputs
                        case "D70":
                            // Gate updates are ignored while offline, so the grey images that
                            // UpdateButtonState sets when going offline stay in place.
                            if (newValue is bool && this.isOnline)
                            {
                                // The input is kept because FORCEMODE1 also needs it to recompute
                                // gate2.
                                this.d70_RunFwdCmd_Status = (bool)newValue;
                                this.gate1.Image = this.d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag;
                                // the GATE 2 can change from toggle change and also from inputs
                                this.gate2.Image = this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON ? Resources.green_tag : (this.stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO && this.d70_RunFwdCmd_Status) ? Resources.green_tag : Resources.grey_tag;
                            }

                            break;

                        case "D71":
                            if (newValue is bool && this.isOnline)
                            {
                                // The reverse input is kept so that FORCEMODE3 can recompute
                                // gate6.
                                this.d71_RunRevCmd_Status = (bool)newValue;
                                this.gate5.Image = this.d71_RunRevCmd_Status ? Resources.green_tag : Resources.grey_tag;
                                // the GATE 6 can change from toggle change and also from inputs
                                this.gate6.Image = this.stateToggleButton3.StateToggleButtonValue == ToggleState.ON ? Resources.green_tag : (this.stateToggleButton3.StateToggleButtonValue == ToggleState.AUTO && this.d71_RunRevCmd_Status) ? Resources.green_tag : Resources.grey_tag;
                            }
                            break;

                        case "D770":
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate3.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                            }

                            break;

                        case "D877":
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate7.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                                
                            }
                            break;

                        case "D84":
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate4.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;                                
                            }
                            break;

                        case "D90":
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate8.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;                                
                            }
                            break;

                        case "D88":
                            // Unlike the gate cases there is no online check, so the motor image
                            // follows this value even while offline.
                            if (newValue is bool)
                            {   
                                this.powerStatus = (bool)newValue;
                                // UpdateMotorImage swaps the motor picture between its "SELECTED"
                                // and "DISABLED" forms.
                                this.UpdateMotorImage();
                                
                            }
                            break;

                        case "FORCEMODE1":  //FORCEFORWARD

                            if (newValue is ToggleState && this.isOnline)
                            {
                                // The value is already a ToggleState; Enum.Parse of its name gives
                                // the same member back.
                                this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // the GATE 2 can change from toggle change and also from inputs
                                this.gate2.Image = this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON ? Resources.green_tag : (this.stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO && this.d70_RunFwdCmd_Status) ? Resources.green_tag : Resources.grey_tag;
                            }

                            break;

                        case "FORCEMODE2":

                            if (newValue is ToggleState && this.isOnline)
                            {
                                // Toggles 2 and 4 only change their displayed state; no gate
                                // depends on them.
                                this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;

                        case "FORCEMODE3":  //FORCEREVERSE

                            if (newValue is ToggleState && this.isOnline)
                            {
                                this.stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // the GATE 6 can change from toggle change and also from inputs
                                this.gate6.Image = this.stateToggleButton3.StateToggleButtonValue == ToggleState.ON ? Resources.green_tag : (this.stateToggleButton3.StateToggleButtonValue == ToggleState.AUTO && this.d71_RunRevCmd_Status) ? Resources.green_tag : Resources.grey_tag;
                            }

                            break;

                        case "FORCEMODE4":

                            if (newValue is ToggleState && this.isOnline)
                            {
                                this.stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;
                        #endregion G series inputs
                        case "VoltagePresence":
                            // No online check here: a true value shows the normal device image and
                            // a false value shows the critical image.
                            if (newValue is bool)
                            {
                                this.deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                            }
                            break;

                        case "D1042":
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate10.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;                                
                            }
                            break;
                        case "D1043":
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate9.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;                                
                            }
                            break;

                        case "DeviceFaultStatusIndication":
                            if (newValue is bool && this.isOnline)
                            {
                                // The red fault label is shown only while the value is true.
                                this.lblDeviceFaultStatus.Visible = (bool)newValue;
                            }
                            break;

                        default:
                            // Ids not handled above go to the base implementation.
                            base.SetInfo(infoId, newValue);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the allow modification value.
        /// </summary>
        /// <param name="allowModification">If set to <c>true</c> [allow modification].</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            // The base runs first; UpdateButtonState then reads AllowModification and isOnline as
            // they stand afterwards.
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Synchronizeds the state changed.
        /// </summary>
        /// <param name="online">If set to <c>true</c> [online].</param>
        public override void SynchronizedStateChanged(bool online)
        {
            // Same order as SetAllowModificationValue: the base handler runs, then the buttons are
            // refreshed.
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Shows the hide panels.
        /// </summary>
        private void ShowHidePanels()
        {
            // The containers are shown only when the enable value is exactly 1. Turning a value
            // off hides its container but leaves any child panel in place.
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (this.motorOverheatEnable == 1)
            {
                // The child is fetched and attached only once. Later calls set its owner and data
                // source ids again and rebuild its layout, so each MotorOverheat update with value
                // 1 rebuilds the panel.
                if (this.motorOverheatPanel == null)
                {
                    // If GetPanel returns nothing, the field stays null and the next call tries
                    // again; the null-conditional call below skips the build.
                    this.motorOverheatPanel = this.GetPanel("A007MotorOverheatPanel") as DtmCommonPanel;
                    if (this.motorOverheatPanel != null)
                    {
                        this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), isSourceId: true);
                        this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", isSourceId: true);
                        this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                    }
                }
                else
                {
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), isSourceId: true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", isSourceId: true);
                }

                this.motorOverheatPanel?.BuildLayout(string.Empty);
            }

            // Same lazy creation and rebuild as the overheat panel, using the thermal capacity
            // source id.
            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    this.motorThermalCapacityPanel = this.GetPanel("A007MotorThermalCapacityPanel") as DtmCommonPanel;
                    if (this.motorThermalCapacityPanel != null)
                    {
                        this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), isSourceId: true);
                        this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", isSourceId: true);
                        this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                    }
                }
                else
                {
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), isSourceId: true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", isSourceId: true);
                }

                this.motorThermalCapacityPanel?.BuildLayout(string.Empty);
            }
        }

        /// <summary>
        /// Updates the motor image.
        /// </summary>
        private void UpdateMotorImage()
        {
            // Without a template path, taken from the avatar status in BuildLayout, the image is
            // left unchanged.
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                // The template's {0} becomes the state name; for example a template
                // "motor_{0}.png" with powerStatus true gives "motor_SELECTED.png".
                this.pbMotorStatus.Image = this.GetImageFromFile(string.Format(this.powerStatusImageFilePath, this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Updates the button state.
        /// </summary>
        private void UpdateButtonState()
        {
            // This can be called off the UI thread through the state-change overrides, so it
            // re-queues itself on the UI thread and returns.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => { this.UpdateButtonState(); }));
                return;
            }
            // A toggle can be clicked only when modification is allowed and the panel is online;
            // if either is false, all four are disabled.
            this.stateToggleButton1.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton2.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton3.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton4.Enabled = this.AllowModification && this.isOnline;
            // Going offline resets the display: toggles return to AUTO, all ten gates turn grey
            // and the power flag is cleared. The gate cases of SetInfo ignore offline updates, so
            // this state holds until the panel is online again.
            if (!this.isOnline)
            {
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton3.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton4.StateToggleButtonValue = ToggleState.AUTO;
                this.gate1.Image = Resources.grey_tag;
                this.gate2.Image = Resources.grey_tag;
                this.gate3.Image = Resources.grey_tag;
                this.gate4.Image = Resources.grey_tag;
                this.gate5.Image = Resources.grey_tag;
                this.gate6.Image = Resources.grey_tag;
                this.gate7.Image = Resources.grey_tag;
                this.gate8.Image = Resources.grey_tag;
                this.gate9.Image = Resources.grey_tag;
                this.gate10.Image = Resources.grey_tag;
                this.powerStatus = false;
                this.UpdateMotorImage();
            }
        }

        /// <summary>
        /// Handles the OnToggleClick event of the stateToggleButton1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs" /> instance containing the event data.</param>
        private void stateToggleButton1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            // A null event argument sends nothing; otherwise the command carried by the event goes
            // out as an async request through hmiPresenter, with no wait for the result.
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnToggleClick event of the stateToggleButton2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void stateToggleButton2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 2 uses its own action name, so the panel receives its state back through
                // FORCEMODE2 independently of toggle 1.
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnToggleClick event of the stateToggleButton3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void stateToggleButton3_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Same pattern as toggle 1, for the reverse command action.
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnToggleClick event of the stateToggleButton4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void stateToggleButton4_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Same pattern as toggle 2, for the reverse status action.
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseStatus", e.Command);
            }
        }
        #endregion Private Methods
    }
}

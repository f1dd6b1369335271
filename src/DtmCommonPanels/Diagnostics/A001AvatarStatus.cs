/*
 * Shows a diagnostic status panel whose labels, green or grey tag images, toggle buttons and
 * embedded child panels follow values pushed in by string id. BuildLayout reads the first settings
 * from hmiPresenter, fills the device name label and motor image, and attaches the PV status,
 * predictive alarms and optional motor child panels. After that, SetInfo moves each update onto
 * the UI thread and routes it by id to the controls it drives. The last D70, D1103 and D1104
 * values are stored so that a later FORCEMODE change can recompute its gate image. Clicks on the
 * four toggle buttons go back to the presenter as action requests, and UpdateButtonState enables
 * or resets the buttons as the permission and online state change.
 */
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarneVik.src.CustomControls;
using GarneVik.CustomControls;
using GUILibraryInterfaces.FunctionalPanel;

namespace DtmCommonPanels.Diagnostics
{
	public class A001AvatarStatus : DtmCommonPanel
	{
		#region Definitions

		/// <summary>
		/// Created lazily by ShowHidePanels the first time MotorOverheat equals 1, and kept after
		/// that. While null, Unload and DestroyLayout skip it.
		/// </summary>
		private DtmCommonPanel motorOverheatPanel;
		/// <summary>
		/// Created lazily by ShowHidePanels the first time MotorThermalCapacity equals 1, and kept
		/// after that. While null, Unload and DestroyLayout skip it.
		/// </summary>
		private DtmCommonPanel motorThermalCapacityPanel;
		/// <summary>
		/// Set in BuildLayout only when GetPanel returns a PVStatus. It is placed at the left of
		/// panel1.
		/// </summary>
		private DtmCommonPanel pvStatusPanel;
		/// <summary>
		/// Set in BuildLayout only when GetPanel returns a PredictiveAlarmsStatus. It is placed at
		/// x = 500 in panel1.
		/// </summary>
		private DtmCommonPanel predictiveAlarmsPanel;

	    /// <summary>
	    /// Only the value 1 shows the motor overheat area. Any other value, such as 0 or 2, hides
	    /// it.
	    /// </summary>
	    private ushort motorOverheatEnable;
	    /// <summary>
	    /// Only the value 1 shows the thermal capacity area, in the same way as
	    /// motorOverheatEnable.
	    /// </summary>
	    private ushort motorThermalCapcityEnable;
	    /// <summary>
	    /// Labels that NameTag updates can rename. A label is found by comparing its Tag with the
	    /// PMId of the incoming device.
	    /// </summary>
	    private List<Label> deviceNameTagControls;

	    /// <summary>
	    /// Format string with a {0} placeholder that UpdateMotorImage fills with SELECTED or
	    /// DISABLED. While it is null or empty, the motor image is never changed.
	    /// </summary>
	    string powerStatusImageFilePath;
	    /// <summary>
	    /// Last D88 value. UpdateButtonState sets it to false whenever the panel goes offline.
	    /// </summary>
	    bool powerStatus;
        /// <summary>
        /// Last D70 value, kept so that a FORCEMODE1 change can recompute gate2 without a fresh D70
        /// update.
        /// </summary>
        bool d70_RunFwdCmd_Status;
        /// <summary>
        /// Last D1103 value, which FORCEMODE3 combines with the toggle state to set gate6.
        /// </summary>
        bool d1103_PVControlInput0_Status;
        /// <summary>
        /// Last D1104 value, which FORCEMODE4 combines with the toggle state to set gate9.
        /// </summary>
        bool d1104_PVControlInput1_Status;
        #endregion

        #region Constructor

        public A001AvatarStatus()
		{
			
			InitializeComponent();
            // The list must be filled after InitializeComponent, because labelDeviceNameTag3 is
            // created there. It holds that one label.
            this.deviceNameTagControls = new List<Label> { this.labelDeviceNameTag3 };
		}
		#endregion 
		
		public override void BuildLayout(string context)
		{ 
			// The base is built first, so hmiPresenter and the panel properties read below are
			// available.
			base.BuildLayout(context);
			// Without a presenter, the enable flags stay 0 and no avatar is read. ShowHidePanels
			// then hides both motor areas.
			if (hmiPresenter != null)
			{
			    // The info values are unboxed with (ushort), so the presenter must return boxed
			    // ushort values. Any other boxed type throws InvalidCastException.
			    motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");
                // When the info is missing or is not an AvatarStatus, the image path and the name
                // tag stay unset.
                AvatarStatus avatar = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
				if (avatar != null)
                {
                    this.powerStatusImageFilePath = avatar.AvatarImageFilePath;
                    // This runs with powerStatus still false, so the first image uses the DISABLED
                    // variant of the path.
                    UpdateMotorImage();
                    // Only a list of exactly two devices fills the label, and it takes the second
                    // entry. Setting Tag to its PMId is what lets later NameTag updates find this
                    // label.
                    if (avatar.Devices.Count == 2)
                    {
                        this.labelDeviceNameTag3.Text = avatar.Devices[1].NameTag;
                        this.labelDeviceNameTag3.Tag = avatar.Devices[1].PMId;
                    }
				}
			}
		    // The 'as' cast means a panel of any other type leaves the field null, and the whole
		    // block is skipped.
		    pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
		    if (pvStatusPanel != null)
		    {
		        // The child receives this panel's CLIENT_OWNER_ID before its own BuildLayout runs,
		        // so it can use that value while building.
		        pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
		        pvStatusPanel.Location = new System.Drawing.Point(5, 2);
                this.panel1.Controls.Add(pvStatusPanel);
		        pvStatusPanel.BuildLayout(string.Empty);
		    }
            
            
            // Handled the same way as the PV status panel, but placed further right in the same
            // container.
            predictiveAlarmsPanel = GetPanel("PredictiveAlarmsStatusPanel") as PredictiveAlarmsStatus;
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                predictiveAlarmsPanel.Location = new System.Drawing.Point(500, 2);
                this.panel1.Controls.Add(predictiveAlarmsPanel);
                predictiveAlarmsPanel.BuildLayout(string.Empty);
            }

            // Runs after both enable flags have been read, so the optional motor panels reflect
            // the presenter's starting values.
            ShowHidePanels();
		}

        /// <summary>
        /// Child panels are unloaded before this panel. Any child that was never created is
        /// skipped.
        /// </summary>
        public override void Unload()
        {
          if (motorOverheatPanel != null)
          {
            motorOverheatPanel.Unload();
          }
          if (motorThermalCapacityPanel != null)
          {
            motorThermalCapacityPanel.Unload();
          }
            if (pvStatusPanel != null)
            {
                pvStatusPanel.Unload();
            }

            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.Unload();
            }
            base.Unload();
        }

        /// <summary>
        /// Tears down child layouts first, in the same order as Unload, and then the base layout.
        /// </summary>
        public override void DestroyLayout()
        {
          if (motorOverheatPanel != null)
          {
            motorOverheatPanel.DestroyLayout();
          }
          if (motorThermalCapacityPanel != null)
          {
            motorThermalCapacityPanel.DestroyLayout();
          }
            if (pvStatusPanel != null)
            {
                pvStatusPanel.DestroyLayout();
            }
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.DestroyLayout();
            }
            base.DestroyLayout();
        }
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Calls from another thread are posted back to the UI thread with BeginInvoke, and
            // this call returns at once. The posted call then runs the rest of the method on the
            // UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));
                return;
            }
            // Updates that arrive before the window handle exists, or that have an empty id or a
            // null value, are dropped without effect.
            if (IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null && this.IsHandleCreated)
            {
                switch (infoId)
                {
                    case "MotorOverheat":
                        // Same unboxing rule as in BuildLayout. Changing the flag immediately
                        // shows or hides the area and may create the child panel.
                        this.motorOverheatEnable = (ushort) newValue;
                        this.ShowHidePanels();
                        break;

                    case "MotorThermalCapacity":
                        this.motorThermalCapcityEnable = (ushort) newValue;
                        this.ShowHidePanels();
                        break;

                    // Renames only a label whose Tag equals the device's PMId. When BuildLayout
                    // did not see exactly two devices, the label has no Tag to match.
                    case "NameTag":
                        Device device = newValue as Device;
                        if (device != null)
                        {
                            Label label = this.deviceNameTagControls.FirstOrDefault(control =>
                                Equals(control.Tag, device.PMId));
                            if (label != null)
                            {
                                label.Text = device.NameTag;
                            }
                        }
                        break;

                    case "D58":
                        // The value is shown through ToString without any formatting.
                        this.lblIRMS.Text = newValue?.ToString();
                        break;

                    // Expects an object array holding exactly one List<StatusMessage> with exactly
                    // one message. Any other shape leaves the labels unchanged.
                    case "DeviceStatus":
                        object[] deviceStatusData = newValue as object[];
                        if (deviceStatusData != null)
                        {
                            if (deviceStatusData.Length == 1)
                            {
                                var deviceStatus = deviceStatusData[0] as List<StatusMessage>;
                                if (deviceStatus != null)
                                {
                                    if (deviceStatus.Count == 1)
                                    {
                                        // The same text also goes into the tooltips, so a line
                                        // that AutoEllipsis cuts short can still be read in full
                                        // on hover.
                                        device1Status1.Text = deviceStatus[0].Line1;
                                        device1Status2.Text = deviceStatus[0].Line2;
                                        toolTip.SetToolTip(device1Status1, deviceStatus[0].Line1);
                                        toolTip.SetToolTip(device1Status2, deviceStatus[0].Line2);
                                    }
                                }

                            }

                        }
                        break;

                    // Expects an object array with exactly one StatusMessage in it.
                    case "LineStatus":
                        object[] elecLineStatusData = newValue as object[];
                        if (elecLineStatusData != null)
                        {
                            if (elecLineStatusData.Length == 1)
                            {
                                var lineStatus = elecLineStatusData[0] as StatusMessage;
                                if (lineStatus != null)
                                {
                                    lblElecLineStatus1.Text = lineStatus.Line1;
                                    // The bullet and space are removed only from the label text.
                                    // The tooltip keeps the original Line2, for example "• Fault"
                                    // is shown as "Fault" but its tooltip reads "• Fault".
                                    lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblElecLineStatus1, lineStatus.Line1);
                                    toolTip.SetToolTip(lblElecLineStatus2, lineStatus.Line2);
                                }
                            }
                        }
                        break;

                    // Uses the same shape and bullet handling as LineStatus, applied to the motor
                    // labels.
                    case "MotorStatus":
                        object[] motorStatusData = newValue as object[];
                        if (motorStatusData != null)
                        {
                            if (motorStatusData.Length == 1)
                            {
                                var motorStatus = motorStatusData[0] as StatusMessage;
                                if (motorStatus != null)
                                {
                                    lblMotorStatus1.Text = motorStatus.Line1;
                                    lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblMotorStatus1, motorStatus.Line1);
                                    toolTip.SetToolTip(lblMotorStatus2, motorStatus.Line2);
                                }
                            }
                        }
                        break;
                    case ("D70"):
                        // Gate updates are applied only while online, so the grey tags set by
                        // UpdateButtonState on going offline are not overwritten.
                        if (newValue is bool && isOnline)
                        {
                            this.d70_RunFwdCmd_Status = (bool) newValue;
                            // gate1 shows the raw D70 value. gate2 is green when toggle 1 is
                            // Enable, or when it is Neutral and D70 is true. Every other
                            // combination is grey, for example Neutral with D70 false.
                            gate1.Image = this.d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            this.gate2.Image = (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Enable)
                                ? Properties.Resources.green_tag
                                : (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Neutral &&
                                   this.d70_RunFwdCmd_Status) ? Properties.Resources.green_tag
                                : Properties.Resources.grey_tag;
                        }
                        break;
                    case ("D1100"):
                        if (newValue is bool && isOnline)
                            gate5.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("D1102"):
                        if (newValue is bool && isOnline)
                            gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("D1103"):
                        if (newValue is bool && isOnline)
                        {
                            // The value is stored even though only gate6 uses it, so that
                            // FORCEMODE3 can apply the same rule later.
                            this.d1103_PVControlInput0_Status = (bool) newValue;
                            gate6.Image = this.stateToggleButton3.StateToggleButtonValue == ToggleState.Enable ? Properties.Resources.green_tag
                                : (this.stateToggleButton3.StateToggleButtonValue == ToggleState.Neutral &&
                                   this.d1103_PVControlInput0_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }
                        break;
                    case ("D1104"):
                        if (newValue is bool && isOnline)
                        {
                            // gate9 follows the same rule as gate6, combining toggle 4 with the
                            // stored D1104 value.
                            this.d1104_PVControlInput1_Status = (bool) newValue;
                            gate9.Image = this.stateToggleButton4.StateToggleButtonValue == ToggleState.Enable ? Properties.Resources.green_tag
                                : (this.stateToggleButton4.StateToggleButtonValue == ToggleState.Neutral &&
                                   this.d1104_PVControlInput1_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;}
                        break;
                    case ("D770"):
                        if (newValue is bool && isOnline)
                            gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("D84"):
                        if (newValue is bool && isOnline)
                            gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("D88"):
                        // Unlike the gate ids, D88 is accepted while offline too, and it redraws
                        // the motor image with the new state.
                        if (newValue is bool)
                        {
                            this.powerStatus = (bool)newValue;
                            this.UpdateMotorImage();
                        }
                        break;
                    case ("D1085"):
                        if (newValue != null)
                        {
                            // The exact text Hide_PV_Control_Input0 hides the six controls of that
                            // input. Any other text shows them again and becomes the label after
                            // From_Text, for example From_Text + " " + "X1".
                            if ("Hide_PV_Control_Input0".Equals(newValue.ToString()))
                            {
                                this.lblPVSwitchD1085.Visible = false;
                                this.stateToggleButton3.Visible = false;
                                this.gate5.Visible = false;
                                this.gate6.Visible = false;
                                this.labelForward1.Visible = false;
                                this.pictureBox2.Visible = false;

                            }
                            else
                            {
                                this.lblPVSwitchD1085.Visible = true;
                                this.stateToggleButton3.Visible = true;
                                this.gate5.Visible = true;
                                this.gate6.Visible = true;
                                this.labelForward1.Visible = true;
                                this.pictureBox2.Visible = true;
                                this.lblPVSwitchD1085.Text = Properties.Resources.From_Text + " " + newValue.ToString();
                            }
                        }

                        break;
                    case ("D1086"):
                        if (newValue != null)
                        {
                            // Works like D1085, but for the second input's controls and the
                            // Hide_PV_Control_Input1 text.
                            if ("Hide_PV_Control_Input1".Equals(newValue.ToString()))
                            {
                                this.lblPVSwitchD1086.Visible = false;
                                this.stateToggleButton4.Visible = false;
                                this.gate8.Visible = false;
                                this.gate9.Visible = false;
                                this.label4.Visible = false;
                                this.pictureBox3.Visible = false;

                            }
                            else
                            {
                                this.lblPVSwitchD1086.Visible = true;
                                this.stateToggleButton4.Visible = true;
                                this.gate8.Visible = true;
                                this.gate9.Visible = true;
                                this.label4.Visible = true;
                                this.pictureBox3.Visible = true;
                                this.lblPVSwitchD1086.Text = Properties.Resources.From_Text + " " + newValue.ToString();
                            }
                        }
                        break;
                    case ("FORCEMODE1"):
                        // Enum.Parse of the value's own ToString turns it back into the same
                        // ToggleState. The gate2 rule matches the one in D70, so the image follows
                        // the toggle at once.
                        if (newValue is DtmCommonShared.Diagnostics.ToggleState && isOnline)
                        {

                            this.stateToggleButton1.StateToggleButtonValue =
                                (ToggleState) (Enum.Parse(typeof(ToggleState), newValue.ToString()));
                        this.gate2.Image = (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Enable)?  Properties.Resources.green_tag : 
                                           (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Neutral && this.d70_RunFwdCmd_Status ) ? Properties.Resources.green_tag:  Properties.Resources.grey_tag;
                    }
                        break;

                    // Only the toggle is updated here, because no gate image depends on toggle 2.
                    case ("FORCEMODE2"):
                        if (newValue is DtmCommonShared.Diagnostics.ToggleState && isOnline)
                        {
                            this.stateToggleButton2.StateToggleButtonValue =
                                (ToggleState) (Enum.Parse(typeof(ToggleState), newValue.ToString()));
                        }
                        break;

                    case ("FORCEMODE3"):
                        if (newValue is ToggleState && isOnline)
                        {

                            this.stateToggleButton3.StateToggleButtonValue =
                                (DtmCommonShared.Diagnostics.ToggleState) (Enum.Parse(typeof(ToggleState), newValue.ToString()));

                            // Recomputes gate6 from the new toggle state and the stored D1103
                            // value.
                            this.gate6.Image = this.stateToggleButton3.StateToggleButtonValue == ToggleState.Enable?  Properties.Resources.green_tag:
                                (this.stateToggleButton3.StateToggleButtonValue == ToggleState.Neutral && this.d1103_PVControlInput0_Status) ? Properties.Resources.green_tag :  Properties.Resources.grey_tag;
                        }
                        break;

                    case ("FORCEMODE4"):
                        if (newValue is ToggleState && isOnline)
                        {

                            this.stateToggleButton4.StateToggleButtonValue =
                                (DtmCommonShared.Diagnostics.ToggleState) (Enum.Parse(typeof(ToggleState), newValue.ToString()));

                            // Recomputes gate9 from the new toggle state and the stored D1104
                            // value.
                            this.gate9.Image = this.stateToggleButton4.StateToggleButtonValue == ToggleState.Enable? Properties.Resources.green_tag:
                                (this.stateToggleButton4.StateToggleButtonValue == ToggleState.Neutral && this.d1104_PVControlInput1_Status) ? Properties.Resources.green_tag: Properties.Resources.grey_tag;
                        }
                        break;
                    // Not gated by the online state. True shows ok_unselected and false shows
                    // critical, which is also how the panel starts.
                    case ("VoltagePresence"):
                        if (newValue is bool)
                            this.deviceStatus.Image = ((bool)newValue) ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                        break;

                    case ("D1043"):
                        if (newValue is bool && isOnline)
                            gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("D1042"):
                        if (newValue is bool && isOnline)
                            gate10.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("D1110"):
                        if (newValue is bool && isOnline)
                            gate11.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case ("DeviceFaultStatusIndication"):
                        // Only the label's visibility changes. Its text and red color come from
                        // the designer.
                        if (newValue is bool && isOnline)
                            this.lblDeviceFaultStatus.Visible = (bool) newValue;
                        break;


                    // Any id not handled above reaches the base through this branch as well.
                    default:
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        /// <summary>
        /// The buttons are enabled only when modification is allowed and the panel is online, so
        /// both changes have to refresh them.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }
        /// <summary>
        /// Going offline also resets the toggles and gates through UpdateButtonState.
        /// </summary>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }
        #region Event Handlers

        /// <summary>
        /// The visibility of both areas is always set. A child panel is created and built only
        /// while its flag is 1, and a hidden child is kept rather than removed.
        /// </summary>
        private void ShowHidePanels()
        {
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (this.motorOverheatEnable == 1)
            {
                if (this.motorOverheatPanel == null)
                {
                    // The first time, the child is fetched, given its owner and data source, and
                    // added to the area that was just shown.
                    this.motorOverheatPanel = GetPanel("A001MotorOverheatPanel") as DtmCommonPanel;
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }
                else
                {
                    // A child that already exists gets its owner and data source set again before
                    // it is rebuilt.
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                }

                // The layout is rebuilt on every call where the flag is 1, including repeated
                // MotorOverheat updates.
                this.motorOverheatPanel.BuildLayout("");
            }

            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    // Same lazy creation as the overheat child, but with the thermal capacity data
                    // source.
                    this.motorThermalCapacityPanel =
                        GetPanel("A001MotorThermalCapacityPanel") as DtmCommonPanel;
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID",
                        this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity",
                        true);
                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }
                else
                {
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID",
                        this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity",
                        true);
                }

                // Rebuilt on every call while its flag is 1, like the overheat child.
                this.motorThermalCapacityPanel.BuildLayout("");
            }
        }
        private void UpdateMotorImage()
        {
            // For example, a path of "motor_{0}.png" loads motor_SELECTED.png when powerStatus is
            // true and motor_DISABLED.png when it is false.
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                this.pbMotorStatus.Image = this.GetImageFromFile(string.Format(this.powerStatusImageFilePath, this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }
        private void UpdateButtonState()
        {
            // Marshals to the UI thread for the same reason as SetInfo, because the permission and
            // online callbacks may arrive on other threads.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    this.UpdateButtonState();
                }));
                return;
            }
           
            // All four toggles share one rule: they are enabled only when modification is allowed
            // and the panel is online.
            this.stateToggleButton3.Enabled = AllowModification && isOnline;
            this.stateToggleButton4.Enabled = AllowModification && isOnline;
            this.stateToggleButton1.Enabled = AllowModification && isOnline;
            this.stateToggleButton2.Enabled = AllowModification && isOnline;
            
            // When offline, each toggle goes back to Neutral and every gate to grey. The motor
            // image switches to its DISABLED variant because powerStatus is cleared first.
            if (!this.isOnline)
            {
                this.stateToggleButton3.StateToggleButtonValue = ToggleState.Neutral;
                this.stateToggleButton4.StateToggleButtonValue = ToggleState.Neutral;
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.Neutral;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.Neutral;
                this.gate5.Image = Properties.Resources.grey_tag;
                this.gate6.Image = Properties.Resources.grey_tag;
                this.gate7.Image = Properties.Resources.grey_tag;
                this.gate8.Image = Properties.Resources.grey_tag;
                this.gate9.Image = Properties.Resources.grey_tag;
                this.gate10.Image = Properties.Resources.grey_tag;
                this.gate1.Image = Properties.Resources.grey_tag;
                this.gate2.Image = Properties.Resources.grey_tag;
                this.gate3.Image = Properties.Resources.grey_tag;
                this.gate4.Image = Properties.Resources.grey_tag;
                this.gate11.Image = Properties.Resources.grey_tag;
                this.powerStatus = false;
                this.UpdateMotorImage();
            }
        }
        /// <summary>
        /// The toggle's command is passed through to the presenter under an action name chosen per
        /// button. This handler does not change the toggle state or any gate itself.
        /// </summary>
        private void stateToggleButton1_OnToggleClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }
        /// <summary>
        /// Toggle 2 sends its command under the ExecuteForceForwardStatus action.
        /// </summary>
        private void stateToggleButton2_OnToggleClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }
        /// <summary>
        /// Toggle 3 sends its command under the Execute_FM_PVControlInput0Status_Cmd action.
        /// </summary>
        private void stateToggleButton3_OnToggleClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("Execute_FM_PVControlInput0Status_Cmd", e.Command);
            }
        }
        /// <summary>
        /// Toggle 4 sends its command under the Execute_FM_PVControlInput1Status_Cmd action.
        /// </summary>
        private void stateToggleButton4_OnToggleClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("Execute_FM_PVControlInput1Status_Cmd", e.Command);
            }
        }

        #endregion
        
			
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the tooltip created in InitializeComponent, so
			// disposing it releases the tooltip too.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Designer

        /// <summary>
        /// The container that owns toolTip, so Dispose can release it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the full status text when a label is too narrow. It is owner-drawn.
        /// </summary>
        private CustomToolTip toolTip;
        private Panel panelContain;
        private PictureBox pictureBox1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label device1Status2;
        private Label device1Status1;
        /// <summary>
        /// The only entry in deviceNameTagControls.
        /// </summary>
        private Label labelDeviceNameTag3;
        private Label label5;
        private Label label3;
        private StateToggleButton stateToggleButton2;
        private StateToggleButton stateToggleButton1;
        private PictureBox gate4;
        private PictureBox gate3;
        private PictureBox gate2;
        private PictureBox gate1;
        private Label label8;
        private Label label9;
        private Label label4;
        private Label labelForward1;
        /// <summary>
        /// Host for motorOverheatPanel. Its visibility follows motorOverheatEnable.
        /// </summary>
        private Panel pnlMotorOverheat;
        /// <summary>
        /// Host for motorThermalCapacityPanel. Its visibility follows motorThermalCapcityEnable.
        /// </summary>
        private Panel pnlMotorThermalCapacity;
        private PictureBox gate8;
        private PictureBox gate10;
        private PictureBox gate9;
        private StateToggleButton stateToggleButton4;
        private Label lblMotorStatus2;
        private StateToggleButton stateToggleButton3;
        private Label lblElecLineStatus2;
        private Label labelOff;
        private Label labelOn;
        private PictureBox gateLabelOff;
        private PictureBox gateLabelOn;
        private Label labelToPLC;
        private Label labelFromPLC;
        private PictureBox gate7;
        private PictureBox gate6;
        private PictureBox gate5;
        private Label lblIRMS;
        private Label lblElecLineStatus1;
        /// <summary>
        /// Its image comes only from UpdateMotorImage.
        /// </summary>
        private PictureBox pbMotorStatus;
        private Label lblMotorStatus1;
        private PictureBox deviceStatus;
        private Label lblPVSwitchD1086;
        private Label lblPVSwitchD1085;
        private Label lblDeviceFaultStatus;
        /// <summary>
        /// Host for the PV status and predictive alarms child panels added in BuildLayout.
        /// </summary>
        private Panel panel1;
        private Label label1;
        private PictureBox gate11;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;

        /// <summary>
        /// The resource manager sets each control's size and position through ApplyResources.
        /// tableLayoutPanel1 stacks panelContain in cell (1,1) above panel1 in cell (1,2). All four
        /// toggles start Neutral, and each click event is wired to its matching handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(A001AvatarStatus));
            this.toolTip = new CustomToolTip(this.components);
            this.panelContain = new Panel();
            this.lblDeviceFaultStatus = new Label();
            this.lblPVSwitchD1086 = new Label();
            this.lblPVSwitchD1085 = new Label();
            this.deviceStatus = new PictureBox();
            this.lblMotorStatus1 = new Label();
            this.device1Status2 = new Label();
            this.device1Status1 = new Label();
            this.labelDeviceNameTag3 = new Label();
            this.label5 = new Label();
            this.label3 = new Label();
            this.stateToggleButton2 = new StateToggleButton();
            this.stateToggleButton1 = new StateToggleButton();
            this.gate4 = new PictureBox();
            this.gate3 = new PictureBox();
            this.gate2 = new PictureBox();
            this.gate1 = new PictureBox();
            this.label1 = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.label4 = new Label();
            this.labelForward1 = new Label();
            this.pnlMotorOverheat = new Panel();
            this.pnlMotorThermalCapacity = new Panel();
            this.gate11 = new PictureBox();
            this.gate8 = new PictureBox();
            this.gate10 = new PictureBox();
            this.gate9 = new PictureBox();
            this.stateToggleButton4 = new StateToggleButton();
            this.lblMotorStatus2 = new Label();
            this.stateToggleButton3 = new StateToggleButton();
            this.lblElecLineStatus2 = new Label();
            this.labelOff = new Label();
            this.labelOn = new Label();
            this.gateLabelOff = new PictureBox();
            this.gateLabelOn = new PictureBox();
            this.labelToPLC = new Label();
            this.labelFromPLC = new Label();
            this.gate7 = new PictureBox();
            this.gate6 = new PictureBox();
            this.gate5 = new PictureBox();
            this.lblIRMS = new Label();
            this.lblElecLineStatus1 = new Label();
            this.pbMotorStatus = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.panelContain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // panelContain
            // 
            this.panelContain.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContain.Controls.Add(this.lblPVSwitchD1086);
            this.panelContain.Controls.Add(this.lblPVSwitchD1085);
            this.panelContain.Controls.Add(this.deviceStatus);
            this.panelContain.Controls.Add(this.lblMotorStatus1);
            this.panelContain.Controls.Add(this.device1Status2);
            this.panelContain.Controls.Add(this.device1Status1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag3);
            this.panelContain.Controls.Add(this.label5);
            this.panelContain.Controls.Add(this.label3);
            this.panelContain.Controls.Add(this.stateToggleButton2);
            this.panelContain.Controls.Add(this.stateToggleButton1);
            this.panelContain.Controls.Add(this.gate4);
            this.panelContain.Controls.Add(this.gate3);
            this.panelContain.Controls.Add(this.gate2);
            this.panelContain.Controls.Add(this.gate1);
            this.panelContain.Controls.Add(this.label1);
            this.panelContain.Controls.Add(this.label8);
            this.panelContain.Controls.Add(this.label9);
            this.panelContain.Controls.Add(this.label4);
            this.panelContain.Controls.Add(this.labelForward1);
            this.panelContain.Controls.Add(this.pnlMotorOverheat);
            this.panelContain.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContain.Controls.Add(this.gate11);
            this.panelContain.Controls.Add(this.gate8);
            this.panelContain.Controls.Add(this.gate10);
            this.panelContain.Controls.Add(this.gate9);
            this.panelContain.Controls.Add(this.stateToggleButton4);
            this.panelContain.Controls.Add(this.lblMotorStatus2);
            this.panelContain.Controls.Add(this.stateToggleButton3);
            this.panelContain.Controls.Add(this.lblElecLineStatus2);
            this.panelContain.Controls.Add(this.labelOff);
            this.panelContain.Controls.Add(this.labelOn);
            this.panelContain.Controls.Add(this.gateLabelOff);
            this.panelContain.Controls.Add(this.gateLabelOn);
            this.panelContain.Controls.Add(this.labelToPLC);
            this.panelContain.Controls.Add(this.labelFromPLC);
            this.panelContain.Controls.Add(this.gate7);
            this.panelContain.Controls.Add(this.gate6);
            this.panelContain.Controls.Add(this.gate5);
            this.panelContain.Controls.Add(this.lblIRMS);
            this.panelContain.Controls.Add(this.lblElecLineStatus1);
            this.panelContain.Controls.Add(this.pbMotorStatus);
            this.panelContain.Controls.Add(this.pictureBox2);
            this.panelContain.Controls.Add(this.pictureBox3);
            this.panelContain.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panelContain, "panelContain");
            this.panelContain.Name = "panelContain";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // lblPVSwitchD1086
            // 
            resources.ApplyResources(this.lblPVSwitchD1086, "lblPVSwitchD1086");
            this.lblPVSwitchD1086.Name = "lblPVSwitchD1086";
            // 
            // lblPVSwitchD1085
            // 
            resources.ApplyResources(this.lblPVSwitchD1085, "lblPVSwitchD1085");
            this.lblPVSwitchD1085.Name = "lblPVSwitchD1085";
            // 
            // deviceStatus
            // 
            this.deviceStatus.Image = Properties.Resources.ok_unselected;
            resources.ApplyResources(this.deviceStatus, "deviceStatus");
            this.deviceStatus.Name = "deviceStatus";
            this.deviceStatus.TabStop = false;
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(this.lblMotorStatus1, "lblMotorStatus1");
            this.lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // device1Status2
            // 
            this.device1Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status2, "device1Status2");
            this.device1Status2.Name = "device1Status2";
            // 
            // device1Status1
            // 
            this.device1Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status1, "device1Status1");
            this.device1Status1.Name = "device1Status1";
            // 
            // labelDeviceNameTag3
            // 
            resources.ApplyResources(this.labelDeviceNameTag3, "labelDeviceNameTag3");
            this.labelDeviceNameTag3.Name = "labelDeviceNameTag3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = ToggleState.Neutral;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton2.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.stateToggleButton2_OnToggleClick);
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = ToggleState.Neutral;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton1.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.stateToggleButton1_OnToggleClick);
            // 
            // gate4
            // 
            resources.ApplyResources(this.gate4, "gate4");
            this.gate4.Name = "gate4";
            this.gate4.TabStop = false;
            // 
            // gate3
            // 
            resources.ApplyResources(this.gate3, "gate3");
            this.gate3.Name = "gate3";
            this.gate3.TabStop = false;
            // 
            // gate2
            // 
            resources.ApplyResources(this.gate2, "gate2");
            this.gate2.Name = "gate2";
            this.gate2.TabStop = false;
            // 
            // gate1
            // 
            resources.ApplyResources(this.gate1, "gate1");
            this.gate1.Name = "gate1";
            this.gate1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelForward1
            // 
            resources.ApplyResources(this.labelForward1, "labelForward1");
            this.labelForward1.Name = "labelForward1";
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
            // gate11
            // 
            resources.ApplyResources(this.gate11, "gate11");
            this.gate11.Name = "gate11";
            this.gate11.TabStop = false;
            // 
            // gate8
            // 
            resources.ApplyResources(this.gate8, "gate8");
            this.gate8.Name = "gate8";
            this.gate8.TabStop = false;
            // 
            // gate10
            // 
            resources.ApplyResources(this.gate10, "gate10");
            this.gate10.Name = "gate10";
            this.gate10.TabStop = false;
            // 
            // gate9
            // 
            resources.ApplyResources(this.gate9, "gate9");
            this.gate9.Name = "gate9";
            this.gate9.TabStop = false;
            // 
            // stateToggleButton4
            // 
            resources.ApplyResources(this.stateToggleButton4, "stateToggleButton4");
            this.stateToggleButton4.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton4.Name = "stateToggleButton4";
            this.stateToggleButton4.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton4.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton4.StateToggleButtonValue = ToggleState.Neutral;
            this.stateToggleButton4.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton4.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton4.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.stateToggleButton4_OnToggleClick);
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(this.lblMotorStatus2, "lblMotorStatus2");
            this.lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // stateToggleButton3
            // 
            resources.ApplyResources(this.stateToggleButton3, "stateToggleButton3");
            this.stateToggleButton3.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton3.Name = "stateToggleButton3";
            this.stateToggleButton3.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton3.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton3.StateToggleButtonValue = ToggleState.Neutral;
            this.stateToggleButton3.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton3.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton3.OnToggleClick += new EventHandler<ForceCommandEventArgs>(this.stateToggleButton3_OnToggleClick);
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(this.lblElecLineStatus2, "lblElecLineStatus2");
            this.lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // labelOff
            // 
            resources.ApplyResources(this.labelOff, "labelOff");
            this.labelOff.Name = "labelOff";
            // 
            // labelOn
            // 
            resources.ApplyResources(this.labelOn, "labelOn");
            this.labelOn.Name = "labelOn";
            // 
            // gateLabelOff
            // 
            resources.ApplyResources(this.gateLabelOff, "gateLabelOff");
            this.gateLabelOff.Name = "gateLabelOff";
            this.gateLabelOff.TabStop = false;
            // 
            // gateLabelOn
            // 
            this.gateLabelOn.Image = Properties.Resources.green_tag;
            resources.ApplyResources(this.gateLabelOn, "gateLabelOn");
            this.gateLabelOn.Name = "gateLabelOn";
            this.gateLabelOn.TabStop = false;
            // 
            // labelToPLC
            // 
            resources.ApplyResources(this.labelToPLC, "labelToPLC");
            this.labelToPLC.Name = "labelToPLC";
            // 
            // labelFromPLC
            // 
            resources.ApplyResources(this.labelFromPLC, "labelFromPLC");
            this.labelFromPLC.Name = "labelFromPLC";
            // 
            // gate7
            // 
            resources.ApplyResources(this.gate7, "gate7");
            this.gate7.Name = "gate7";
            this.gate7.TabStop = false;
            // 
            // gate6
            // 
            resources.ApplyResources(this.gate6, "gate6");
            this.gate6.Name = "gate6";
            this.gate6.TabStop = false;
            // 
            // gate5
            // 
            resources.ApplyResources(this.gate5, "gate5");
            this.gate5.Name = "gate5";
            this.gate5.TabStop = false;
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
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Properties.Resources.A001;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Properties.Resources.A001_0;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Properties.Resources.A001_1;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelContain, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // A001AvatarStatus
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "A001AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            resources.ApplyResources(this, "$this");
            this.panelContain.ResumeLayout(false);
            this.panelContain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
	}
}

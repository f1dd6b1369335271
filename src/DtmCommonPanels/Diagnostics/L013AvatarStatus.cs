/*
 * Shows a diagnostic status panel with device name tags, status text, a motor image, twelve gate
 * indicator pictures and six force-mode toggle buttons. It can also host two optional child
 * panels. BuildLayout reads the starting values from the presenter. After that, SetInfo receives
 * pushed values, moves them onto the UI thread and routes each one by its id to the controls it
 * drives. Three gates have a paired gate whose picture depends on both a stored bit flag and a
 * toggle state, so the bit path and the force-mode path both recompute that picture.
 * UpdateButtonState ties the toggles to the modification and connection state, and resets the
 * toggles, gates and motor image when the connection goes offline.
 */
#region NameSpace

using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion

#region using DtmCommonPanels.DiagnosticsPanels

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// This panel contains the layout for the avatar.
    /// </summary>
    public partial class L013AvatarStatus : DtmCommonPanel
    {
        #region local fields declaration 

        /// <summary>
        /// common motor overheat panel
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;

        /// <summary>
        /// common motor thermal capacity panel
        /// </summary>
        private DtmCommonPanel motorThermalCapacityPanel;

        /// <summary>
        /// indicates if motor overheat should be displayed or not
        /// </summary>
        private ushort motorOverheatEnable;

        /// <summary>
        /// indicates if motor thermal capacity should be displayed or not
        /// </summary>
        private ushort motorThermalCapcityEnable;

        /// <summary>
        /// Labels displaying the name tags of the devices
        /// </summary>
        List<Label> deviceNameTagControls;

        /// <summary>
        /// Maps the bit attribute IDs to the suffixes of the gate image controls
        /// </summary>
        Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            { "D499", "1" },

            { "D347", "5" },

            { "D348", "9" },

            { "D777", "3" },

            { "D810", "7" },

            { "D812", "11" },

            { "D511", "4" },

            { "D349", "8" },

            { "D350", "12" }
        };

        /// <summary>
        /// Format of the motor image file path, filled with the power status
        /// </summary>
        string powerStatusImageFilePath;

        /// <summary>
        /// Power status value received from the service
        /// </summary>
        bool powerStatus;

        /// <summary>
        /// D499 RUN FWD CMD1 Status value received from the service
        /// </summary>
        bool d499_RunFwdCmd1_Status;

        /// <summary>
        /// D347 RUN FWD LOW SPEED CMD Status value received from the service
        /// </summary>
        bool d347_RunFwdLowSpeed_Cmd;

        /// <summary>
        /// D348 RUN FWD HIGH SPEED CMD Status received from the service
        /// </summary>
        bool d348_RunFwdHighSpeed_Cmd;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="L013AvatarStatus" /> class.
        /// </summary>
        public L013AvatarStatus()
        {
            // The designer-generated method creates the labels, so the list below must be built
            // after it; before this call the label fields are still null.
            InitializeComponent();
            // The list order matches Devices[0..2] in BuildLayout, and the NameTag update searches
            // this list by each label's Tag.
            deviceNameTagControls = new List<Label>
            {
                this.labelDeviceNameTag1,
                this.labelDeviceNameTag2,
                this.labelDeviceNameTag3
            };
        }

        #endregion

        #region Base method overriders

        /// <summary>
        /// Method which builds task panel interface
        /// </summary>
        /// <param name="context">Widget's context</param>
        public override void BuildLayout(string context)
        {
            // The presenter check below lets the panel still build without a presenter; in that
            // case both enable fields stay 0 and ShowHidePanels hides both child hosts.
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // These are unboxing casts, so GetInfo must return a boxed ushort. A boxed int or
                // a null result would throw here instead of being converted.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)(hmiPresenter.GetInfo("MotorThermalCapacity"));

                // The as cast gives null when the info is missing or has another type, and then
                // the motor image and name tags keep their designer state.
                AvatarStatus status = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (status != null)
                {
                    // The stored value is a format string whose {0} UpdateMotorImage fills in.
                    // powerStatus is still false on first build, so a path such as Motor_{0}.png
                    // resolves to Motor_DISABLED.png.
                    powerStatusImageFilePath = status.AvatarImageFilePath;
                    UpdateMotorImage();

                    // With fewer than three devices the labels keep their designer text and null
                    // Tags, so later NameTag updates match no label. With more than three, only
                    // the first three are shown.
                    if (status.Devices.Count >= 3)
                    {
                        labelDeviceNameTag1.Text = status.Devices[0].NameTag;
                        // Each label's Tag holds the device PMId so that a later NameTag update
                        // can find the label for its device with object.Equals.
                        labelDeviceNameTag1.Tag = status.Devices[0].PMId;

                        labelDeviceNameTag2.Text = status.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = status.Devices[1].PMId;

                        labelDeviceNameTag3.Text = status.Devices[2].NameTag;
                        labelDeviceNameTag3.Tag = status.Devices[2].PMId;
                    }
                }
            }

            // This runs whether or not a presenter was available, so the child host visibility
            // always matches the current enable fields after a build.
            ShowHidePanels();
        }

        /// <summary>
        /// Unloads the panel's content.
        /// </summary>
        public override void Unload()
        {
            // Child panels are only created when their enable value is 1, so either one may still
            // be null. They are unloaded before the base unload.
            if (motorOverheatPanel != null)
            {
                motorOverheatPanel.Unload();
            }

            if (motorThermalCapacityPanel != null)
            {
                motorThermalCapacityPanel.Unload();
            }

            base.Unload();
        }

        /// <summary>
        /// Destroys the layout.
        /// </summary>
        public override void DestroyLayout()
        {
            // As in Unload, only child panels that were actually created are torn down, and this
            // happens before the base layout is destroyed.
            if (motorOverheatPanel != null)
            {
                motorOverheatPanel.DestroyLayout();
            }

            if (motorThermalCapacityPanel != null)
            {
                motorThermalCapacityPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        /// <summary>
        /// Method to set property info.
        /// </summary>
        /// <param name="infoId">Name of the info</param>
        /// <param name="newValue">Info value</param>
        public override void SetInfo(string infoId, object newValue)
        {
            // Because this runs before the thread check, a call from a worker thread reaches
            // base.SetInfo here and again when the re-posted call runs on the UI thread.
            base.SetInfo(infoId, newValue);

            //// Invoke the call back in UI thread.
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns at once, so the
                // caller does not wait for the controls to change.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.SetInfo(infoId, newValue);
                }));
                return;
            }

            // Updates that arrive before the window handle exists are dropped, not stored. The
            // panel only shows values pushed after creation, plus what BuildLayout read.
            if(!this.IsHandleCreated)
            {
                return;
            }

            ////Updating the gate images based on the received attribute(infoId) and value(newValue)
            if (bitAttributeIdMappings.Any(x => x.Key.Equals(infoId)))
            {
                // For example, infoId "D347" maps to suffix "5", so the gate5 picture is updated.
                // A null infoId matches no key, because the key's Equals returns false. These ids
                // then also fall into the default case below.
                this.UpdateGateImages(this.bitAttributeIdMappings[infoId], newValue);
            }

            // A null or empty id, or a null value, skips the whole switch, including the default
            // forward to the base class.
            if (!string.IsNullOrEmpty(infoId) &&
                newValue != null)
            {
                switch (infoId)
                {
                    //// Tasks: Common
                    case "MotorOverheat":
                            {
                                // The value must be a boxed ushort for this unboxing cast. Only
                                // the value 1 shows the child panel, and any other value hides it.
                                this.motorOverheatEnable = (ushort)newValue;
                                this.ShowHidePanels();
                            }
                            break;
                    case "MotorThermalCapacity":
                            {
                                this.motorThermalCapcityEnable = (ushort)newValue;
                                this.ShowHidePanels();
                            }
                            break;

                    case "NameTag":
                            {
                                // A value that is not a Device is ignored. A PMId that matches no
                                // label Tag from BuildLayout leaves every label unchanged.
                                var device = newValue as Device;
                                if (device != null)
                                {
                                    Label control = this.deviceNameTagControls.FirstOrDefault(
                                        (x) => object.Equals(x.Tag, device.PMId));
                                    if (control != null)
                                    {
                                        control.Text = device.NameTag;
                                    }
                                }
                            }
                            break;
                    //// Tasks: Avatar Status

                    case "D58":
                            {
                                // newValue is already known to be non-null here, so the label
                                // always gets its ToString text.
                                this.lblIRMS.Text = newValue != null ? newValue.ToString() : null;
                            }
                            break;

                    case "DeviceStatus":
                            {
                                // The payload must be a one-element object array wrapping a list
                                // of exactly three StatusMessage entries. Entry i fills the two
                                // rows of device i+1, and any other shape leaves the labels
                                // unchanged.
                                var objects = newValue as object[];
                                if (objects != null && objects.Length == 1)
                                {
                                    List<StatusMessage> statuses = objects[0] as List<StatusMessage>;

                                    if (statuses != null && statuses.Count == 3)
                                    {
                                        this.device1Status1.Text = statuses[0].Line1;
                                        this.device1Status2.Text = statuses[0].Line2;
                                        // Each tooltip carries the same text as its label.
                                        this.toolTip.SetToolTip(this.device1Status1, statuses[0].Line1);
                                        this.toolTip.SetToolTip(this.device1Status2, statuses[0].Line2);

                                        this.device2Status1.Text = statuses[1].Line1;
                                        this.device2Status2.Text = statuses[1].Line2;
                                        this.toolTip.SetToolTip(this.device2Status1, statuses[1].Line1);
                                        this.toolTip.SetToolTip(this.device2Status2, statuses[1].Line2);

                                        this.device3Status1.Text = statuses[2].Line1;
                                        this.device3Status2.Text = statuses[2].Line2;
                                        this.toolTip.SetToolTip(this.device3Status1, statuses[2].Line1);
                                        this.toolTip.SetToolTip(this.device3Status2, statuses[2].Line2);
                                    }
                                }
                            }

                            break;

                    case "LineStatus":
                            {
                                var objects = newValue as object[];
                                if (objects != null && objects.Length == 1)
                                {
                                    // The payload is a one-element object array holding a single
                                    // StatusMessage; any other shape is ignored.
                                    StatusMessage status = objects[0] as StatusMessage;

                                    if (status != null)
                                    {
                                        this.lblElecLineStatus1.Text = status.Line1;
                                        // The label drops every "• " sequence but the tooltip
                                        // keeps the raw text. For example, Line2 "• Fault" shows
                                        // as "Fault", with the tooltip "• Fault".
                                        this.lblElecLineStatus2.Text = status.Line2.Replace("• ", string.Empty);
                                        this.toolTip.SetToolTip(this.lblElecLineStatus1, status.Line1);
                                        this.toolTip.SetToolTip(this.lblElecLineStatus2, status.Line2);
                                    }
                                }
                            }
                            break;

                    case "MotorStatus":
                            {
                                var objects = newValue as object[];
                                if (objects != null && objects.Length == 1)
                                {
                                    // Same payload shape and bullet handling as LineStatus,
                                    // applied to the motor status labels.
                                    StatusMessage status = objects[0] as StatusMessage;

                                    if (status != null)
                                    {
                                        this.lblMotorStatus1.Text = status.Line1;
                                        this.lblMotorStatus2.Text = status.Line2.Replace("• ", string.Empty);
                                        this.toolTip.SetToolTip(this.lblMotorStatus1, status.Line1);
                                        this.toolTip.SetToolTip(this.lblMotorStatus2, status.Line2);
                                    }
                                }
                            }
                            break;

                    case "D88":
                            {
                                if (newValue is bool)
                                {
                                    // The stored flag is later combined with
                                    // powerStatusImageFilePath to pick the SELECTED or DISABLED
                                    // image. Non-bool values are ignored.
                                    this.powerStatus = (bool)newValue;
                                    this.UpdateMotorImage();
                                }
                            }
                            break;

                    case "FORCEMODE1":
                            {
                                // FORCEMODE1 drives stateToggleButton3 and its paired gate6.
                                // Updates are ignored while offline, where UpdateButtonState holds
                                // every toggle at AUTO. Enum.Parse of ToString gives the same
                                // ToggleState value back.
                                if (newValue is ToggleState && this.isOnline)
                                {
                                    this.stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());

                                    // gate6 is green when the toggle is ON, or when it is AUTO and
                                    // the stored D347 flag is true; otherwise it is grey. For
                                    // example, AUTO with the flag false gives grey.
                                    // UpdateGateImages applies the same rule, so the picture is
                                    // the same whichever value arrives last.
                                    this.gate6.Image = (this.stateToggleButton3.StateToggleButtonValue == ToggleState.ON)
                                                    ? global::DtmCommonPanels.Properties.Resources.green_tag
                                                    : ((this.stateToggleButton3.StateToggleButtonValue == ToggleState.AUTO)
                                                        && this.d347_RunFwdLowSpeed_Cmd)
                                                    ? global::DtmCommonPanels.Properties.Resources.green_tag
                                                    : global::DtmCommonPanels.Properties.Resources.grey_tag;
                                }
                            }
                            break;

                    case "FORCEMODE2":
                            {
                                if (newValue is ToggleState && this.isOnline)
                                {
                                    // FORCEMODE2 only sets stateToggleButton4; no gate picture
                                    // depends on it.
                                    this.stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());
                                }
                            }
                            break;


                    case "FORCEMODE3":
                            {
                                if (newValue is ToggleState && this.isOnline)
                                {
                                    this.stateToggleButton5.StateToggleButtonValue = (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());

                                    // Same rule as gate6, using stateToggleButton5 and the stored
                                    // D348 flag for gate10.
                                    this.gate10.Image = (this.stateToggleButton5.StateToggleButtonValue == ToggleState.ON)
                                                    ? global::DtmCommonPanels.Properties.Resources.green_tag
                                                    : ((this.stateToggleButton5.StateToggleButtonValue == ToggleState.AUTO)
                                                        && this.d348_RunFwdHighSpeed_Cmd)
                                                    ? global::DtmCommonPanels.Properties.Resources.green_tag
                                                    : global::DtmCommonPanels.Properties.Resources.grey_tag;
                                }
                            }
                            break;

                    case "FORCEMODE4":
                            {
                                if (newValue is ToggleState && this.isOnline)
                                {
                                    this.stateToggleButton6.StateToggleButtonValue = (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());
                                }
                            }
                            break;

                    case "FORCEMODE5":
                            {
                                if (newValue is ToggleState && this.isOnline)
                                {
                                    this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());

                                    // Same rule, using stateToggleButton1 and the stored D499 flag
                                    // for gate2.
                                    this.gate2.Image = (this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON)
                                                    ? global::DtmCommonPanels.Properties.Resources.green_tag
                                                    : ((this.stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO)
                                                        && this.d499_RunFwdCmd1_Status)
                                                    ? global::DtmCommonPanels.Properties.Resources.green_tag
                                                    : global::DtmCommonPanels.Properties.Resources.grey_tag;

                                }
                            }
                            break;

                    case "FORCEMODE6":
                            {
                                if (newValue is ToggleState && this.isOnline)
                                {
                                    // FORCEMODE6 only sets stateToggleButton2; no gate picture
                                    // depends on it.
                                    this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());
                                }
                            }
                            break;

                    case "VoltagePresence":
                            {
                                if (newValue is bool)
                                {
                                    // true shows the ok image and false shows the critical image.
                                    // A non-bool value leaves the image unchanged.
                                    this.deviceStatus.Image = (bool)newValue ?
                                        global::DtmCommonPanels.Properties.Resources.ok_unselected :
                                        global::DtmCommonPanels.Properties.Resources.critical;
                                }
                            }
                            break;

                    case "D527":
                        {
                            this.lblStatusGroup.Text = newValue != null ? newValue.ToString() : null;
                        }
                        break;
                    case "SafeStopStatus":
                        {
                            this.labelSafeStopStatus.Text = newValue != null ? newValue.ToString() : null;
                        }
                        break;

                    case "DeviceFaultStatusIndication":
                        {
                            if (newValue is bool && this.isOnline)
                            {
                                // While offline the fault label keeps its current visibility.
                                this.lblDeviceFaultStatus.Visible = (bool)newValue;
                            }
                        }
                        break;

                    // Ids not handled above, including the gate bit ids, are passed to the base
                    // class again.
                    default: base.SetInfo(infoId, newValue); break;
                }
            }
        }

        #region Allow Modification and Connection State related implementation

        /// <summary>
        /// Set allow modification value
        /// </summary>
        /// <param name="allowModification">indicates whether to allow modification or not</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            // Both this and SynchronizedStateChanged go through UpdateButtonState, so the toggles'
            // enabled state always combines the latest AllowModification and isOnline values.
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Called when the connection is established or lost.
        /// </summary>
        /// <param name="online">Indicates whether the connection is established with the GDS.</param>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            // Going offline here also triggers the reset of toggles, gates and motor image in
            // UpdateButtonState.
            this.UpdateButtonState();
        }

        /// <summary>
        /// Updates the gate images based on the received attribute(infoId) and value(newValue)
        /// </summary>
        /// <param name="gateNameSuffix">attribute to Control mapping name</param>
        /// <param name="newValue">status value received from device</param>
        private void UpdateGateImages(string gateNameSuffix, object newValue)
        {
            // Non-bool values and updates while offline are ignored, so the grey state set by
            // UpdateButtonState is kept until the connection returns.
            if (newValue is bool && this.isOnline)
            {
                // The search is recursive through child containers and takes the first match. A
                // missing control, or one that is not a PictureBox, leaves every picture
                // unchanged.
                var gateControl = this.Controls.Find(string.Format("gate{0}", gateNameSuffix), true).FirstOrDefault();
                var gate = gateControl as PictureBox;

                if (gate != null)
                {
                    // The gate named by the mapping shows the raw bit: green for true and grey for
                    // false.
                    gate.Image = (bool)newValue ?
                        global::DtmCommonPanels.Properties.Resources.green_tag :
                        global::DtmCommonPanels.Properties.Resources.grey_tag;


                    // Suffixes in the mapping are distinct, so at most one of these three branches
                    // runs. For example, D499 true with stateToggleButton1 at AUTO turns both
                    // gate1 and gate2 green; with the toggle in any state other than ON or AUTO,
                    // gate2 turns grey.
                    if (this.bitAttributeIdMappings["D499"].Equals(gateNameSuffix))
                    {
                        this.d499_RunFwdCmd1_Status = (bool)newValue;
                        this.gate2.Image = (this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON)
                                        ? global::DtmCommonPanels.Properties.Resources.green_tag
                                        : ((this.stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO)
                                            && this.d499_RunFwdCmd1_Status)
                                        ? global::DtmCommonPanels.Properties.Resources.green_tag
                                        : global::DtmCommonPanels.Properties.Resources.grey_tag;
                    }

                    if (this.bitAttributeIdMappings["D347"].Equals(gateNameSuffix))
                    {
                        // The flag is stored so that a later FORCEMODE1 update can recompute gate6
                        // without the bit being sent again.
                        this.d347_RunFwdLowSpeed_Cmd = (bool)newValue;
                        this.gate6.Image = (this.stateToggleButton3.StateToggleButtonValue == ToggleState.ON)
                                        ? global::DtmCommonPanels.Properties.Resources.green_tag
                                        : ((this.stateToggleButton3.StateToggleButtonValue == ToggleState.AUTO)
                                            && this.d347_RunFwdLowSpeed_Cmd)
                                        ? global::DtmCommonPanels.Properties.Resources.green_tag
                                        : global::DtmCommonPanels.Properties.Resources.grey_tag;
                    }

                    if (this.bitAttributeIdMappings["D348"].Equals(gateNameSuffix))
                    {
                        // Stored for the same reason, for FORCEMODE3 and gate10.
                        this.d348_RunFwdHighSpeed_Cmd = (bool)newValue;
                        this.gate10.Image = (this.stateToggleButton5.StateToggleButtonValue == ToggleState.ON)
                                        ? global::DtmCommonPanels.Properties.Resources.green_tag
                                        : ((this.stateToggleButton5.StateToggleButtonValue == ToggleState.AUTO)
                                            && this.d348_RunFwdHighSpeed_Cmd)
                                        ? global::DtmCommonPanels.Properties.Resources.green_tag
                                        : global::DtmCommonPanels.Properties.Resources.grey_tag;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the button state based on allow modification and connection state
        /// </summary>
        private void UpdateButtonState()
        {
            //// Invoke the call back in UI thread.
            if (this.InvokeRequired)
            {
                // Like SetInfo, this re-posts itself to the UI thread so that callers on any
                // thread can trigger it.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.UpdateButtonState();
                }));
                return;
            }

            // A toggle can be clicked only when modification is allowed and the connection is
            // online; either condition being false disables all six.
            this.stateToggleButton3.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton4.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton5.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton6.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton1.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton2.Enabled = this.AllowModification && this.isOnline;

            if (!this.isOnline)
            {
                // While offline every toggle shows AUTO, all twelve gates turn grey, and the motor
                // image changes to its DISABLED variant.
                this.stateToggleButton3.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton4.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton5.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton6.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.AUTO;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.AUTO;

                this.gate5.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate6.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate7.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate8.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate9.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate10.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate11.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate12.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate1.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate2.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate3.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.gate4.Image = global::DtmCommonPanels.Properties.Resources.grey_tag;
                this.powerStatus = false;
                this.UpdateMotorImage();
            }
        }

        #endregion

        /// <summary>
        /// Updates the motor image
        /// </summary>
        private void UpdateMotorImage()
        {
            // Before BuildLayout has read a path, or when the path is empty, the motor image is
            // left unchanged.
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                // string.Format fills {0} with SELECTED when power is on and DISABLED when it is
                // off.
                this.pbMotorStatus.Image = this.GetImageFromFile(
                        string.Format(this.powerStatusImageFilePath,
                        this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Shows motor overheat / motor thermal capacity panel
        /// </summary>
        private void ShowHidePanels()
        {
            // A host becomes visible only for the value 1. A hidden host keeps any child panel it
            // already holds.
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (motorOverheatEnable == 1)
            {
                // The child panel is created and added to its host only once. Later calls reuse
                // the same instance.
                if (this.motorOverheatPanel == null)
                {
                    this.motorOverheatPanel = this.GetPanel("L013MotorOverheatPanel") as DtmCommonPanel;

                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID",
                        this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue(
                        "DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    this.pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }

                // The properties are reapplied and the layout is rebuilt on every call while
                // enabled, so each MotorOverheat value of 1 rebuilds the child panel.
                this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID",
                    this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorOverheatPanel.SetPropertyValue(
                    "DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                this.motorOverheatPanel.BuildLayout(string.Empty);
            }

            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    // Same lazy creation and hosting as the overheat panel, with the thermal
                    // capacity data source.
                    this.motorThermalCapacityPanel = this.GetPanel("L013MotorThermalCapacityPanel") as DtmCommonPanel;

                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID",
                        this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID",
                        "Diagnostic.MotorThermalCapacity", true);
                    this.pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }

                this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID",
                    this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID",
                    "Diagnostic.MotorThermalCapacity", true);
                // As with the overheat panel, this rebuild runs each time the enable value arrives
                // as 1.
                this.motorThermalCapacityPanel.BuildLayout(string.Empty);
            }
        }

        /// <summary>
        /// Called when the user presses the FORCEMODE5 toggle button.
        /// </summary>
        /// <param name="sender">Indicates the sender of this event.</param>
        /// <param name="e">The event.</param>
        private void stateToggleButton1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // The command from the event args goes to the named action without being awaited
                // here. Null args send nothing.
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceForwardCommandSw1", e.Command);
            }
        }

        /// <summary>
        /// Called when the user presses the FORCEMODE6 toggle button.
        /// </summary>
        /// <param name="sender">Indicates the sender of this event.</param>
        /// <param name="e">The event.</param>
        private void stateToggleButton2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Same forwarding pattern as the other toggle handlers, for stateToggleButton2.
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceForwardCommandSW1Status", e.Command);
            }
        }

        /// <summary>
        /// Called when the user presses the FORCEMODE1 toggle button.
        /// </summary>
        /// <param name="sender">Indicates the sender of this event.</param>
        /// <param name="e">The event.</param>
        private void stateToggleButton3_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // stateToggleButton3 is the toggle that FORCEMODE1 updates and whose state gate6
                // depends on.
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceLowSpeedCommand", e.Command);
            }
        }

        /// <summary>
        /// Called when the user presses the FORCEMODE2 toggle button.
        /// </summary>
        /// <param name="sender">Indicates the sender of this event.</param>
        /// <param name="e">The event.</param>
        private void stateToggleButton4_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // stateToggleButton4 has no paired gate; it only sends its command.
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceLowSpeedStatus", e.Command);
            }
        }

        /// <summary>
        /// Called when the user presses the FORCEMODE3 toggle button.
        /// </summary>
        /// <param name="sender">Indicates the sender of this event.</param>
        /// <param name="e">The event.</param>
        private void stateToggleButton5_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // stateToggleButton5 is the toggle whose state gate10 depends on.
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceHighSpeedCommand", e.Command);
            }
        }

        /// <summary>
        /// Called when the user presses the FORCEMODE4 toggle button.
        /// </summary>
        /// <param name="sender">Indicates the sender of this event.</param>
        /// <param name="e">The event.</param>
        private void stateToggleButton6_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // stateToggleButton6 has no paired gate; it only sends its command.
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceHighSpeedStatus", e.Command);
            }
        }

        #endregion
    }
}
#endregion

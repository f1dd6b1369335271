/*
 * Diagnostic panel showing one device's name tag, two status lines and a fault indicator, next to
 * three parameter controls keyed by parameter code. The constructor registers the name-tag label
 * and maps codes to controls. BuildLayout asks the presenter for parameter info, links each
 * matching control to its full path, runs the base layout, then labels the name tag from the first
 * device in the avatar status. SetInfo takes later updates by info id, re-posts itself to the UI
 * thread when called from another thread, and acts only once the window handle exists.
 */
using DtmCommonPanels.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using GUILibrary;
using GUILibraryInterfaces;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    public partial class D005AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Maps parameter codes from the presenter's parameter list to this panel's controls;
        /// BuildLayout ignores any code not in this map.
        /// </summary>
        private Dictionary<string, DtmParameterUserControl> parameterControls = new Dictionary<string, DtmParameterUserControl>();

        public D005AvatarStatus()
        {
            InitializeComponent();
            // Gives the NameTag update its one candidate label, which it finds by comparing the
            // label's Tag with a device's PMId.
            deviceNameTagControls = new List<Label>() 
            {
                labelDeviceNameTag
            };
            parameterControls.Add("D755", dtmParameterUserControlD755);
            parameterControls.Add("D756", dtmParameterUserControlD756);
            parameterControls.Add("D757", dtmParameterUserControlD757);
        }

        public override void BuildLayout(string context)
        {
            // A missing presenter, or a result that is not a List<ParameterControlInfo>, gives
            // null, so no control gets linked.
            List<ParameterControlInfo> parameterList = hmiPresenter != null ? hmiPresenter.GetInfo("Parameters") as List<ParameterControlInfo> : null;
            if (parameterList != null)
            {
                foreach(ParameterControlInfo info in parameterList)
                {
                    DtmParameterUserControl control = null;
                    if(parameterControls.TryGetValue(info.ParameterCode, out control))
                    {
                        if (control != null)
                            control.LinkedParameterFullPath = info.FullPath;
                    }
                }
            }

            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                AvatarStatus avatarState = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if(avatarState!=null)
                {
                    // Only the first device is shown; its PMId goes into the label's Tag so a
                    // later NameTag update for that device can find this label.
                    if(avatarState.Devices.Count>=1)
                    {
                        labelDeviceNameTag.Text = avatarState.Devices[0].NameTag;
                        labelDeviceNameTag.Tag = avatarState.Devices[0].PMId;
                    }
                }
            }
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Off the UI thread the call is queued with BeginInvoke and returns at once; the
            // queued call re-enters this method on the UI thread.
            if (this.InvokeRequired)
            {
                MethodInvoker action = new MethodInvoker(() => SetInfo(infoId, newValue));
                this.BeginInvoke(action);
                return;
            }

            // Updates that arrive before the handle exists are dropped.
            if (this.IsHandleCreated)
            {
                switch (infoId)
                {
                    case "NameTag":
                        {
                            Device device = newValue as Device;
                            if (device != null)
                            {
                                // A device whose PMId matches no label's Tag is ignored, for
                                // example any device other than the first one used in BuildLayout.
                                Label control = this.deviceNameTagControls.FirstOrDefault(fc => object.Equals(fc.Tag, device.PMId));
                                if (control != null)
                                {
                                    control.Text = device.NameTag;
                                }
                            }
                        }
                        break;
                    case "DeviceStatus":
                        {
                            object[] objs = newValue as object[];
                            // Expects exactly one element that is itself a list of exactly one
                            // StatusMessage; any other shape leaves the labels unchanged.
                            if (objs != null && objs.Length == 1)
                            {
                                List<StatusMessage> list = objs[0] as List<StatusMessage>;
                                if (list != null && list.Count == 1)
                                {
                                    labelDeviceStatus1.Text = list[0].Line1;
                                    labelDeviceStatus2.Text = list[0].Line2;
                                    // The tooltips carry the same text as the two labels.
                                    toolTip.SetToolTip(labelDeviceStatus1, list[0].Line1);
                                    toolTip.SetToolTip(labelDeviceStatus2, list[0].Line2);
                                }
                            }
                        }
                        break;
                    case "DeviceFaultStatusIndication":
                        {
                            if (newValue is bool) 
                            {
                                // While offline the fault flag is ignored and the indicator keeps
                                // its current visibility.
                                if (isOnline)
                                {
                                    bool isFault = (bool)(newValue);
                                    this.lblDeviceFaultStatus.Visible = isFault;
                                }
                            }
                        }
                        break;
                    default:
                        // Ids not handled here go to the base panel.
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }
    }
}

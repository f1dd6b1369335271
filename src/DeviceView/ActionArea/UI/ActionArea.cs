/*
 * Builds a strip of per-device action panels in a WinForms area and keeps it in step with devices
 * being registered and unregistered. For each device, the presenter supplies a map from action
 * type to panel id. Each panel that GetPanel resolves is laid out, hooked to VisibleChanged,
 * placed in the layout and recorded under its device id in actionInfoCollection. Unregistering a
 * device uses that record to detach and remove its panels. Methods that touch controls re-post
 * themselves to the UI thread with BeginInvoke when called from another thread. LoadActions reads
 * actionAreaPresenter, which only CreateHMIPresenter assigns, so that call must come first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using DeviceView.ActionArea.Common;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ActionArea.UI
{
    public partial class ActionArea : FunctionalPanel
    {
        /// <summary>
        /// Created on the first CreateHMIPresenter call and returned on every later call; each load
        /// path queries it.
        /// </summary>
        private ActionAreaPresenter actionAreaPresenter;

        /// <summary>
        /// Property names handled by both SetPropertyValue and SetPresenterProperty; the value is
        /// cast to object[] whose first element must be the device id string.
        /// </summary>
        private const string _REGISTER_CLIENT = "REGISTER_CLIENT";
        private const string _UNREGISTER_CLIENT = "UNREGISTER_CLIENT";

        /// <summary>
        /// Fixed cell of actionAreaTableLayoutPanel for "GlobalActions" controls, so every such
        /// control, from any device, goes into column 1, row 0.
        /// </summary>
        private const int globalActionControlColumnIndex = 1;
        private const int globalActionControlRowIndex = 0;

        /// <summary>
        /// Shared by Unload and DestroyLayout so handlers are detached once, whichever runs first;
        /// nothing resets it.
        /// </summary>
        private bool actionControlsUnLoaded;
        /// <summary>
        /// Set right after LoadActions returns; when LoadActions only posts itself via BeginInvoke,
        /// the flag is already true before the controls exist.
        /// </summary>
        private bool actionControlsLoaded;

        private const int applicationSpecificAction_RowIndex = 0;
        /// <summary>
        /// Next free column in appSpecificActionArea, raised for each non-global control and never
        /// lowered. Example: devices with two and one such controls take columns 0, 1 and 2;
        /// unloading the first and registering it again places its controls at 3 and 4.
        /// </summary>
        private int applicationSpecificAction_ColumnIndex = 0;

        /// <summary>
        /// Device id to the panels added for it; the unload paths use it to find what to detach and
        /// remove.
        /// </summary>
        private readonly Dictionary<string, List<FunctionalPanel>> actionInfoCollection = new Dictionary<string, List<FunctionalPanel>>();

        public ActionArea()
        {
            this.InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // Whichever of BuildLayout or OnLoad runs first loads the actions; the flag keeps the
            // other from adding every control a second time.
            if (!actionControlsLoaded)
            {
                LoadActions();
                actionControlsLoaded = true;
            }
            base.BuildLayout(context);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!actionControlsLoaded)
            {
                LoadActions();
                actionControlsLoaded = true;
            }
            base.OnLoad(e);
        }

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            // Only the two client messages are handled here; every property, these included, is
            // still passed to the base class afterwards.
            switch (propertyName)
            {
                case _REGISTER_CLIENT:
                    LoadActionsOfDevice(propertyValue);
                    break;
                case _UNREGISTER_CLIENT:
                    UnLoadActionsOfDevice(propertyValue);
                    break;
            }
            base.SetPropertyValue(propertyName, propertyValue);
        }

        public override void SetPresenterProperty(string propertyName, string propertyValue)
        {
            switch (propertyName)
            {
                case _REGISTER_CLIENT:
                    LoadActionsOfDevice(propertyValue);
                    break;
                case _UNREGISTER_CLIENT:
                    UnLoadActionsOfDevice(propertyValue);
                    break;
            }
            base.SetPresenterProperty(propertyName, propertyValue);
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // Lazily creates the presenter with this control as its view and keeps it, so repeated
            // calls ignore any new id.
            return actionAreaPresenter ?? (actionAreaPresenter = new ActionAreaPresenter(id, this));
        }

        public void LoadActions()
        {
            // Re-queues itself on the UI thread and returns at once, so callers off that thread do
            // not wait for the controls to be added.
            if (InvokeRequired)
            {
                MethodInvoker d = LoadActions;
                BeginInvoke(d);
                return;
            }

            List<ActionInfo> lstdeviceActionInfo = actionAreaPresenter.GetAllSupportedAtions();

            if (lstdeviceActionInfo != null)
            {
                foreach (ActionInfo deviceInfo in lstdeviceActionInfo)
                {
                    // Devices with no id or no supported actions are skipped entirely and get no
                    // entry in the collection.
                    if (!string.IsNullOrEmpty(deviceInfo.DeviceId) && deviceInfo.SupportedActions.Count > 0)
                    {

                        // An existing entry is kept, so loading a device twice appends its panels
                        // to the same list.
                        if (!actionInfoCollection.ContainsKey(deviceInfo.DeviceId))
                        {
                            actionInfoCollection.Add(deviceInfo.DeviceId, new List<FunctionalPanel>());
                        }

                        foreach (var supportedAction in deviceInfo.SupportedActions)
                        {

                            string actionControlId = supportedAction.Value;
                            string actionType = supportedAction.Key;

                            // Action ids that don't resolve to a FunctionalPanel are skipped
                            // without error.
                            var actionControl = GetPanel(actionControlId) as FunctionalPanel;

                            if (actionControl != null)
                            {
                                AddActionControl(actionType, actionControl, deviceInfo.DeviceId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places a device's action control: the global actions docked right, the others filled in order.
        /// </summary>
        private void AddActionControl(string actionType, FunctionalPanel actionControl, string deviceId)
        {
            // Each control builds its own layout with an empty context before it is placed and
            // hooked.
            actionControl.BuildLayout("");
            if (actionType == "GlobalActions")//global action control need to docked right
            {
                actionControl.Dock = DockStyle.Right;
                actionControl.VisibleChanged += actionControl_VisibleChanged;
                this.actionAreaTableLayoutPanel.Controls.Add(actionControl, globalActionControlColumnIndex,
                                                             globalActionControlRowIndex);
                actionInfoCollection[deviceId].Add(actionControl);
            }
            else //other panels will be fill in order
            {
                actionControl.Dock = DockStyle.Fill;
                actionControl.VisibleChanged += actionControl_VisibleChanged;
                // Non-global controls fill one row left to right, each in the next column given by
                // the counter.
                this.appSpecificActionArea.Controls.Add(actionControl,
                                                        applicationSpecificAction_ColumnIndex,
                                                        applicationSpecificAction_RowIndex);
                actionInfoCollection[deviceId].Add(actionControl);
                applicationSpecificAction_ColumnIndex++;
            }
        }

        /// <summary>
        /// To be invoked only after the register client message. 
        /// </summary>
        /// <param name="argument"></param>
        private void LoadActionsOfDevice(object argument)
        {
            if (InvokeRequired)
            {
                MethodInvoker d = () => LoadActionsOfDevice(argument);
                BeginInvoke(d);

                return;
            }

            // The payload must be an object[]; any other value, a null, an empty array or a
            // missing id string ends the call with nothing added.
            var arguments = argument as object[];

            if (arguments == null || arguments.Length <= 0) return;

            var connecteDeviceId = arguments[0] as string;

            if (string.IsNullOrEmpty(connecteDeviceId))
                return;
            // Only the newly registered device is queried, unlike LoadActions, which asks for
            // every device.
            var deviceInfo = actionAreaPresenter.GetSupportedAtionsOfDevice(connecteDeviceId);

            if (deviceInfo != null && !string.IsNullOrEmpty(deviceInfo.DeviceId)
                && deviceInfo.SupportedActions.Count > 0)
            {
                if (!actionInfoCollection.ContainsKey(deviceInfo.DeviceId))
                {
                    actionInfoCollection.Add(deviceInfo.DeviceId, new List<FunctionalPanel>());
                }

                foreach (var supportedAction in deviceInfo.SupportedActions)
                {

                    string actionControlId = supportedAction.Value;

                    var actionControl = GetPanel(actionControlId) as FunctionalPanel;

                    if (actionControl != null)
                    {
                        AddActionControl(supportedAction.Key, actionControl, deviceInfo.DeviceId);
                    }

                }
            }
        }

        private void UnLoadActionsOfDevice(object argument)
        {
            // The cast happens before the thread check, but the re-posted call passes the original
            // argument and casts it again.
            var arguments = argument as object[];

            if (InvokeRequired)
            {
                MethodInvoker d = () =>UnLoadActionsOfDevice(argument);
                BeginInvoke(d);
                return;
            }

            if (arguments == null || arguments.Length <= 0) return;

            var connecteDeviceId = arguments[0] as string;
            if (string.IsNullOrEmpty(connecteDeviceId))
                return;


            // An id that was never loaded, or was already unloaded, is ignored.
            if (!actionInfoCollection.ContainsKey(connecteDeviceId)) return;

            var actionControlsList = actionInfoCollection[connecteDeviceId];

            // Each control is detached from its handler and removed from whichever container holds
            // it; both are checked because global and other controls live in different panels.
            for (int i = 0, length = actionControlsList.Count; i < length; i++)
            {
                var actionControl = actionControlsList[i];
                actionControl.VisibleChanged -= actionControl_VisibleChanged;
                if (appSpecificActionArea.Controls.Contains(actionControl))
                {
                    appSpecificActionArea.Controls.Remove(actionControl);
                }
                if (actionAreaTableLayoutPanel.Controls.Contains(actionControl))
                {
                    actionAreaTableLayoutPanel.Controls.Remove(actionControl);
                }
            }
            // Dropping the entry lets a later register start a fresh list for this device.
            actionInfoCollection.Remove(connecteDeviceId);
        }

        private void actionControl_VisibleChanged(object sender, EventArgs e)
        {
            UpdateActionAreaLayout();
        }

        private void UpdateActionAreaLayout()
        {
        }

        /// <summary>
        /// "*" detaches handlers from every recorded panel; any other id detaches only that
        /// device's panels. Controls stay in their containers and in the collection.
        /// </summary>
        private void UnRegisterEvents(string deviceId)
        {
            if (actionInfoCollection != null)
            {
                if (deviceId.Equals("*"))
                {
                    foreach (KeyValuePair<string, List<FunctionalPanel>> infoCollection in actionInfoCollection)
                    {
                        foreach (FunctionalPanel controls in infoCollection.Value)
                        {
                            controls.VisibleChanged -= actionControl_VisibleChanged;
                        }
                    }
                }
                else if (actionInfoCollection.ContainsKey(deviceId))
                {
                    foreach (FunctionalPanel controls in actionInfoCollection[deviceId])
                    {
                        controls.VisibleChanged -= actionControl_VisibleChanged;
                    }
                }
            }
        }

        public override void Unload()
        {
            if (InvokeRequired)
            {
                MethodInvoker methodInvoker = () => this.Unload();
                BeginInvoke(methodInvoker);
                return;
            }
            // Handlers are detached before base.Unload so no VisibleChanged callback reaches this
            // panel during teardown.
            if (!this.actionControlsUnLoaded)
            {
                UnRegisterEvents("*");
                this.actionControlsUnLoaded = true;
            }
            
            base.Unload();
        }

        public override void DestroyLayout()
        {
            if (InvokeRequired)
            {
                MethodInvoker methodInvoker = () => this.DestroyLayout();
                BeginInvoke(methodInvoker);
                return;
            }
            // Shares the flag with Unload, so if Unload already ran, only base.DestroyLayout runs
            // here.
            if (!this.actionControlsUnLoaded)
            {
                UnRegisterEvents("*");
                this.actionControlsUnLoaded = true;
            }
            base.DestroyLayout();
        }
    }
}

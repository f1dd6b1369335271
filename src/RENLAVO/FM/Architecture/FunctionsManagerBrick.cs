/*
 * Keeps a list of registered functions and the service that runs each one. It answers the frame's
 * list and invoke requests, starting each function's service, and pushes every state change to two
 * places. Every change goes through FunctionsListChanged, which copies each function's enabled,
 * hidden and checked states into the parameter model. It then raises a list-changed event, or
 * holds that event back while notifications are off. States set for an id that is not registered
 * yet are queued and applied when that id registers. Global prohibit and suspend flags override
 * each function's own enabled flag without changing it. The brick also shows the file, modal panel
 * and message dialog boxes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.DialogBox;
using GUIManager.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace RENLAVO.FM.Architecture
{
    /// <summary>
    /// The functions manager: the DTM functions the bricks register (a function of a group started by a service),
    /// their states, the function list the frame asks for (GetFunctions) and the execution of the function the user
    /// picks (InvokeFunctionRequest); it also shows the message dialog boxes of the bricks.
    /// </summary>
    public class FunctionsManagerBrick : Brick, IAsynchronousServiceLauncher
    {
        /// <summary>
        /// These three state ids are the only ones ChangeFunctionState and GetFunctionState accept.
        /// </summary>
        private const string _StatusEnabled = "Status.enabled";
        private const string _StatusHidden = "Status.hidden";
        private const string _StatusChecked = "Status.checked";
        /// <summary>
        /// Filled with group id, function id and state name: group "G", function "F" and state
        /// "enabled" give
        /// MDL#SystemFunctions|CFG#G|CFG#SystemDeviceFunctions|CFG#F|PRM#Status|ATB#enabled.
        /// </summary>
        private const string _StatePathFormat = "MDL#SystemFunctions|CFG#{0}|CFG#SystemDeviceFunctions|CFG#{1}|PRM#Status|ATB#{2}";

        private const string _FunctionsListChangedEventId = "FunctionsListChanged";
        private const string _FunctionFinishedEventId = "FunctionFinished";
        private const string _OpenScreenServiceId = "OpenScreenInEmbbeddedWindow";
        private const string _OpenModalScreenServiceId = "OpenScreenInModalWindow";
        /// <summary>
        /// The DTM's main application, the device view: FDT function "0", whose screen the kernel lets close only once its
        /// action area agreed (064 HMIActiveX.PrepareToRelease, BeforeCloseHMI).
        /// </summary>
        private const string _MainApplicationFunctionId = "Configuration";

        /// <summary>
        /// One registered function; Index is the number the frame uses to name it, and Id is the
        /// name the bricks use.
        /// </summary>
        private class Function
        {
            /// <summary>
            /// The main application is 0 and the others count up from the list size, see
            /// RegisterFunctionService.
            /// </summary>
            public int Index;
            public string GroupId;
            public string Id;
            public string ServiceId;
            public bool Enabled = true;
            public bool Hidden;
            public bool Checked;
        }

        [ProvidedPort("FunctionsManager")]
        public IFunctionsProvider functionsProvider;

        [ConsumedPort("GUIManager", InitializationRequired.No)]
        public IGUIManagerPort guiManager;

        /// <summary>
        /// The parameters manager of the functions' data (FunctionModule.CD.ParameterModel).
        /// </summary>
        [ConsumedPort("ParametersManager", InitializationRequired.Yes)]
        public IParametersManagerPort parametersManager;

        /// <summary>
        /// Guarded by its own lock; every read outside RegisterFunctionService works on the
        /// AllFunctions snapshot.
        /// </summary>
        private readonly List<Function> functions = new List<Function>();

        /// <summary>
        /// The states given to functions not registered yet (by id), which they take when registered.
        /// </summary>
        private readonly List<KeyValuePair<string, Action<Function>>> statesOfUnregistered = new List<KeyValuePair<string, Action<Function>>>();
        /// <summary>
        /// While false, list changes are only recorded in functionsListChanged and raised later by
        /// EnableNotifications.
        /// </summary>
        private bool notificationsEnabled = true;
        private bool functionsListChanged;
        /// <summary>
        /// Either of these two flags makes IsEnabled false for every function.
        /// </summary>
        private bool allFunctionsProhibited;
        private bool allFunctionsSuspended;

        #region Functions registration and list

        public void RegisterFunctionService(string functionGroupId, string functionId, string serviceId)
        {
            // An already registered function keeps its index and states; only its service is
            // replaced.
            Function function = Find(functionGroupId, functionId);
            if (function == null)
            {
                function = new Function();
                function.GroupId = functionGroupId;
                function.Id = functionId;
                lock (this.functions)
                {
                    // Index is assigned under the same lock as the Add, so two registrations
                    // cannot get the same count. For example, with two functions listed the next
                    // one gets 3, while the main application always gets 0.
                    function.Index = functionId == _MainApplicationFunctionId ? 0 : this.functions.Count + 1;
                    this.functions.Add(function);
                }
                // Queued states are applied in the order they were given, so the last one for a
                // flag wins; they are then dropped so a later registration of the same id does not
                // apply them again.
                this.statesOfUnregistered.FindAll(state => state.Key == functionId).ForEach(state => state.Value(function));
                this.statesOfUnregistered.RemoveAll(state => state.Key == functionId);
            }
            function.ServiceId = serviceId;
            // Raised for new and re-registered functions alike, since the service change may
            // matter to listeners.
            this.FunctionsListChanged();
        }

        /// <summary>
        /// The functions shown to the user (DTMFunctionsSchema): every function not hidden, with its state.
        /// </summary>
        public string GetFunctionsList(string operationPhase)
        {
            StringBuilder buffer = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(buffer, settings))
            {
                // Both elements and each Function share the DTMFunctionsSchema namespace the frame
                // expects.
                writer.WriteStartElement("FDT", "x-schema:DTMFunctionsSchema.xml");
                writer.WriteStartElement("DtmFunctions", "x-schema:DTMFunctionsSchema.xml");
                lock (this.functions)
                {
                    foreach (Function function in this.functions)
                    {
                        // A hidden function is left out entirely, so the frame cannot invoke it by
                        // index.
                        if (function.Hidden)
                        {
                            continue;
                        }
                        writer.WriteStartElement("Function", "x-schema:DTMFunctionsSchema.xml");
                        writer.WriteAttributeString("functionId", function.Index.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("name", function.Id);
                        // Reports the effective state, so a prohibited or suspended list shows
                        // every function disabled even though each keeps its own flag.
                        writer.WriteAttributeString("enabled", this.IsEnabled(function) ? "true" : "false");
                        writer.WriteAttributeString("checked", function.Checked ? "true" : "false");
                        if (!string.IsNullOrEmpty(operationPhase))
                        {
                            writer.WriteAttributeString("operationPhase", operationPhase);
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return buffer.ToString();
        }

        public string GetFunctionService(int functionId)
        {
            Function function = Find(functionId);
            // Null when no function has that index.
            return function != null ? "<GetServiceIdRet serviceId=\"" + function.ServiceId + "\"/>" : null;
        }

        /// <summary>
        /// Starts the service of the function the frame invokes (InvokeFunctionRequestRet started="…").
        /// </summary>
        public string RequestFunctionExecution(int functionId, string operationPhase)
        {
            Function function = Find(functionId);
            bool started = false;
            // An unknown index or a disabled function answers started="false" without touching any
            // service.
            if (function != null && this.IsEnabled(function))
            {
                started = this.StartFunction(function, operationPhase);
            }
            return "<InvokeFunctionRequestRet started=\"" + (started ? "true" : "false") + "\"/>";
        }

        public bool ExecuteFunctionId(string functionId, IAsynchronousServiceLauncher launcher)
        {
            ServiceResult result;
            return this.ExecuteFunctionId(functionId, launcher, out result);
        }

        public bool ExecuteFunctionId(string functionId, IAsynchronousServiceLauncher launcher, out ServiceResult result)
        {
            // Rejected is what the caller gets whenever the function is missing or disabled.
            result = ServiceResult.Rejected;
            // A null group matches any group, so the first registered function with this id is
            // run.
            Function function = Find(null, functionId);
            if (function == null || !this.IsEnabled(function))
            {
                return false;
            }
            return this.kernel.ServicesManager.Start(function.ServiceId, launcher, out result);
        }

        /// <summary>
        /// The service kinds are tried in order: asynchronous, synchronous, then graphical. A
        /// service of none of these kinds answers false and no finished event is raised.
        /// </summary>
        private bool StartFunction(Function function, string operationPhase)
        {
            IServicesManager servicesManager = this.kernel.ServicesManager;
            if (servicesManager.AsynchronousServiceRegistered(function.ServiceId))
            {
                // This brick is passed as launcher, so the finished event comes later through
                // NotifyAsynchronousServiceExecutionFinished.
                return servicesManager.Start(function.ServiceId, this);
            }
            if (servicesManager.SynchronousServiceRegistered(function.ServiceId))
            {
                // The synchronous service has returned here, so the function is reported finished
                // at once and reported as successful.
                servicesManager.ExecuteInternalService(function.ServiceId);
                this.NotifyFunctionFinished(function, true);
                return true;
            }
            if (servicesManager.GraphicalServiceRegistered(function.ServiceId))
            {
                servicesManager.ExecuteExternalService(_OpenScreenServiceId,
                    "<OpenScreenInEmbbeddedWindowArgs functionId=\"" + function.Index.ToString(CultureInfo.InvariantCulture) +
                    "\" operationPhase=\"" + operationPhase + "\"/>");
                // Its screen open, the function has done its work (the frame may invoke it again once the screen is closed).
                this.NotifyFunctionFinished(function, true);
                // The graphical case opens the function's screen by its index and operation phase.
                return true;
            }
            return false;
        }

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result)
        {
            // Matched by service id, so when several functions share one service only the first
            // registered is reported.
            Function function = Array.Find(this.AllFunctions(), f => f.ServiceId == serviceId);
            if (function != null)
            {
                // A function service ends with "True"/"False" (FunctionService), others with a bool; a service with no
                // result to give (CommandPanelDisplay's empty array) has done its work.
                bool parsed;
                // A null result counts as failure. An empty array counts as success. A first
                // element of true counts as success, as does a string that parses as true, such as
                // "True" or "true". "False", a null first element or any other object counts as
                // failure.
                bool success = result != null && (result.Length == 0 || (result[0] is bool && (bool)result[0]) ||
                    (bool.TryParse(result[0] as string, out parsed) && parsed));
                this.NotifyFunctionFinished(function, success);
            }
        }

        /// <summary>
        /// Listeners receive the function's index and whether it succeeded.
        /// </summary>
        private void NotifyFunctionFinished(Function function, bool success)
        {
            this.kernel.ServicesManager.NotifyEvent(_FunctionFinishedEventId,
                "<FunctionFinishedArgs functionId=\"" + function.Index.ToString(CultureInfo.InvariantCulture) + "\" success=\"" + (success ? "true" : "false") + "\"/>");
        }

        #endregion

        #region Functions states

        public void EnableNotifications(bool enable)
        {
            this.notificationsEnabled = enable;
            // One event stands for all the changes made while notifications were off, and none is
            // raised if nothing changed.
            if (enable && this.functionsListChanged)
            {
                this.FunctionsListChanged();
            }
        }

        /// <summary>
        /// Shows the open or save file dialog the settings name; answers { FILEDLG_OK, the settings with the chosen
        /// file and the 0-based index of the chosen filter } or { Cancel }.
        /// </summary>
        public object[] DisplayFileDialogBox(FileDialogSettings settings)
        {
            // Multiselect applies only to the open dialog; any DialogType other than
            // "SaveFileDialog" opens a file.
            using (FileDialog dialog = settings.DialogType == "SaveFileDialog" ? (FileDialog)new SaveFileDialog() : new OpenFileDialog { Multiselect = settings.Multiselect })
            {
                dialog.InitialDirectory = settings.Folder;
                dialog.FileName = settings.FileName;
                dialog.Filter = settings.Filter;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return new object[] { DialogBoxResult.Cancel };
                }

                settings.SelectedFile = dialog.FileName;
                // FileDialog.FilterIndex starts at 1, so choosing the first filter stores 0.
                settings.FilterIndex = dialog.FilterIndex - 1;
                return new object[] { DialogBoxResult.FILEDLG_OK, settings };
            }
        }

        public void EnableFunctions(params string[] functionIds)
        {
            // Like the other id-based setters, it reaches every function with that id in any
            // group, and queues the change if none is registered.
            this.SetState(functionIds, f => f.Enabled = true);
        }

        public void DisableFunctions(params string[] functionIds)
        {
            this.SetState(functionIds, f => f.Enabled = false);
        }

        public void ShowFunctions(params string[] functionIds)
        {
            this.SetState(functionIds, f => f.Hidden = false);
        }

        public void HideFunctions(params string[] functionIds)
        {
            this.SetState(functionIds, f => f.Hidden = true);
        }

        /// <summary>
        /// Sets how the functions with the given id show in the function list: enabled, disabled or hidden.
        /// </summary>
        public void SetFunctionState(string operationId, FunctionViewState state)
        {
            this.SetState(new string[] { operationId }, f =>
            {
                // Hidden keeps the current enabled flag; Enabled or Disabled also makes the
                // function visible again.
                f.Hidden = state == FunctionViewState.Hidden;
                if (state != FunctionViewState.Hidden)
                {
                    f.Enabled = state == FunctionViewState.Enabled;
                }
            });
        }

        public void DisableAllFunctions()
        {
            // Only registered functions are changed, unlike SetState, which queues the change for
            // ids not yet registered.
            Array.ForEach(this.AllFunctions(), f => f.Enabled = false);
            this.FunctionsListChanged();
        }

        /// <summary>
        /// No function may run until RestoreAllFunctions (their own states are kept).
        /// </summary>
        public void ProhibitAllFunctions()
        {
            // Reversible only by RestoreAllFunctions, which also clears the suspension.
            this.allFunctionsProhibited = true;
            this.FunctionsListChanged();
        }

        public void SuspendAllFunctions()
        {
            this.allFunctionsSuspended = true;
            this.FunctionsListChanged();
        }

        public void RestoreAllFunctions()
        {
            // Each function's own enabled flag was never changed, so each takes back the state it
            // had before the prohibit or suspend call.
            this.allFunctionsProhibited = false;
            this.allFunctionsSuspended = false;
            this.FunctionsListChanged();
        }

        public void ChangeFunctionState(string functionGroupId, string functionId, string stateId, string stateValue)
        {
            Function function = Find(functionGroupId, functionId);
            if (function == null)
            {
                return;
            }
            // A value that is not "true" or "false" in any case throws, and then nothing changes
            // and no event is raised.
            bool value = bool.Parse(stateValue);
            switch (stateId)
            {
                case _StatusEnabled:
                    function.Enabled = value;
                    break;
                case _StatusHidden:
                    function.Hidden = value;
                    break;
                case _StatusChecked:
                    function.Checked = value;
                    break;
                default:
                    // An unknown state id also leaves the function unchanged and raises no event.
                    throw new ArgumentException("Unknown function state '" + stateId + "'.");
            }
            this.FunctionsListChanged();
        }

        public object GetFunctionState(string functionGroupId, string functionId, string stateId)
        {
            // A null group matches any group, as in ExecuteFunctionId.
            Function function = Find(functionGroupId, functionId);
            if (function == null)
            {
                return null;
            }
            switch (stateId)
            {
                case _StatusEnabled:
                    // Gives the stored flag, unlike the list and ExecuteFunctionId, which also
                    // apply the prohibit and suspend flags.
                    return function.Enabled;
                case _StatusHidden:
                    return function.Hidden;
                case _StatusChecked:
                    return function.Checked;
                default:
                    throw new ArgumentException("Unknown function state '" + stateId + "'.");
            }
        }

        private bool IsEnabled(Function function)
        {
            return function.Enabled && !this.allFunctionsProhibited && !this.allFunctionsSuspended;
        }

        private void SetState(string[] functionIds, Action<Function> change)
        {
            foreach (string functionId in functionIds)
            {
                // All groups are searched, so one id can change several functions.
                Function[] found = Array.FindAll(this.AllFunctions(), f => f.Id == functionId);
                Array.ForEach(found, change);
                if (found.Length == 0)
                {
                    // Each call for an unregistered id adds another entry, and
                    // RegisterFunctionService applies them in order.
                    this.statesOfUnregistered.Add(new KeyValuePair<string, Action<Function>>(functionId, change));
                }
            }
            // One change event per call, however many ids were given.
            this.FunctionsListChanged();
        }

        private Function Find(string functionGroupId, string functionId)
        {
            // Array.Find returns the first match in registration order, or null.
            return Array.Find(this.AllFunctions(), f => f.Id == functionId && (functionGroupId == null || f.GroupId == functionGroupId));
        }

        private Function Find(int functionIndex)
        {
            return Array.Find(this.AllFunctions(), f => f.Index == functionIndex);
        }

        /// <summary>
        /// A copy of the functions: services' threads change their states while others are registered.
        /// </summary>
        private Function[] AllFunctions()
        {
            lock (this.functions)
            {
                // Callers loop over this copy without holding the lock, so registrations running
                // at the same time do not break their loops.
                return this.functions.ToArray();
            }
        }

        private void FunctionsListChanged()
        {
            // The model gets the effective enabled state, the same value the function list shows.
            Array.ForEach(this.AllFunctions(), this.WriteStates);
            // The flag is set first and cleared only once the event has been raised. Without
            // notifications or a kernel, it stays set for EnableNotifications.
            this.functionsListChanged = true;
            if (this.notificationsEnabled && this.kernel != null)
            {
                this.functionsListChanged = false;
                this.kernel.ServicesManager.NotifyEvent(_FunctionsListChangedEventId, string.Empty);
            }
        }

        /// <summary>
        /// Writes the state of the function into the functions' data (the SystemFunctions model), where the model holds it.
        /// </summary>
        private void WriteStates(Function function)
        {
            // The port is unlinked when the DTM is released, possibly while a service's thread still ends.
            IParametersManagerPort states = this.parametersManager;
            // The port is read once into a local so it cannot become null between the check and
            // the three writes.
            if (states != null)
            {
                this.WriteState(states, function, "enabled", this.IsEnabled(function));
                this.WriteState(states, function, "hidden", function.Hidden);
                this.WriteState(states, function, "checked", function.Checked);
            }
        }

        private void WriteState(IParametersManagerPort states, Function function, string state, bool value)
        {
            IAttribute attribute = states.GetAttribute(string.Format(_StatePathFormat, function.GroupId, function.Id, state));
            if (attribute != null)
            {
                attribute.ChangeFrom(this, value);
            }
        }

        #endregion

        #region Dialog boxes

        /// <summary>
        /// Shows a dialog panel of the GUI manager in a modal window of the frame, handing it the given data, and
        /// returns what the panel answered.
        /// </summary>
        public object[] DisplayComplexDialogBox(string panelId, params object[] userData)
        {
            // The data must reach the panel before the modal window opens, and the result is read
            // only after the open call returns.
            this.guiManager.SetUserDataToDialogBox(panelId, userData);
            this.kernel.ServicesManager.ExecuteExternalService(_OpenModalScreenServiceId,
                "<OpenScreenInModalWindowArgs functionId=\"" + panelId + "\"/>");
            return this.guiManager.GetDialogBoxResult(panelId);
        }

        /// <summary>
        /// Same as DisplayComplexDialogBox, for a dialog panel drawn without the window border.
        /// </summary>
        public object[] DisplayComplexDialogBoxNoBorder(string panelId, params object[] userData)
        {
            return this.DisplayComplexDialogBox(panelId, userData);
        }

        /// <summary>
        /// Shows a message box with the given lines, and returns the button pressed.
        /// </summary>
        public MsgBt DisplayMessageDialogBox(MsgConf settings, List<string> textLinesList)
        {
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            // The widest set is tested first, so flags holding all the YesNoCancel bits give three
            // buttons; anything not matched falls back to OK.
            if ((settings.buttonsList & MsgStyle.YesNoCancel) == MsgStyle.YesNoCancel)
            {
                buttons = MessageBoxButtons.YesNoCancel;
            }
            else if ((settings.buttonsList & MsgStyle.YesNo) == MsgStyle.YesNo)
            {
                buttons = MessageBoxButtons.YesNo;
            }
            else if ((settings.buttonsList & MsgStyle.OkCancel) == MsgStyle.OkCancel)
            {
                buttons = MessageBoxButtons.OKCancel;
            }

            MessageBoxIcon icon;
            switch (settings.iconType)
            {
                case MsgIco.Error:
                    icon = MessageBoxIcon.Error;
                    break;
                case MsgIco.Warning:
                    icon = MessageBoxIcon.Warning;
                    break;
                case MsgIco.Question:
                    icon = MessageBoxIcon.Question;
                    break;
                default:
                    icon = MessageBoxIcon.Information;
                    break;
            }

            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
            // No is the second button of both YesNo and YesNoCancel, and also maps to the second
            // button with OKCancel. Cancel is the second button of OKCancel but the third of
            // YesNoCancel. With OK alone the first button stays the default.
            if ((settings.defaultResultButton == MsgBt.No && buttons != MessageBoxButtons.OK) ||
                (settings.defaultResultButton == MsgBt.Cancel && buttons == MessageBoxButtons.OKCancel))
            {
                defaultButton = MessageBoxDefaultButton.Button2;
            }
            else if (settings.defaultResultButton == MsgBt.Cancel && buttons == MessageBoxButtons.YesNoCancel)
            {
                defaultButton = MessageBoxDefaultButton.Button3;
            }

            // A null list shows an empty message.
            string text = textLinesList != null ? string.Join(Environment.NewLine, textLinesList.ToArray()) : string.Empty;
            switch (MessageBox.Show(text, settings.title, buttons, icon, defaultButton))
            {
                case DialogResult.Yes:
                    return MsgBt.Yes;
                case DialogResult.No:
                    return MsgBt.No;
                case DialogResult.Cancel:
                    return MsgBt.Cancel;
                case DialogResult.OK:
                    return MsgBt.Ok;
                default:
                    // Any other dialog result, such as closing without a listed button, gives
                    // None.
                    return MsgBt.None;
            }
        }

        #endregion

        #region Brick

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            // The provided port is created while loading, so it exists before other bricks link to
            // it.
            this.functionsProvider = new FunctionsManagerPort(this);
        }

        protected override void Initializing()
        {
        }

        protected override void LoadingData(XmlElement dataElement)
        {
        }

        protected override void Releasing()
        {
            // The list is cleared under its lock because service threads may still be reading it.
            // The prohibit, suspend and notification flags are not reset.
            lock (this.functions)
            {
                this.functions.Clear();
            }
            this.statesOfUnregistered.Clear();
        }

        protected override void Saving(XmlElement savedDataElement)
        {
        }

        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }

        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
        }

        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
        }

        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }

        protected override void OnLoadContext(XmlElement elementContext)
        {
        }

        public override void BeforeRelease()
        {
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        #endregion
    }
}

/*
 * Bridges the scope panel's HMI and the scope controller and model. TreatCurrentRequest sorts each
 * incoming request into a get, set or perform-action message, dispatches it by string id to
 * controller or model calls, and wraps the result in a response stamped with the panel id.
 * InitializePresenter resolves the brick, services, configuration and controller, then subscribes
 * to model and service events; ReleasePresenter detaches the same handlers, so the two calls form
 * a pair. The event handlers push changes back to the HMI through SendInfoToHMI. The firstRun flag
 * is shared between the keep-trace handler and the actions that reset trace state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using RENLAVO.FM;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using Linker;
using ScopeCommon;
using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.Properties;
using ScopeGUI.Services;
using UIMessagesLibrary.UISpecificMessages;

namespace ScopeGUI
{
    /// <summary>
    /// Scope UIPresenter with which we interact
    /// it is the bridge between HMI and the Model/Controller
    /// </summary>
    public class ScopeBusinessPresenter : FunctionalBusinessPresenter
    {
        /// <summary>
        /// The scope GUI brick.
        /// </summary>
        private ScopeGUIBrick scopeGUIBrick;

        /// <summary>
        /// The main scope model.
        /// </summary>
        private IScopeConfiguration scopeConfiguration;

        /// <summary>
        /// The scope controller.
        /// </summary>
        private ScopeController scopeController;

        /// <summary>
        /// The services manager.
        /// </summary>
        private ServiceManager servicesManager;

        /// <summary>
        /// The scope services.
        /// </summary>
        private IScopeServices iScopeServices;

        /// <summary>
        /// The function manager.
        /// </summary>
        private RENLAVO.FM.Architecture.IFunctionsProvider functionManager;

        /// <summary>
        /// Indicates if it is the first trace.
        /// </summary>
        private bool firstRun = true;

        /// <summary>
        /// Gets the panel Id.
        /// </summary>
        public string PanelId
        {
            get
            {
                // Returns the id stored by InitializePresenter; before that call it holds whatever
                // the inherited field contained.
                return this.panelId;
            }
        }

        /// <summary>
        /// Treats the current request.
        /// </summary>
        /// <param name="request">The present request.</param>
        /// <returns> Response message.</returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            // Stays null when the request is none of the three handled kinds, or when any step
            // below throws, so callers must cope with a null response.
            UiResponseMessage response = null;

            // Every exception from the dispatch methods is caught below and becomes a null return.
            // This includes the InvalidCastException from the unboxing casts in SetInfoIdValue:
            // for example, a boxed int sent for "Duration" cannot unbox to double.
            try
            {
                SetInfoRqst setInfoRequest;
                GetInfoRqst getInfoRequest;
                PerformActionRqst performAction;

                // set info
                setInfoRequest = request as SetInfoRqst;
                // The as-casts are tried in the order set, get, perform; the first match wins and
                // the remaining kinds are never examined.
                if (setInfoRequest != null)
                {
                    // When SetInfoIdValue returns, its response is a SetInfoRsp whose Success
                    // tells whether the id and value were accepted.
                    response = this.SetInfoIdValue(setInfoRequest.InfoId, setInfoRequest.Value);
                }
                else
                {
                    // get info
                    getInfoRequest = request as GetInfoRqst;
                    if (getInfoRequest != null)
                    {
                        // GetInfoIdValue returns a response even for unknown ids, so a get request
                        // that completes without throwing never yields null.
                        response = this.GetInfoIdValue(getInfoRequest.InfoId);
                    }
                    else
                    {
                        // perform action
                        performAction = request as PerformActionRqst;
                        if (performAction != null)
                        {
                            // Arguments is passed untyped; PerformAction chooses between its two
                            // switch tables depending on whether it is a ParamControlInfo.
                            response = this.PerformAction(performAction.ActionId, performAction.Arguments);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return response;
        }

        /// <summary>
        /// Initializes the presenter after creation.
        /// </summary>
        /// <param name="id">The panel ID.</param>
        /// <returns> boolean success.</returns>
        public override bool InitializePresenter(string id)
        {
            // The id is stored first because every response and HMI event built later is
            // constructed with it.
            this.panelId = id;
            // Only the first ScopeGUIBrick returned is used. An empty list makes the index below
            // throw, and nothing in this method catches it.
            IList<ScopeGUIBrick> scopeGUIBricks = this.kernel.ElementsProvider.GetElements<ScopeGUIBrick>();
            this.scopeGUIBrick = scopeGUIBricks[0];

            // The services manager and function manager are read from that same brick, so every
            // collaborator this presenter uses comes from one instance.
            this.servicesManager = scopeGUIBricks[0].ServicesManager;
            this.functionManager = scopeGUIBricks[0].FunctionManager;
            // The subscriptions below dereference the configuration and scope services resolved
            // here, so both must be resolvable from the service manager at this point.
            this.scopeConfiguration = this.servicesManager.GetService<IScopeConfiguration>();
            this.scopeController = this.scopeGUIBrick.Controller;
            // Gives the controller a back-reference to this presenter before any events are wired,
            // so the controller can reach it as soon as notifications start.
            this.scopeController.SetBusinessPresenter(this);
            this.iScopeServices = this.servicesManager.GetService<IScopeServices>();
            // Publishes this presenter's Linker as the ILinker service so that other users of the
            // service manager can resolve it.
            this.servicesManager.RegisterService<ILinker>(this.Linker);

            // Register ScopeModel
            this.scopeConfiguration.SlowScope.Capture.CaptureDataValueChanged += this.OnCaptureCaptureDataValueChanged;
            this.scopeConfiguration.FastScope.Capture.CaptureDataValueChanged += this.OnCaptureCaptureDataValueChanged;

            // Each acquisition change is turned into an HMI event by its matching handler.
            // ReleasePresenter removes exactly these five subscriptions.
            this.scopeConfiguration.Acquisition.RemainingTimeChange += this.OnAcquisitionRemainingTimeChange;
            this.scopeConfiguration.Acquisition.RunChange += this.OnAcquisitionRunChange;
            this.scopeConfiguration.Acquisition.StartEnableChange += this.OnAcquisitionStartEnableChange;
            this.scopeConfiguration.Acquisition.StatusChange += this.OnAcquisitionStatusChange;
            this.scopeConfiguration.Acquisition.StopEnableChange += this.OnAcquisitionStopEnableChange;

            // These are service-level enable and state events. ScopeStartEnable and
            // ScopeStopEnable publish the same HMI ids ("StartEnable", "StopEnable") as the
            // acquisition handlers, so the HMI shows whichever value was sent last.
            this.iScopeServices.ScopeConfigureEnable += this.iScopeServices_ScopeConfigureEnable;
            this.iScopeServices.ScopeForceTriggerStartEnable += this.iScopeServices_ScopeForceTriggerStartEnable;
            this.iScopeServices.ScopeStartEnable += this.iScopeServices_ScopeStartEnable;
            this.iScopeServices.ScopeStopEnable += this.iScopeServices_ScopeStopEnable;
            this.iScopeServices.PrepareToExecute += this.iScopeServices_PrepareToExecute;
            this.iScopeServices.ProcessKeepTrace += this.iScopeServices_ProcessKeepTrace;

            this.scopeConfiguration.Acquisition.ScopeStateCurrentChanged += this.OnAcquisitionScopeStateCurrentChanged;

            // Links are registered on the settings data of the scope that is active at this
            // moment.
            this.scopeConfiguration.ActiveScope.SettingsData.RegisterLinks();

            // Always reports true; any failure during initialization surfaces as an exception
            // instead.
            return true;
        }

        /// <summary>
        /// Releases the instance  of the presenter.
        /// </summary>
        /// <returns>  the result of the release.</returns>
        public override bool ReleasePresenter()
        {
            // Each -= here mirrors a += in InitializePresenter. Dropping one would leave this
            // presenter receiving that event after release.
            this.scopeConfiguration.SlowScope.Capture.CaptureDataValueChanged -= this.OnCaptureCaptureDataValueChanged;
            this.scopeConfiguration.FastScope.Capture.CaptureDataValueChanged -= this.OnCaptureCaptureDataValueChanged;

            this.scopeConfiguration.Acquisition.RemainingTimeChange -= this.OnAcquisitionRemainingTimeChange;
            this.scopeConfiguration.Acquisition.RunChange -= this.OnAcquisitionRunChange;
            this.scopeConfiguration.Acquisition.StartEnableChange -= this.OnAcquisitionStartEnableChange;
            this.scopeConfiguration.Acquisition.StatusChange -= this.OnAcquisitionStatusChange;
            this.scopeConfiguration.Acquisition.StopEnableChange -= this.OnAcquisitionStopEnableChange;

            this.iScopeServices.ScopeConfigureEnable -= this.iScopeServices_ScopeConfigureEnable;
            this.iScopeServices.ScopeForceTriggerStartEnable -= this.iScopeServices_ScopeForceTriggerStartEnable;
            this.iScopeServices.ScopeStartEnable -= this.iScopeServices_ScopeStartEnable;
            this.iScopeServices.ScopeStopEnable -= this.iScopeServices_ScopeStopEnable;
            this.iScopeServices.PrepareToExecute -= this.iScopeServices_PrepareToExecute;

            this.iScopeServices.ProcessKeepTrace -= this.iScopeServices_ProcessKeepTrace;
            this.scopeConfiguration.Acquisition.ScopeStateCurrentChanged -= this.OnAcquisitionScopeStateCurrentChanged;

            // Undoes the RegisterLinks call made during initialization, acting on whichever scope
            // is active when release runs.
            this.scopeConfiguration.ActiveScope.SettingsData.UnRegisterLinks();

            return true;
        }

        /// <summary>
        /// Notification of the linked data changes.
        /// </summary>
        /// <param name="objectId">Id of the object.</param>
        /// <param name="newValue">New value of the linked data.</param>
        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            // Non-string object ids yield null and are ignored.
            string id = objectId as string;

            if (id != null)
            {
                // Only ids carrying the SETTINGS prefix are routed, and all of them go to the
                // settings controller. Any other linked-data id reaching this presenter is not
                // forwarded.
                if (id.StartsWith("SETTINGS"))
                {
                    this.scopeController.SettingsController.NotificationLinkedDataHasChanged(id, newValue);
                }
            }
        }

        /// <summary>
        /// Gets the specified information by retrieving the value corresponding to the given key.
        /// </summary>
        /// <param name="infoId">identifier name of the information.</param>
        /// <returns> response</returns>
        private UiResponseMessage GetInfoIdValue(string infoId)
        {
            // The response echoes the requested id. Value stays at its default when the id matches
            // no case, so an unknown id produces an empty response rather than an error.
            GetInfoRsp response = new GetInfoRsp(this.panelId) { InfoId = infoId };
            switch (infoId)
            {
                case "InitializeScope":
                    // Gathers the visibility and capability flags the panel needs at start-up; see
                    // Initialize for how each flag is obtained.
                    response.Value = this.Initialize();
                    break;

                // Controller
                // Controller.General
                case "HasTraces":
                    // The controller's HasTrace flag is returned as is, letting the HMI know
                    // whether any trace exists.
                    response.Value = this.scopeController.HasTrace;
                    break;

                case "SamplingData":
                    // Bundles the supported durations, rates, preset rates and Rdc values into one
                    // object, so the HMI gets them in a single request.
                    response.Value = this.GetSamplingData();
                    break;

                case "Duration":
                    // Duration, Rate and PresetRate read the channel controller's current values;
                    // Duration and Rate have setters of the same name in SetInfoIdValue.
                    response.Value = this.scopeController.ChannelController.GetSamplingDuration();
                    break;

                case "Rate":
                    response.Value = this.scopeController.ChannelController.GetSamplingRate();
                    break;

                case "PresetRate":
                    response.Value = this.scopeController.ChannelController.PresetRate;
                    break;

                case "CurrentChannelParameters":
                    // The current channel, settings and capture parameter sets are fetched through
                    // the top-level controller, while the parameter lists come from the specific
                    // sub-controllers.
                    response.Value = this.scopeController.GetCurrentChannelParameters();
                    break;

                case "GetChannelParameterList":
                    response.Value = this.scopeController.ChannelController.GetParameterList();
                    break;

                // Controller.TriggerController
                case "TriggerConfigData":
                    // The trigger getters below all go to the trigger controller and return its
                    // current state unchanged.
                    response.Value = this.scopeController.TriggerController.GetTriggerConfigData();
                    break;

                case "GetTriggerParameterList":
                    response.Value = this.scopeController.TriggerController.GetParameterList();
                    break;

                case "GetSelectedTriggerParameters":
                    response.Value = this.scopeController.TriggerController.GetSelectedParameters();
                    break;

                case "GetTriggerMode":
                    response.Value = this.scopeController.TriggerController.GetTriggerMode();
                    break;

                case "GetTriggerDelay":
                    response.Value = this.scopeController.TriggerController.GetTriggerDelay();
                    break;

                case "GetTriggerFilter":
                    response.Value = this.scopeController.TriggerController.GetTriggerFilter();
                    break;

                case "GetStartStopDelayFilter":
                    response.Value = this.scopeController.TriggerController.GetStartStopDelayFilter();
                    break;

                // Controller.SettingParamsController
                case "CurrentSettingsParameters":
                    response.Value = this.scopeController.GetCurrentSettingsParameters();
                    break;

                case "GetSettingsParameterList":
                    response.Value = this.scopeController.SettingsController.GetParameterList();
                    break;

                // Controller.CaptureDataParamsController
                case "InitCaptureData":
                    // Returns a two-element array: index 0 is the capture data's
                    // ScopeMaxParameters and index 1 its CaptureDataSupported flag. The HMI must
                    // read the values by position.
                    response.Value = new Object[] { this.scopeController.CaptureData.ScopeMaxParameters, this.scopeController.CaptureData.CaptureDataSupported };
                    break;

                case "CurrentCaptureParameters":
                    response.Value = this.scopeController.GetCurrentCaptureParameters();
                    break;

                case "GetCaptureParameterList":
                    response.Value = this.scopeController.CaptureDataController.GetParameterList();
                    break;

                // Model
                case "Acquisition_StartEnable":
                    // These entries read the model's acquisition state directly rather than
                    // through a controller. They return the same values that the acquisition
                    // change handlers push as events.
                    response.Value = this.scopeConfiguration.Acquisition.StartEnable;
                    break;

                case "Acquisition_StopEnable":
                    response.Value = this.scopeConfiguration.Acquisition.StopEnable;
                    break;

                case "Acquisition_Status":
                    response.Value = this.scopeConfiguration.Acquisition.Status;
                    break;

                case "ActiveScopeType":
                    // Reports which scope type the configuration currently treats as active.
                    response.Value = this.scopeConfiguration.ActiveScopeType;
                    break;
            }

            return response;
        }

        /// <summary>
        /// Sets the specific value corresponding to the given key.
        /// </summary>
        /// <param name="infoId">identifier name of the information.</param>
        /// <param name="newValue">new value in the information.</param>
        /// <returns> response</returns>
        private UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            // Success starts false, so unknown ids, and guarded values that fail their type check,
            // report failure without changing anything.
            SetInfoRsp response = new SetInfoRsp(this.panelId) { InfoId = infoId, Success = false };
            switch (infoId)
            {
                // Controller
                // Controller.General
                case "MarkParameterValidatedStatusChanged":
                    // The as-casts and is-checks in these cases guard the value's type; a value of
                    // the wrong type leaves Success false instead of throwing.
                    SettingParamControlInfo param = newValue as SettingParamControlInfo;
                    if (param != null)
                    {
                        this.scopeConfiguration.ActiveScope.SettingsData.MarkParameterValidatedStatusChanged(param);
                        response.Success = true;
                    }

                    break;

                case "Duration":
                    // Here and for "Rate" the value is unboxed directly. Anything other than a
                    // boxed double, even a boxed int or float, throws InvalidCastException, which
                    // TreatCurrentRequest turns into a null response.
                    this.scopeController.ChannelController.SetSamplingDuration((double)newValue);
                    response.Success = true;
                    break;

                case "Rate":
                    this.scopeController.ChannelController.SetSamplingRate((double)newValue);
                    response.Success = true;
                    break;

                case "SamplingLevel":
                    // newValue as string passes null to the controller for a non-string value, and
                    // the case still reports success.
                    this.scopeController.ChannelController.SetSamplingLevel(newValue as string);
                    response.Success = true;
                    break;

                case "TraceDisplayMode":
                    // Unboxed directly to TraceDisplayType; a boxed value of an incompatible type
                    // throws here and is caught upstream.
                    this.scopeController.ChannelController.SetTraceDisplayMode((TraceDisplayType)newValue);
                    response.Success = true;
                    break;

                case "ChannelColor":
                    ChannelParamControlInfo channelColor = newValue as ChannelParamControlInfo;
                    if (channelColor != null)
                    {
                        this.scopeController.ChannelController.SetChannelColor(channelColor);
                        response.Success = true;
                    }

                    break;

                case "ChannelEnable":
                    ChannelParamControlInfo channelEnable = newValue as ChannelParamControlInfo;
                    if (channelEnable != null)
                    {
                        this.scopeController.ChannelController.SetChannelEnable(channelEnable);
                        response.Success = true;
                    }

                    break;

                case "ScopeTypeChanged":
                    // Scope selects the slow scope and FScope the fast one. Any other ScopeType
                    // value changes nothing but still reports success.
                    if (newValue is ScopeType)
                    {
                        ScopeType scopeType = (ScopeCommon.ScopeType)newValue;
                        if (scopeType == ScopeType.Scope)
                        {
                            this.scopeController.SelectSlowScope();
                        }
                        else if (scopeType == ScopeType.FScope)
                        {
                            this.scopeController.SelectFastScope();
                        }

                        response.Success = true;
                    }

                    break;

                // Model
                case "Loading":
                    if (newValue is bool)
                    {
                        // The loading flag is forwarded to the controller only when the value is a
                        // boxed bool.
                        this.scopeController.SetLoadingState((bool)newValue);
                        response.Success = true;
                    }

                    break;

                // Model.Functions
                case "SetFunctions":
                    if (newValue is FunctionState)
                    {
                        // A FunctionState value is passed through to the controller unchanged.
                        this.scopeController.SetFunctions((FunctionState)newValue);
                        response.Success = true;
                    }

                    break;

                // Controller.TriggerController
                case "SetTriggerMode":
                    EnumDataObject triggerMode = newValue as EnumDataObject;
                    if (triggerMode != null)
                    {
                        // The trigger mode arrives as an EnumDataObject; any other type leaves
                        // Success false.
                        this.scopeController.TriggerController.SetTriggerMode(triggerMode);
                        response.Success = true;
                    }

                    break;

                case "SetTriggerDelay":
                    // Two shapes are accepted: a bare double sets the delay, or a two-element
                    // array [StartStop, double] sets it for that start/stop side. An array of any
                    // other length or element types is ignored.
                    if (newValue is double)
                    {
                        this.scopeController.TriggerController.SetTriggerDelay((double)newValue);
                        response.Success = true;
                    }
                    else
                    {
                        Object[] delay = newValue as Object[];
                        if (delay != null && delay.Length == 2 && delay[0] is StartStop && delay[1] is double)
                        {
                            this.scopeController.TriggerController.SetTriggerDelay((StartStop)delay[0], (double)delay[1]);
                        }
                    }

                    break;

                case "SetTriggerFilter":
                    // Accepts the same two shapes as SetTriggerDelay, but routes them to the
                    // filter setters.
                    if (newValue is double)
                    {
                        this.scopeController.TriggerController.SetTriggerFilter((double)newValue);
                        response.Success = true;
                    }
                    else
                    {
                        Object[] filter = newValue as Object[];
                        if (filter != null && filter.Length == 2 && filter[0] is StartStop && filter[1] is double)
                        {
                            this.scopeController.TriggerController.SetTriggerFilter((StartStop)filter[0], (double)filter[1]);
                        }
                    }

                    break;

                case "SetTriggerView":
                    if (newValue is TriggerType)
                    {
                        // Switches the trigger controller's view to the given TriggerType.
                        this.scopeController.TriggerController.SetTriggerView((TriggerType)newValue);
                        response.Success = true;
                    }

                    break;
            }

            return response;
        }

        /// <summary>
        /// Perform action for the sent actionId.
        /// </summary>
        /// <param name="actionId">the ID of action performed.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns> response</returns>
        private UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Success starts true, and only the default branches clear it. A known action whose
            // argument check fails therefore still returns Success true, with Result left unset.
            PerformActionRspExt response = new PerformActionRspExt(this.panelId);
            response.Success = true;
            // The argument's type picks the table. A ParamControlInfo, or a subclass, selects the
            // first switch; anything else, including null, selects the second. An action listed
            // only in the other table falls to default and fails: "AddSettingParameter" sent with
            // a ParamControlInfo reports Success false.
            ParamControlInfo param = arguments as ParamControlInfo;
            if (param != null)
            {
                switch (actionId)
                {
                    // Model.Settings
                    case "GetIncrementedEditModeValue":
                        // The three edit-mode lookups act on the active scope's settings data, so
                        // their results follow whichever scope is currently selected.
                        response.Result = this.scopeConfiguration.ActiveScope.SettingsData.GetIncrementedEditModeValue(param);
                        break;

                    case "GetDecrementedEditModeValue":
                        response.Result = this.scopeConfiguration.ActiveScope.SettingsData.GetDecrementedEditModeValue(param);
                        break;

                    case "GetEditModeValue":
                        response.Result = this.scopeConfiguration.ActiveScope.SettingsData.GetEditModeValue(param);
                        break;

                    // Controller
                    // Controller.ChannelParamsController
                    case "AddChannelParameter":
                        // param as ChannelParamControlInfo yields null for other ParamControlInfo
                        // subtypes, and that null is passed straight to the controller, as in the
                        // delete case below.
                        response.Result = this.scopeController.ChannelController.AddParameter(param as ChannelParamControlInfo);
                        break;

                    case "DeleteChannelParameter":
                        response.Result = this.scopeController.ChannelController.RemoveParameter(param as ChannelParamControlInfo);
                        break;

                    case "GetChannelParameter":
                        // Only Path and DeviceName are used to identify the channel parameter to
                        // fetch.
                        response.Result = this.scopeController.ChannelController.GetParameter(param.Path, param.DeviceName);
                        break;

                    case "ChangeTraceSelection":
                        TraceControlInfo traceControlInfo = param as TraceControlInfo;
                        if (traceControlInfo != null)
                        {
                            // ChangeTraceSelection returns nothing, so Result is set to true here
                            // once the call completes.
                            this.scopeController.ChannelController.ChangeTraceSelection(traceControlInfo.Path, traceControlInfo.DeviceName, traceControlInfo.Selected);
                            response.Result = true;
                        }

                        break;

                    case "AddComment":
                        TraceControlInfo captionName = param as TraceControlInfo;
                        if (captionName != null)
                        {
                            response.Result = this.scopeController.ChannelController.AddComment(captionName);
                        }

                        break;

                    case "AddChannelInfoToTrace":
                        ChannelParamControlInfo channelInfo = param as ChannelParamControlInfo;
                        if (channelInfo != null)
                        {
                            // No Result is assigned for this action, so the response carries only
                            // Success.
                            this.scopeController.ChannelController.AddChannelInfoToTrace(channelInfo);
                        }

                        break;

                    // Controller.TriggerController
                    case "AddTriggerParameter":
                        TriggerParamControlInfo triggerInfo = param as TriggerParamControlInfo;
                        if (triggerInfo != null)
                        {
                            response.Result = this.scopeController.TriggerController.AddParameter(triggerInfo);
                        }

                        break;

                    case "DeleteTriggerParameter":
                        TriggerParamControlInfo trigger = param as TriggerParamControlInfo;
                        if (trigger != null)
                        {
                            // The removal is limited to the list carried on the parameter itself
                            // through its TriggerList property.
                            response.Result = this.scopeController.TriggerController.RemoveParameter(trigger, trigger.TriggerList);
                        }

                        break;

                    case "UpdateTrigger":
                        TriggerParamControlInfo triggerParam = param as TriggerParamControlInfo;
                        if (triggerParam != null)
                        {
                            this.scopeController.TriggerController.UpdateTrigger(triggerParam, triggerParam.TriggerList);
                            response.Result = true;
                        }

                        break;

                    case "UpdateStarStopTrigger":
                        TriggerParamControlInfo triggerStartStopParam = param as TriggerParamControlInfo;
                        if (triggerStartStopParam != null)
                        {
                            // This overload takes the side from the parameter's own StartStop
                            // property and uses the parameter itself as the update.
                            this.scopeController.TriggerController.UpdateTrigger(triggerStartStopParam.StartStop, triggerStartStopParam);
                            response.Result = true;
                        }

                        break;

                    case "GetIncrementedEditModeValue_Trigger":
                        // The _Trigger actions mirror the settings edit-mode actions above but go
                        // through the trigger controller. They step values up or down and convert
                        // the given parameter between raw, edit-mode and display forms.
                        response.Result = this.scopeController.TriggerController.GetIncrementedEditModeValue(param);
                        break;

                    case "GetDecrementedEditModeValue_Trigger":
                        response.Result = this.scopeController.TriggerController.GetDecrementedEditModeValue(param);
                        break;

                    case "GetEditModeValue_Trigger":
                        response.Result = this.scopeController.TriggerController.GetEditModeValue(param);
                        break;

                    case "GetRawValueFromDisplayModeValue_Trigger":
                        response.Result = this.scopeController.TriggerController.GetRawFromDisplayValue(param);
                        break;

                    case "GetEditModeValueFromRawValue_Trigger":
                        response.Result = this.scopeController.TriggerController.GetEditModeValueFromRawValue(param);
                        break;

                    case "GetDisplayModeFromRawValue_Trigger":
                        response.Result = this.scopeController.TriggerController.GetDisplayValueFromRawValue(param);
                        break;

                    case "OnControlValidate_Trigger":
                        // Validation of a trigger control is delegated to the controller, and its
                        // result is returned as Result.
                        response.Result = this.scopeController.TriggerController.OnControlValidate(param);
                        break;

                    // Controller.SettingParamsController
                    case "DeleteSettingParameter":
                        response.Result = this.scopeController.SettingsController.RemoveParameter(param as SettingParamControlInfo);
                        break;

                    // Controller.CaptureDataParamsController
                    case "DeleteCaptureParameter":
                        // Unlike channel and settings removal, the capture controller takes the
                        // base ParamControlInfo without a cast.
                        response.Result = this.scopeController.CaptureDataController.RemoveParameter(param);
                        break;

                    case "GetCaptureParameter":
                        response.Result = this.scopeController.CaptureDataController.GetParameter(param.Path, param.DeviceName);
                        break;

                    default:
                        response.Success = false;
                        break;
                }
            }
            else
            {
                // Here arguments is not a ParamControlInfo, so each case checks its own expected
                // shape before calling anything.
                switch (actionId)
                {
                    // Controller
                    // Controller.SettingParamsController
                    case "AddSettingParameter":
                        if (arguments is int)
                        {
                            // Only a boxed int is accepted; it is handed to the settings
                            // controller unchanged.
                            response.Result = this.scopeController.SettingsController.AddParameter((int)arguments);
                        }

                        break;

                    case "WriteEditModeValue":
                        // Accepts either a two-element array [SettingParamControlInfo, bool] for a
                        // single parameter or an IList<SettingParamControlInfo> for a batch. The
                        // array form is tested first.
                        Object[] controlWrite = arguments as Object[];
                        if (controlWrite != null && controlWrite.Length == 2 && controlWrite[0] is SettingParamControlInfo && controlWrite[1] is bool)
                        {
                            response.Result = this.scopeConfiguration.ActiveScope.SettingsData.WriteEditModeValue(controlWrite[0] as SettingParamControlInfo, (bool)controlWrite[1]);
                        }
                        else if (arguments is IList<SettingParamControlInfo>)
                        {
                            response.Result = this.scopeConfiguration.ActiveScope.SettingsData.WriteEditModeValue(arguments as IList<SettingParamControlInfo>);
                        }

                        break;

                    case "ModifySettingParameter":
                        Object[] control = arguments as Object[];
                        // The parameter arrives wrapped in a one-element array. Since an object[]
                        // is not a ParamControlInfo, wrapping keeps this action in this table.
                        if (control != null && control.Length == 1 && control[0] is SettingParamControlInfo)
                        {
                            response.Result = this.scopeController.SettingsController.ModifyParameter(control[0] as SettingParamControlInfo);
                        }

                        break;

                    // Controller.TriggerController
                    case "AddStartStopTriggerParameter":
                        Object[] addStartStop = arguments as Object[];
                        // Both array elements must be TriggerParamControlInfo; they are passed to
                        // the two-argument AddParameter in array order.
                        if (addStartStop != null && addStartStop.Length == 2 && addStartStop[0] is TriggerParamControlInfo && addStartStop[1] is TriggerParamControlInfo)
                        {
                            response.Result = this.scopeController.TriggerController.AddParameter(addStartStop[0] as TriggerParamControlInfo, addStartStop[1] as TriggerParamControlInfo);
                        }

                        break;

                    case "ModifyTriggerParameter":
                        Object[] modify = arguments as Object[];
                        if (modify != null && modify.Length == 2 && modify[0] is TriggerParamControlInfo && modify[1] is TriggerParamControlInfo)
                        {
                            response.Result = this.scopeController.TriggerController.ModifyParameter(modify[0] as TriggerParamControlInfo, modify[1] as TriggerParamControlInfo);
                        }

                        break;

                    case "ModifyStartStopTriggerParameter":
                        Object[] modifyStartStop = arguments as Object[];
                        // Expects three elements: two TriggerParamControlInfo followed by a
                        // StartStop. The StartStop becomes the first argument of ModifyParameter,
                        // followed by elements 0 and 1 in order.
                        if (modifyStartStop != null && modifyStartStop.Length == 3 && modifyStartStop[0] is TriggerParamControlInfo && modifyStartStop[1] is TriggerParamControlInfo && modifyStartStop[2] is StartStop)
                        {
                            response.Result = this.scopeController.TriggerController.ModifyParameter((StartStop)modifyStartStop[2], modifyStartStop[0] as TriggerParamControlInfo, modifyStartStop[1] as TriggerParamControlInfo);
                        }

                        break;

                    case "RestoreTheLastParametersInSingleAutoModes":
                        // The three trigger actions here take no arguments, so any value,
                        // including null, reaches them.
                        response.Result = this.scopeController.TriggerController.RestoreTheLastParametersInSingleAutoModes();
                        break;

                    case "GetExistingParamsForStartStop":
                        response.Result = this.scopeController.TriggerController.GetExistingParamsForStartStop();
                        break;

                    case "GetStartStopTriggerParameter":
                        response.Result = this.scopeController.TriggerController.GetStartStopTriggerParameter();
                        break;

                    // Controller.ChannelParamsController
                    case "ModifyChannelParameter":
                        Object[] mod = arguments as Object[];
                        // Both elements must be ChannelParamControlInfo and are passed in array
                        // order.
                        if (mod != null && mod.Length == 2 && mod[0] is ChannelParamControlInfo && mod[1] is ChannelParamControlInfo)
                        {
                            response.Result = this.scopeController.ChannelController.ModifyParameter(mod[0] as ChannelParamControlInfo, mod[1] as ChannelParamControlInfo);
                        }

                        break;

                    // Controller.CaptureDataParamsController
                    case "AddCaptureParameter":
                        if (arguments is int)
                        {
                            // Only a boxed int is accepted, mirroring AddSettingParameter.
                            response.Result = this.scopeController.CaptureDataController.AddParameter((int)arguments);
                        }

                        break;

                    case "ModifyCaptureParameter":
                        Object[] modCapture = arguments as Object[];
                        // The capture parameter arrives wrapped in a one-element array because a
                        // bare ParamControlInfo would be routed to the first table.
                        if (modCapture != null && modCapture.Length == 1 && modCapture[0] is ParamControlInfo)
                        {
                            response.Result = this.scopeController.CaptureDataController.ModifyParameter(modCapture[0] as ParamControlInfo);
                        }

                        break;

                    // Model.Traces
                    case "DeleteAllTrace":
                        // Clearing all traces also resets firstRun, so the next enabled keep-trace
                        // event only primes the counter and sends no ProcessKeepTrace update.
                        response.Result = this.scopeController.DeleteAllTraces();
                        this.firstRun = true;
                        break;

                    case "TraceDeleted":
                        // arguments as string passes null for a non-string value, and Result is
                        // still set to true.
                        this.scopeController.TraceController.TraceDeleted(arguments as string);
                        response.Result = true;
                        break;

                    case "ForceTrigger":
                        // The acquisition commands here return nothing, so Result is set to true
                        // after each call completes.
                        this.scopeController.TraceController.ForceTrigger();
                        response.Result = true;
                        break;

                    case "StopDataAcquisition":
                        this.scopeController.TraceController.StopDataAcquisition();
                        response.Result = true;
                        break;

                    case "PrepareStartDataAcquisition":
                        this.scopeController.TraceController.PrepareStartDataAcquisition();
                        response.Result = true;
                        break;

                    case "StartDataAcquisition":
                        this.scopeController.TraceController.StartDataAcquisition();
                        response.Result = true;
                        break;

                    case "SelectTrace":
                        Object[] select = arguments as Object[];
                        // Needs exactly two strings, which are forwarded to SelectTrace in order.
                        if (select != null && select.Length == 2 && select[0] is string && select[1] is string)
                        {
                            this.scopeController.TraceController.SelectTrace(select[0] as string, select[1] as string);
                            response.Result = true;
                        }

                        break;

                    case "GetParametersFromTrace":
                        // A non-string argument leaves Result unset while Success stays true.
                        string traceId = arguments as string;
                        if (traceId != null)
                        {
                            response.Result = this.scopeController.TraceController.GetParametersFromTrace(traceId);
                        }

                        break;

                    case "AddCommentTrace":
                        string comment = arguments as string;
                        if (comment != null)
                        {
                            this.scopeController.ChannelController.AddCommentTrace(comment);
                            response.Result = true;
                        }

                        break;

                    case "SetKeepTrace":
                        if (arguments is bool)
                        {
                            bool keepTrace = (bool)arguments;
                            // Turning keep-trace on or off resets firstRun. The flag is written to
                            // both the acquisition and the configuration, and ProcessKeepTrace
                            // later reads the configuration's copy.
                            if (this.scopeConfiguration != null)
                            {
                                this.firstRun = true;
                                this.scopeConfiguration.Acquisition.KeepTrace = keepTrace;
                                this.scopeConfiguration.KeepTrace = keepTrace;
                                // Switching keep-trace off also resets the next-active-trace
                                // counter held by the configuration.
                                if (!keepTrace)
                                {
                                    this.scopeConfiguration.ResetNextActiveTrace();
                                }
                            }
                        }

                        break;

                    case "FetchTraceDataList":
                        response.Result = this.scopeController.TraceController.FetchTraceDataList();
                        break;

                    // Controller
                    // Controller.TraceController
                    case "GetTraceDataForChannel":
                        // The string argument is treated as a capture id here and as a channel id
                        // in the next case.
                        string captureId = arguments as string;
                        if (captureId != null)
                        {
                            response.Result = this.scopeController.TraceController.GetTraceListWithData(captureId);
                        }

                        break;

                    case "GetTraceListForChannel":
                        string channelId = arguments as string;
                        if (channelId != null)
                        {
                            response.Result = this.scopeController.TraceController.GetTraceList(channelId);
                        }

                        break;

                    // Controller.SettingParamsController
                    case "UpdateParameterSettingsModel":
                        // Result is not assigned for this action or for IncrementNextActiveTrace,
                        // so only Success is meaningful.
                        this.scopeConfiguration.ActiveScope.SettingsData.UpdateParameterSettingsModel();
                        break;

                    // IncrementNextActiveTrace
                    case "IncrementNextActiveTrace":
                        this.scopeConfiguration.IncrementNextActiveTrace();
                        break;

                    case "SaveScopeConfiguration":
                        // Open, save, import and export all return the controller's boolean result
                        // as Result.
                        response.Result = this.SaveScopeConfiguration();
                        break;

                    case "OpenScopeConfiguration":
                        response.Result = this.OpenScopeConfiguration();
                        break;
                    case "SaveAll":
                        // SaveAll writes fixed, timestamped file names and reports through
                        // dialogs, so nothing is returned to the HMI.
                        this.SaveAll();
                        break;
                    case "ImportScopeTraces":
                        response.Result = this.ImportTraces();
                        break;

                    case "ExportScopeTraces":
                        response.Result = this.ExportTraces();
                        break;

                    case "SaveCopyTraceImage":
                        // Saving the trace image is delegated entirely to the controller.
                        response.Result = this.scopeController.SaveTraceImage();
                        break;

                    case "GetFftConfiguration":
                        response.Result = this.scopeController.GetFftConfiguration();
                        break;

                    default:
                        response.Success = false;
                        break;
                }
            }

            return response;
        }

        /// <summary>
        /// Method used to send the data to HMI.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">EventArgs</param>
        private void OnCaptureCaptureDataValueChanged(object sender, CaptureDataValueChangeEventArgs e)
        {
            // A null event argument is ignored.
            if (e == null)
            {
                return;
            }

            // The capture value is repackaged as a ParamControlInfo keyed by device and path, so
            // the HMI can match it to the parameter it displays.
            var presenterData = new ParamControlInfo()
            {
                DeviceName = e.DeviceName,
                Path = e.ParameterPath,
                Value = e.CaptureValue
            };
            // This is the only notification sent with async set to true; every other handler uses
            // the two-argument overload, which passes false.
            this.SendInfoToHMI("SetCaptureValue", presenterData, true);
        }

        /// <summary>
        /// Called when [acquisition remaining time change].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnAcquisitionRemainingTimeChange(object sender, EventArgs e)
        {
            // Senders that are not a ScopeAcquisition are ignored, as in the other acquisition
            // handlers.
            ScopeAcquisition acquisition = sender as ScopeAcquisition;
            if (acquisition != null)
            {
                // The comparison is made after the (int) conversion. A converted value of 100 is
                // reported as 0, and any other value passes through: 37 sends 37, 100 sends 0.
                int remainingTime = ((int)acquisition.RemainingTime == 100) ? 0 : (int)acquisition.RemainingTime;
                this.SendInfoToHMI("RecordingTime", remainingTime);
            }
        }

        /// <summary>
        /// Called when [acquisition run change].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnAcquisitionRunChange(object sender, EventArgs e)
        {
            ScopeAcquisition acquisition = sender as ScopeAcquisition;
            if (acquisition != null)
            {
                // Start is enabled exactly when the acquisition is not running: Run true sends
                // false, and Run false sends true.
                this.SendInfoToHMI("StartEnable", !acquisition.Run);
            }
        }

        /// <summary>
        /// Called when [acquisition start enable change].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnAcquisitionStartEnableChange(object sender, EventArgs e)
        {
            ScopeAcquisition acquisition = sender as ScopeAcquisition;
            if (acquisition != null)
            {
                // Uses the same HMI id as the run handler, so whichever of the two fires later
                // sets the displayed state.
                this.SendInfoToHMI("StartEnable", acquisition.StartEnable);
            }
        }

        /// <summary>
        /// Called when [acquisition status changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnAcquisitionStatusChange(object sender, EventArgs e)
        {
            ScopeAcquisition acquisition = sender as ScopeAcquisition;
            if (acquisition != null)
            {
                this.SendInfoToHMI("AcquisitionStatus", acquisition.Status);
            }
        }

        /// <summary>
        /// Called when [acquisition stop enable change].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void OnAcquisitionStopEnableChange(object sender, EventArgs e)
        {
            ScopeAcquisition acquisition = sender as ScopeAcquisition;
            if (acquisition != null)
            {
                this.SendInfoToHMI("StopEnable", acquisition.StopEnable);
            }
        }

        /// <summary>
        /// Handles the ScopeStopEnable event of the iScopeServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScopeGUI.Architecture.ScopeStateEnableEventArgs"/> instance containing the event data.</param>
        private void iScopeServices_ScopeStopEnable(object sender, ScopeStateEnableEventArgs e)
        {
            // Service events carry the enable flag in their arguments, whereas the acquisition
            // handlers read it from the sender.
            this.SendInfoToHMI("StopEnable", e.Enable);
        }

        /// <summary>
        /// Handles the ScopeStartEnable event of the iScopeServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScopeGUI.Architecture.ScopeStateEnableEventArgs"/> instance containing the event data.</param>
        private void iScopeServices_ScopeStartEnable(object sender, ScopeStateEnableEventArgs e)
        {
            this.SendInfoToHMI("StartEnable", e.Enable);
        }

        /// <summary>
        /// Handles the ScopeForceTriggerStartEnable event of the iScopeServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScopeGUI.Architecture.ScopeStateEnableEventArgs"/> instance containing the event data.</param>
        private void iScopeServices_ScopeForceTriggerStartEnable(object sender, ScopeStateEnableEventArgs e)
        {
            // Tells the HMI whether the force-trigger start command may be used.
            this.SendInfoToHMI("ForceTriggerStartEnable", e.Enable);
        }

        /// <summary>
        /// Handles the ScopeConfigureEnable event of the iScopeServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScopeGUI.Architecture.ScopeStateEnableEventArgs"/> instance containing the event data.</param>
        private void iScopeServices_ScopeConfigureEnable(object sender, ScopeStateEnableEventArgs e)
        {
            this.SendInfoToHMI("ScopeConfigureEnable", e.Enable);
            // After the HMI is told, the brick's menu is refreshed. The null check tolerates an
            // event arriving when no brick has been resolved.
            if (this.scopeGUIBrick != null)
            {
                this.scopeGUIBrick.ManageMenu();
            }
        }

        /// <summary>
        /// Handles the PrepareToExecute event of the iScopeServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScopeGUI.Architecture.PrepareToExecuteEventArgs"/> instance containing the event data.</param>
        private void iScopeServices_PrepareToExecute(object sender, PrepareToExecuteEventArgs e)
        {
            // Only the service name is forwarded to the HMI.
            this.SendInfoToHMI("PrepareToExecute", e.ServiceName);
        }

        /// <summary>
        /// Handles the ProcessKeepTrace event of the iScopeServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScopeGUI.Architecture.ScopeStateEnableEventArgs"/> instance containing the event data.</param>
        private void iScopeServices_ProcessKeepTrace(object sender, ScopeStateEnableEventArgs e)
        {
            // Disabled notifications are ignored entirely.
            if (e.Enable)
            {
                // Reads the current sampling duration and writes it straight back, so the setter
                // runs again with an unchanged value.
                double duration = this.scopeController.ChannelController.GetSamplingDuration();
                this.scopeController.ChannelController.SetSamplingDuration(duration);
                // The rest depends on keep-trace being enabled in the configuration, as set by the
                // SetKeepTrace action.
                if (this.scopeConfiguration.KeepTrace)
                {
                    this.scopeConfiguration.ActiveScope.SettingsData.UpdateParameterSettingsModel();
                    // The first enabled event after firstRun is reset only advances the
                    // configuration's next active trace and clears firstRun. Later events also
                    // advance every channel and notify the HMI.
                    if (!this.firstRun)
                    {
                        IList<TraceControlInfo> traces = new List<TraceControlInfo>();
                        // Channels without ChannelParamInfo are skipped and keep their
                        // ActiveTrace.
                        foreach (ChannelData channel in this.scopeConfiguration.ChannelLinkList)
                        {
                            if (channel.ChannelParamInfo != null)
                            {
                                TraceControlInfo traceInfo = new TraceControlInfo();
                                // Each channel's ActiveTrace is incremented by one, and both the
                                // old and new values are reported: a channel at 2 yields
                                // OldActioveTrace 2 and ActiveTrace 3.
                                int oldTrace = channel.ActiveTrace;
                                traceInfo.OldActioveTrace = oldTrace;
                                channel.ActiveTrace = channel.ActiveTrace + 1;
                                traceInfo.ActiveTrace = channel.ActiveTrace;
                                traceInfo.ChannelId = channel.Id;
                                // The four trace ids are read by index, so every channel with
                                // ChannelParamInfo must hold at least four traces, or an index
                                // exception is thrown.
                                traceInfo.TraceId1 = channel.Traces[0].Id;
                                traceInfo.TraceId2 = channel.Traces[1].Id;
                                traceInfo.TraceId3 = channel.Traces[2].Id;
                                traceInfo.TraceId4 = channel.Traces[3].Id;
                                traces.Add(traceInfo);
                            }
                        }

                        // The configuration counter advances once per event, after all channels
                        // are processed, not once per channel.
                        this.scopeConfiguration.IncrementNextActiveTrace();
                        // The HMI receives a two-element array: the enable flag, which is true on
                        // this path, and the list of per-channel trace infos.
                        this.SendInfoToHMI("ProcessKeepTrace", new object[] { e.Enable, traces });
                    }
                    else
                    {
                        this.firstRun = false;
                        this.scopeConfiguration.IncrementNextActiveTrace();
                    }
                }
            }
        }

        /// <summary>
        /// Called when [acquisition scope state current changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments</param>
        private void OnAcquisitionScopeStateCurrentChanged(object sender, EventArgs e)
        {
            // Reads the current state from the configuration rather than the sender, then
            // refreshes the brick's menu, as the configure-enable handler does.
            this.SendInfoToHMI("ScopeStateCurrent", this.scopeConfiguration.Acquisition.ScopeStateCurrent);
            if (this.scopeGUIBrick != null)
            {
                this.scopeGUIBrick.ManageMenu();
            }
        }

        /// <summary>
        /// Initializes scope state.
        /// </summary>
        /// <returns> The ScopeControlInfo</returns>
        private ScopeControlInfo Initialize()
        {
            ScopeControlInfo info = new ScopeControlInfo();
            // Each visibility flag is a function state looked up under the brick id plus
            // "Functions" and a service name. The value is unboxed to bool, so a non-bool state
            // throws.
            info.ChannelVisible = (bool)this.functionManager.GetFunctionState(this.scopeGUIBrick.devicesTreeParametersManagerPort.BrickId + "Functions", "ScopeChannelService", "Status.checked");
            info.TriggerVisible = (bool)this.functionManager.GetFunctionState(this.scopeGUIBrick.devicesTreeParametersManagerPort.BrickId + "Functions", "ScopeTriggerService", "Status.checked");
            info.SettingsVisible = (bool)this.functionManager.GetFunctionState(this.scopeGUIBrick.devicesTreeParametersManagerPort.BrickId + "Functions", "ScopeParameterSettingsService", "Status.checked");
            info.CaptureDataVisible = (bool)this.functionManager.GetFunctionState(this.scopeGUIBrick.devicesTreeParametersManagerPort.BrickId + "Functions", "ScopeCaptureDataService", "Status.checked");
            // Direct mode is derived by comparing the kernel's DtmMode with DtmMode.Direct.
            info.IsDirectMode = this.kernel.DtmMode == DtmMode.Direct;
            info.SelectedScopeType = this.scopeController.SelectedScopeType;
            info.FastScopeSupported = this.scopeController.FastScopeSupported;
            info.SlowScopeSupported = this.scopeController.SlowScopeSupported;
            info.CaptureSupported = this.scopeController.CaptureSupported;
            info.ForceTriggerSupported = this.scopeController.ForceTriggerSupported;
            info.SupportedRemainingRecordingTime = this.scopeController.SupportedRemainingRecordingTime;

            // Writes the capture support back as the Status.enabled state of the capture data
            // service, as the string "True" or "False" produced by bool.ToString. The function's
            // enabled state therefore follows CaptureSupported.
            this.functionManager.ChangeFunctionState(this.scopeGUIBrick.devicesTreeParametersManagerPort.BrickId + "Functions", "ScopeCaptureDataService", "Status.enabled", info.CaptureSupported.ToString(CultureInfo.InvariantCulture));

            // The parameter limits come from the settings and channel data that the controller
            // exposes.
            info.MaxSettingParameter = this.scopeController.SettingsData.ScopeMaxParameters;
            info.MaxChannelParameter = this.scopeController.ChannelData.ScopeMaxParameters;
            return info;
        }

        /// <summary>
        /// Get the sampling datas.
        /// </summary>
        /// <returns> The Sampling data</returns>
        private SamplingInfo GetSamplingData()
        {
            // Builds a new SamplingInfo that holds the channel data's current supported durations,
            // rates, preset rates and Rdc values.
            return new SamplingInfo
            {
                SupportedDurations = this.scopeController.ChannelData.SupportedDurations,
                SupportedRates = this.scopeController.ChannelData.SupportedRates,
                SupportedPresetRates = this.scopeController.ChannelData.SupportedPresetRates,
                SupportedRdc = this.scopeController.ChannelData.SupportedRdc
            };
        }

        /// <summary>
        /// Opens the Scope configuration.
        /// </summary>
        /// <returns>Success or failure.</returns>
        private bool OpenScopeConfiguration()
        {
            // The controller's boolean result is returned unchanged, and any exception propagates
            // to TreatCurrentRequest.
            return this.scopeController.OpenScopeConfiguration();
        }

        /// <summary>
        /// Saves the Scope configuration.
        /// </summary>
        /// <returns>Success or failure.</returns>
        private bool SaveScopeConfiguration()
        {
            return this.scopeController.SaveScopeConfiguration();
        }

        /// <summary>
        /// saves all.
        /// </summary>
        private void SaveAll()
        {
            // One timestamp is taken and used in both file names, so the configuration and trace
            // files from one call share it. The invariant culture keeps the format's output
            // independent of the user's locale.
            string time = DateTime.Now.ToString("dd-MM-yy-Hmms", CultureInfo.InvariantCulture);
            // Both files are placed in the current user's desktop folder.
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            string config = string.Format(CultureInfo.InvariantCulture, "scopeconfig_{0}.ps3sconfig", time);
            string traces = string.Format(CultureInfo.InvariantCulture, "scopetrace_{0}.ps3trace", time);
            config = Path.Combine(desktop, config);
            traces = Path.Combine(desktop, traces);
            // SetResource is called with the kernel before each DialogService message, including
            // the error paths below.
            DialogService.SetResource(this.kernel);
            // The information dialog naming both target paths is shown before either file is
            // written.
            string msgInfo = string.Format(
               Resources.Message_Save_Scope_Configuration_Trace,
                config,
                traces);
            List<string> msgInfos = new List<string>() { msgInfo };
            DialogService.DisplayMessageDialogBox(
               new MsgConf(MsgIco.Information, MsgStyle.Ok, MsgBt.OK, Resources.Message_Title_Information),
               this.kernel,
               msgInfos);

            // The configuration save and the trace export sit in separate try blocks, so a failure
            // in one still lets the other run.
            try
            {
                this.scopeController.SaveScopeConfiguration(config);
            }
            catch (UnauthorizedAccessException)
            {
                // An access-denied error names the failing path in its message; any other
                // exception gets a generic save-failed message without the path.
                DialogService.SetResource(this.kernel);
                string msgStr = string.Format(Resources.Exception_UnAuthorisedFileAccess, config);
                msgInfos = new List<string>();
                msgInfos.Add(msgStr);
                DialogService.DisplayMessageDialogBox(
                   new MsgConf(MsgIco.Exclamation, MsgStyle.Ok, MsgBt.OK, Resources.Message_Title_Error),
                   this.kernel,
                   msgInfos);
            }
            catch
            {
                DialogService.SetResource(this.kernel);
                msgInfos = new List<string>();
                msgInfos.Add(Resources.Exception_SaveConfig_Failed);
                DialogService.DisplayMessageDialogBox(
                   new MsgConf(MsgIco.Exclamation, MsgStyle.Ok, MsgBt.OK, Resources.Message_Title_Error),
                   this.kernel,
                   msgInfos);
            }

            try
            {
                // Traces are exported for the kernel's DomainId to the timestamped path on the
                // desktop.
                this.scopeController.ExportTrace(this.kernel.DomainId, traces);
            }
            catch (UnauthorizedAccessException)
            {
                // Handles errors as the configuration block does, but names the trace path and
                // uses the export-failed message for other exceptions.
                DialogService.SetResource(this.kernel);
                string msgStr = string.Format(Resources.Exception_UnAuthorisedFileAccess, traces);
                msgInfos = new List<string>();
                msgInfos.Add(msgStr);
                DialogService.DisplayMessageDialogBox(
                   new MsgConf(MsgIco.Exclamation, MsgStyle.Ok, MsgBt.OK, Resources.Message_Title_Error),
                   this.kernel,
                   msgInfos);
            }
            catch
            {
                DialogService.SetResource(this.kernel);
                msgInfos = new List<string>();
                msgInfos.Add(Resources.Exception_ExportTrace_Failed);
                DialogService.DisplayMessageDialogBox(
                   new MsgConf(MsgIco.Exclamation, MsgStyle.Ok, MsgBt.OK, Resources.Message_Title_Error),
                   this.kernel,
                   msgInfos);
            }
        }

        /// <summary>
        /// Imports the exported traces.
        /// </summary>
        /// <returns>True if file successfully imported, false instead.</returns>
        private bool ImportTraces()
        {
            // Returns the controller's result unchanged; any exception propagates to
            // TreatCurrentRequest.
            return this.scopeController.ImportScopeTraces();
        }

        /// <summary>
        /// Exports the chart traces.
        /// </summary>
        /// <returns>True if file successfully exported, false instead.</returns>
        private bool ExportTraces()
        {
            return this.scopeController.ExportScopeTraces();
        }

        /// <summary>
        /// Sends information and status to HMI.
        /// </summary>
        /// <param name="infoId">information.</param>
        /// <param name="newValue">new value  of information.</param>
        private void SendInfoToHMI(string infoId, object newValue)
        {
            // Synchronous by default; only capture values use the async form.
            this.SendInfoToHMI(infoId, newValue, false);
        }

        /// <summary>
        /// Sends information and status to HMI.
        /// </summary>
        /// <param name="infoId">information.</param>
        /// <param name="newValue">new value  of information.</param>
        /// <param name="async">is async used.</param>
        private void SendInfoToHMI(string infoId, object newValue, bool async)
        {
            // Each notification is a single EventInfo stamped with the panel id and sent as a
            // one-element batch.
            EventInfo eventInfo = new EventInfo(this.panelId) { InfoId = infoId, Value = newValue };
            this.NotifyHMIEventOccured(new UiEventMessage[] { eventInfo }, async);
        }
    }
}

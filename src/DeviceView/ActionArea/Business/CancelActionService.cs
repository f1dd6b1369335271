/*
 * Handles a cancel or close request. DoExecute collects the ActionArea flags from the ExtraDataPM
 * model and the ApplicativeStates attributes from the Environment model, then passes them to
 * ManageCloseAction, which decides whether closing may go ahead. A close is refused with a dialog
 * when the control panel is active outside DIRECT_MODE or when an apply or cancel is already
 * running. Pending edits are applied, discarded or kept, depending on the user's answer. The
 * outcome comes back as a two-element array holding the success flag as text and a message, and
 * the dtmMode field carries the DtmMode attribute from DoExecute into ManageCloseAction.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Services;
using KernelInterfaces;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;
using DeviceView.ActionArea.Common;
using RENLAVO.FM;

namespace DeviceView.ActionArea.Business
{
	/// <summary>
	/// Synchronous service registered as CancelActionService; it only does work when its owner is a
	/// SystemDeviceBrick.
	/// </summary>
	public class CancelActionService : SynchronousService
	{
        /// <summary>
        /// Attribute path that tells whether the control panel holds the drive; a missing attribute
        /// counts as not active.
        /// </summary>
        protected const string CONTROL_ACTIVE_STATE = "MDL#Environment|CFG#ATVCommandState|PRM#State_IsConnected|ATB#command.state";
        /// <summary>
        /// Attribute path of the motor running flag, used only to choose which refusal message is
        /// shown.
        /// </summary>
        protected const string MOTOR_RUNNING_STATE = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#MotorRunning|ATB#value";
        private SystemDeviceBrick systemDevice;
        private const string DIRECT_MODE = "DIRECT_MODE";
        /// <summary>
        /// Filled on each DoExecute from the ApplicativeStates DtmMode attribute and read by
        /// ManageCloseAction, so ManageCloseAction depends on DoExecute having set it first.
        /// </summary>
        private IAttribute dtmMode;

        public CancelActionService(IServiceOwner serviceOwner)
			: base("CancelActionService", serviceOwner)
		{
            // The as cast leaves systemDevice null when the owner is of another type, so
            // BeforeExecute returns false and DoExecute returns a failure.
            systemDevice = serviceOwner as SystemDeviceBrick;
        }

        /// <summary>
        /// Called before the main execution method.
        /// </summary>
        /// <returns>A defined boolean indicating if a particular service can be executed.</returns>
        public override bool BeforeExecute()
        {
            // Execution is allowed only when the device, its function manager (used for every
            // dialog) and its extra data parameters manager are all present.
            if ((systemDevice != null) && systemDevice.functionManager != null && (systemDevice.extraDataParametersManager != null))
            {
                return true;
            }

            return false;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            bool success = false;

			string message = String.Empty;

            // Repeats the BeforeExecute checks because the code below dereferences these members
            // directly.
            if(systemDevice != null && systemDevice.extraDataParametersManager!= null && systemDevice.functionManager != null)
            {
                IModel extraDataPM = systemDevice.extraDataParametersManager.GetModel("ExtraDataPM");
                IModel environment = systemDevice.extraDataParametersManager.GetModel("Environment");

                if (extraDataPM != null && environment != null)
                {
                    IConfiguration actionAreaConfiguration = extraDataPM.GetConfiguration("ActionArea");
                    // The Environment model supplies the ApplicativeStates configuration, which
                    // holds both IsEditing and DtmMode.
                    IConfiguration applicativeStatesConfiguration = environment.GetConfiguration("ApplicativeStates");

                    if(actionAreaConfiguration != null && applicativeStatesConfiguration != null)
                    {
                        // The two in-progress flags block closing, and CloseApplication is set to
                        // true on the paths that allow closing.
                        IExtendedAttribute cancelInProgressAttribute = actionAreaConfiguration.GetAttribute("CancelActionInProgress");
                        IExtendedAttribute applyInProgressAttribute = actionAreaConfiguration.GetAttribute("ApplyActionInProgress");
                        IExtendedAttribute closeApplicationAttribute = actionAreaConfiguration.GetAttribute("CloseApplication");
                        IExtendedAttribute isEditingParameterStatus = applicativeStatesConfiguration.GetAttribute("IsEditing");

                        dtmMode = applicativeStatesConfiguration.GetAttribute("DtmMode");

                        // All four attributes must exist; if any is missing, success stays false
                        // and an empty message is returned.
                        if(applyInProgressAttribute != null && cancelInProgressAttribute != null && closeApplicationAttribute != null && isEditingParameterStatus != null)
                        {
                            IAttribute isPS3Fdt = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsPS3Fdt");
                            bool closeUI = true;

                            // When IsPS3Fdt is absent, closeUI stays true; when IsPS3Fdt is true,
                            // CloseApplication is not set on the discard and no-change paths.
                            if (isPS3Fdt != null)
                            {
                                closeUI = !isPS3Fdt.AsBoolean();
                            }
                            success = ManageCloseAction(arguments, closeApplicationAttribute, isEditingParameterStatus, applyInProgressAttribute, cancelInProgressAttribute, ref message, closeUI);
                        }
                    }
                }
            }
            
			// The first element is the bool as text ("True" or "False"), which the global actions
			// presenter reads with bool.TryParse; the second is the message for a refused close.
			return new object[] { success.ToString(), message };
		}

        private bool ManageCloseAction(object[] arguments, IAttribute closeApplication, IAttribute isEditingStatus, IAttribute applyActionInProgress, IAttribute cancelActionInProgress, ref string message, bool closeUI)
        {
            IAttribute controlActiveAttribute = systemDevice.extraDataParametersManager.GetAttribute(CONTROL_ACTIVE_STATE);
            // A missing attribute reads as false, so an absent control or motor state never blocks
            // the close.
            bool controlActive = controlActiveAttribute !=  null && controlActiveAttribute.AsBoolean();
            IAttribute motorRunningAttribute = systemDevice.extraDataParametersManager.GetAttribute(MOTOR_RUNNING_STATE);
            bool motorRunning = motorRunningAttribute != null && motorRunningAttribute.AsBoolean();
            
            // An active control panel outside DIRECT_MODE blocks closing outright: a dialog
            // explains why, message is left unchanged and false is returned.
            if ((controlActive && !DIRECT_MODE.Equals(dtmMode.AsString())) )
            {
                var messageConf = new MsgConf()
                {
                    buttonsList = MsgStyle.Ok,
                    iconType = MsgIco.Information,
                    title = Properties.Resource.Close_Window_Title
                };

                if (motorRunning)
                {
                    systemDevice.functionManager.DisplayMessageDialogBox(messageConf, new List<string>()
                    { Properties.Resource.Message_MotorRunning });
                }
                else
                {
                    systemDevice.functionManager.DisplayMessageDialogBox(messageConf, new List<string>()
                    { Properties.Resource.Message_ControlPanelActive });
                }

                return false;
            }

            bool isSuccess = true;

            bool isBeforeCloseHMIRequest = false;

            // A close of the whole HMI is marked by passing "BeforeCloseHMI" as the first
            // argument; only then is the user asked about unsaved values.
            if(arguments != null && arguments.Length > 0 && arguments[0] is String && ((String)arguments[0]).Equals("BeforeCloseHMI"))
            {
                isBeforeCloseHMIRequest = true;
            }

            // A running apply or cancel refuses the close; if both flags are set, the cancel text
            // overwrites the apply text, so one message is shown and returned.
            if (applyActionInProgress.AsBoolean() || cancelActionInProgress.AsBoolean())
            {
                var messageConf = new MsgConf()
                {
                    buttonsList = MsgStyle.Ok,
                    iconType = MsgIco.Information,
                    title = Properties.Resource.Close_Window_Title
                };

                isSuccess = false;

                if (applyActionInProgress.AsBoolean())
                {
                    message = string.Format("{0} " + Properties.Resource.Action_IN_Progress, Properties.Resource.Apply_Action);
                }

                if (cancelActionInProgress.AsBoolean())
                {
                    message = string.Format("{0} " + Properties.Resource.Action_IN_Progress, Properties.Resource.Cancel_Action);
                }

                systemDevice.functionManager.DisplayMessageDialogBox(messageConf, new List<string>()
                { message });
            }
            else if (isEditingStatus.AsBoolean())
            {
                isSuccess = false;

                // No is the default answer, so without a BeforeCloseHMI request, or in
                // DIRECT_MODE, pending edits are discarded without asking.
                MsgBt msgRsltCmd = MsgBt.No;

                if (isBeforeCloseHMIRequest && !DIRECT_MODE.Equals(dtmMode.AsString()))
                {
                    message = Properties.Resource.Applicaton_Has_ChngedValues;

                    var messageConf = new MsgConf()
                    {
                        buttonsList = MsgStyle.YesNoCancel,
                        defaultResultButton = MsgBt.Yes,
                        iconType = MsgIco.Information,
                        title = Properties.Resource.Close_Window_Title
                    };

                    msgRsltCmd = systemDevice.functionManager.DisplayMessageDialogBox(messageConf, new List<string>()
                    { message });
                }

                // Without the ParametersManagerServices service, no answer is acted on and false
                // is returned.
                if (systemDevice.SynchronousServiceExists("ParametersManagerServices"))
                {

                    switch (msgRsltCmd)
                    {
                        // Yes applies the pending ExtraDataPM values; on success outside
                        // DIRECT_MODE, CloseApplication is set to true and the message is cleared.
                        case MsgBt.Yes:
                            object[] applyExtraDataPMValuesArg = new object[1] { PMServicesType.ApplyExtraDataPMValues };
                            object[] applyExtraDataPMValuesResult = systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", applyExtraDataPMValuesArg);
                            if (applyExtraDataPMValuesResult != null && applyExtraDataPMValuesResult.Length >= 1 && applyExtraDataPMValuesResult[0] != null)
                            {
                                isSuccess = (bool)applyExtraDataPMValuesResult[0];
                                if (isSuccess && dtmMode != null && !DIRECT_MODE.Equals(dtmMode.AsString()) && !controlActive)
                                {
                                    closeApplication.ChangeFrom(this, true);
                                }
                                message = string.Empty;
                            }
                            break;
                        // No discards the pending values; unlike Yes, setting CloseApplication
                        // here also needs closeUI, so on PS3 FDT the values are reverted but the
                        // flag is left alone.
                        case MsgBt.No:
                            object[] cancelExtraDataPMValuesArg = new object[1] { PMServicesType.CancelExtraDataPMValues };
                            object[] cancelExtraDataPMValuesResult = systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", cancelExtraDataPMValuesArg);
                            if (cancelExtraDataPMValuesResult != null && cancelExtraDataPMValuesResult.Length >= 1 && cancelExtraDataPMValuesResult[0] != null)
                            {
                                isSuccess = (bool)cancelExtraDataPMValuesResult[0];
                                if (isSuccess && closeUI && dtmMode != null && !DIRECT_MODE.Equals(dtmMode.AsString()) && !controlActive)
                                {
                                    closeApplication.ChangeFrom(this, true);
                                }
                                message = string.Empty;
                            }
                            break;
                        // Cancel, or any other answer, leaves isSuccess false and keeps the
                        // question text as the message, so the caller receives a refusal.
                        default:
                            break;
                    }
                }
            }
            else if ((arguments != null) && (arguments.Length > 0) && arguments[0] is String)
            {
                // Any string first argument ends in this branch with isSuccess true and
                // CloseApplication untouched.
                if (((String)arguments[0]).Equals("BeforeCloseHMI"))
                {
                    isSuccess = true;
                }
            }
            else if(closeUI)
            {
                // Example: no argument, nothing in progress, not editing, IsPS3Fdt false and a
                // DtmMode other than DIRECT_MODE set CloseApplication to true, and DoExecute
                // returns {"True", ""}; with closeUI false, nothing changes and true is still
                // returned.
                if (dtmMode != null && !DIRECT_MODE.Equals(dtmMode.AsString()))
                {
                    closeApplication.ChangeFrom(this, true);
                }
                isSuccess = true;
            }
           

            return isSuccess;
        }

        /// <summary>
        /// Called when the execution is over.
        /// </summary>
        public override void EndExecute()
        {
            base.EndExecute();
        }
	}
}

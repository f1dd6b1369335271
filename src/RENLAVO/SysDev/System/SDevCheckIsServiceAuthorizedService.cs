/*
 * Decides whether a named service may run and returns the verdict as a ServiceResult. DoExecute
 * takes the service name and an optional argument array, and judges only services the kernel has
 * registered. For those, it uses a delegate registered through AddCustomizedServiceAutorization if
 * one exists, and IsAuthorizedService otherwise. BeforeExecute resolves the device state
 * attributes lazily from the device's extra data parameters manager, for use here and in derived
 * classes. The isFirstWarning flag is shared by Connect, Upload and Download, so one confirmed
 * danger popup covers all three for the life of this instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;
using RENLAVO.FM;

namespace RENLAVO.SysDev.System
{
    [DefaultServiceAttribute(true)]
    public class CheckIsServiceAuthorized : SynchronousService
    {
        private const string _ServiceID = "CheckIsServiceAuthorized";

        protected const string CURRENT_UC = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentUC";
        protected const string COMPARE_MODE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CompareMode";
        protected const string COMMAN_ACTIVE_STATE = "MDL#Environment|CFG#CommandStates|PRM#Command.Connect|ATB#command.state";
        protected const string CONTROL_ACTIVE_STATE = "MDL#Environment|CFG#ATVCommandState|PRM#State_IsConnected|ATB#command.state";
        protected const string SCOPE_STATE = "MDL#ExtraDataPM|CFG#ScopeAcquisition|ATB#ScopeStateCurrent";
        protected const string CONNEXION_STATUS_PATH = "MDL#Environment|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value";

        /// <summary>
        /// Prefix for device state attribute paths, used with ATB_VALUE as a suffix. For example,
        /// DRIVE_STATES_PATH + "MotorRunning" + ATB_VALUE gives exactly MOTOR_RUNNING.
        /// </summary>
        protected const string DRIVE_STATES_PATH = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#";
        protected const string ATB_VALUE = "|ATB#value";
        protected const string MEMO_IN_PROGRESS = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#MemoInProgress|ATB#value";
        protected const string HIGH_POWER_SUPPLY = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#HighPowerSupply|ATB#value";
        protected const string MOTOR_RUNNING = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#MotorRunning|ATB#value";
        protected const string CURRENT_INJECTION = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#CurrentInjection|ATB#value";
        protected const string RUNNING_FORWARD = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#RunningForward|ATB#value";
        protected const string IN_FAULT = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#InFault|ATB#value";
        protected const string FAULT_DETAILS = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#FaultDetails|ATB#value";
        protected const string FAULT_RESET_ALLOWED = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#FaultResetAllowed|ATB#value";
        protected const string DEVICE_CONTROLED_BY_ANOTHER_PS3 = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#DeviceControledByAnotherPS3|ATB#value";
        protected const string DEVICE_CONTROLED_BY_PS3 = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#DeviceControledByPS3|ATB#value";
        protected const string LOCAL_MODE_FORCED = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#LocalModeForced|ATB#value";
        protected const string READY_FOR_GATING_REQUEST = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#ReadyForGatingRequest|ATB#value";
        protected const string DISABLE_VOLTA = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#NotReadyForGatingRequest_DisableVolta|ATB#value";
        protected const string DC_STOP = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#NotReadyForGatingRequest_DCStop|ATB#value";
        protected const string FAST_STOP = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#NotReadyForGatingRequest_FastStop|ATB#value";
        protected const string POWER_REMOVAL = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#NotReadyForGatingRequest_PowerRemoval|ATB#value";
        protected const string VELOCITY = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#Velocity|ATB#value";
        protected const string LOCAL_STOP = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#LocalStop|ATB#value";
        protected const string FORCED_LOCAL = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#ForcedLocal|ATB#value";
        protected const string FORCE_RUN = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#ForceRun|ATB#value";
        protected const string NO_POWER = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#NoPower|ATB#value";
        protected const string AUTOTUNE_RUNNING = "MDL#Environment|CFG#States|CFG#ApplicativeStates|CFG#AdditionnalStates|CFG#AutotuneStates|PRM#Running|ATB#value";


        private IAttribute connectedAtt;
        protected IAttribute isCommandPanelActive;
        protected Int32EnumAttribute scopeState;
        protected IAttribute isControlPanelActive;
        
        protected IAttribute memoInProgress;
        protected IAttribute highPowerSupply;
        protected IAttribute motorRunning;
        protected IAttribute currentInjection;
        protected IAttribute runningForward;
        protected IAttribute inFault;
        protected UInt16Attribute faultDetails;
        protected IAttribute faultResetAllowed;
        protected IAttribute deviceControledByAnotherPS3;
        protected IAttribute deviceControledByPS3;
        protected IAttribute localModeForced;
        protected IAttribute readyForGatingRequest;
        protected IAttribute notReadyForGatingRequest_DisableVolta;
        protected IAttribute notReadyForGatingRequest_DCStop;
        protected IAttribute notReadyForGatingRequest_FastStop;
        protected IAttribute notReadyForGatingRequest_PowerRemoval;
        protected Int16Attribute velocity;
        protected IAttribute localStop;
        protected IAttribute forcedLocal;
        protected IAttribute forceRun;
        protected IAttribute autotuneRunning;
        protected IAttribute currentUC;

        /// <summary>
        /// Stays true until the user confirms the first activation danger popup. After that,
        /// DisplayFirstActivationDangerScreen confirms every later call without showing anything.
        /// </summary>
        protected bool isFirstWarning = true;

        /// <summary>
        /// Null when the owner is not a SystemDeviceBrick, since the constructor uses an as cast.
        /// </summary>
        protected readonly SystemDeviceBrick systemDevice;
        private IAttribute compareModeAtt;

        /// <summary>
        /// Maps a service id to a custom authorization delegate that replaces IsAuthorizedService
        /// for that id. Entries are only ever added.
        /// </summary>
        private Dictionary<string, AddCustomizedServiceAutorization> authorizationsServicesTable = new Dictionary<string, AddCustomizedServiceAutorization>();

        public CheckIsServiceAuthorized(IArchitectureElement serviceOwner)
            :base(_ServiceID, serviceOwner)
        {
            systemDevice = serviceOwner as RENLAVO.SysDev.Architecture.SystemDeviceBrick;
        }

        public override bool BeforeExecute()
        {
            if (currentUC == null)
            {
                // A null currentUC is the sign that resolution has not happened yet. If this
                // lookup itself returns null, every later call repeats all of these lookups.
                currentUC = systemDevice.extraDataParametersManager.GetAttribute(CURRENT_UC);

                connectedAtt = systemDevice.extraDataParametersManager.GetAttribute(CONNEXION_STATUS_PATH);
                compareModeAtt = systemDevice.extraDataParametersManager.GetAttribute(COMPARE_MODE);
                isCommandPanelActive = systemDevice.extraDataParametersManager.GetAttribute(COMMAN_ACTIVE_STATE);
                isControlPanelActive = systemDevice.extraDataParametersManager.GetAttribute(CONTROL_ACTIVE_STATE);
                // The as casts leave scopeState, faultDetails and velocity null when the attribute
                // found there has another type.
                scopeState = systemDevice.extraDataParametersManager.GetAttribute(SCOPE_STATE) as Int32EnumAttribute;
                
                memoInProgress = systemDevice.extraDataParametersManager.GetAttribute(MEMO_IN_PROGRESS);
                highPowerSupply = systemDevice.extraDataParametersManager.GetAttribute(HIGH_POWER_SUPPLY);
                motorRunning = systemDevice.extraDataParametersManager.GetAttribute(MOTOR_RUNNING);
                currentInjection = systemDevice.extraDataParametersManager.GetAttribute(CURRENT_INJECTION);
                runningForward = systemDevice.extraDataParametersManager.GetAttribute(RUNNING_FORWARD);
                inFault = systemDevice.extraDataParametersManager.GetAttribute(IN_FAULT);
                faultDetails = systemDevice.extraDataParametersManager.GetAttribute(FAULT_DETAILS) as UInt16Attribute;
                faultResetAllowed = systemDevice.extraDataParametersManager.GetAttribute(FAULT_RESET_ALLOWED);
                deviceControledByAnotherPS3 = systemDevice.extraDataParametersManager.GetAttribute(DEVICE_CONTROLED_BY_ANOTHER_PS3);
                deviceControledByPS3 = systemDevice.extraDataParametersManager.GetAttribute(DEVICE_CONTROLED_BY_PS3);
                localModeForced = systemDevice.extraDataParametersManager.GetAttribute(LOCAL_MODE_FORCED);
                readyForGatingRequest = systemDevice.extraDataParametersManager.GetAttribute(READY_FOR_GATING_REQUEST);
                notReadyForGatingRequest_DisableVolta = systemDevice.extraDataParametersManager.GetAttribute(DISABLE_VOLTA);
                notReadyForGatingRequest_DCStop = systemDevice.extraDataParametersManager.GetAttribute(DC_STOP);
                notReadyForGatingRequest_FastStop = systemDevice.extraDataParametersManager.GetAttribute(FAST_STOP);
                notReadyForGatingRequest_PowerRemoval = systemDevice.extraDataParametersManager.GetAttribute(POWER_REMOVAL);
                velocity = systemDevice.extraDataParametersManager.GetAttribute(VELOCITY) as Int16Attribute;
                localStop = systemDevice.extraDataParametersManager.GetAttribute(LOCAL_STOP);
                forcedLocal = systemDevice.extraDataParametersManager.GetAttribute(FORCED_LOCAL);
                forceRun = systemDevice.extraDataParametersManager.GetAttribute(FORCE_RUN);
                autotuneRunning = systemDevice.extraDataParametersManager.GetAttribute(AUTOTUNE_RUNNING);
            }

            return base.BeforeExecute();
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            ServiceResult result = ServiceResult.ServiceAccepted;
            
            // Called here so the attributes are resolved before any authorization check reads
            // them.
            BeforeExecute();

            // A null or empty argument list, or a first argument that is not a string, skips every
            // check and leaves the result as ServiceAccepted.
            if (arguments != null &&
                arguments.Length != 0 &&
                arguments[0] is string)
            {
                string serviceName = (string)arguments[0];
                object[] serviceArgs = null;

                if (arguments.Length > 1)
                {
                    // The second argument must be an object array, or this cast throws. When it is
                    // absent, serviceArgs stays null and is passed on as null.
                    serviceArgs = (object[])arguments[1];
                }

                if (!string.IsNullOrEmpty(serviceName))
                {
                    // A service counts as known if it is registered as synchronous globally, as
                    // synchronous for this device, or as asynchronous. An unknown name falls
                    // through as ServiceAccepted.
                    if (kernel.ServicesManager.SynchronousServiceRegistered(serviceName) ||
                        kernel.ServicesManager.SynchronousServiceRegistered(serviceName, systemDevice) ||
                        kernel.ServicesManager.AsynchronousServiceRegistered(serviceName))
                    {
                        // A custom delegate takes precedence over the built-in rules in
                        // IsAuthorizedService.
                        if (authorizationsServicesTable.ContainsKey(serviceName))
                        {
                            result = authorizationsServicesTable[serviceName].Invoke(serviceName, serviceArgs);
                        }
                        else
                        {
                            result = this.IsAuthorizedService(serviceName, serviceArgs);
                        }
                    }
                }
            }

            // we allways return true, the result enum value permits to know if the service is autorized or not
            return new object[] { true, result };
        }

        /// <summary>
        /// Only the first delegate registered for an id is kept. Later registrations for the same
        /// id are ignored without any error.
        /// </summary>
        protected void AddCustomizedServiceAutorization(string serviceId, AddCustomizedServiceAutorization addCustomizedServiceAuthorization)
        {
            if (!authorizationsServicesTable.ContainsKey(serviceId))
            {

                    authorizationsServicesTable.Add(serviceId, addCustomizedServiceAuthorization);

            }
        }

        /// <summary>
        /// Applies the built-in rules for Disconnect, Connect, Upload and Download. Every other id
        /// is accepted. Rejections show a dialog box or the danger popup as a side effect.
        /// </summary>
        protected virtual ServiceResult IsAuthorizedService(string serviceId, object[] serviceArgs)
        {
            ServiceResult result = ServiceResult.ServiceAccepted;
            switch (serviceId)
            {
                case "Disconnect":
                    // Disconnect is refused while online if either the command panel or the
                    // control panel is active. The panel checks apply only when both attributes
                    // were resolved.
                    if (connectedAtt.AsString() == "ONLINE" && isCommandPanelActive != null && isControlPanelActive != null)
                    {
                        if (isCommandPanelActive.AsBoolean() || isControlPanelActive.AsBoolean())
                        {
                            systemDevice.functionManager.DisplayMessageDialogBox(
                                new MsgConf(MsgIco.Warning, MsgStyle.ApplModal, MsgBt.Ok, Resources.DISCONNECT_REFUSED_DURING_COMMAND_ACTIVE_TITLE),
                                new List<string>() { Resources.DISCONNECT_REFUSED_DURING_COMMAND_ACTIVE_MESSAGE });
                            result = ServiceResult.ServiceRejected;
                        }
                        else
                        {
                            result = ServiceResult.ServiceAccepted;
                        }
                    }
                    else
                    {
                        result = ServiceResult.ServiceAccepted;
                    }

                    if(result == ServiceResult.ServiceAccepted)
                    {
                        // A disconnect that passed the panel check is still refused while online
                        // if the scope is TRIGGERING or READY. For example, with both panels
                        // inactive and a scope state of "READY", the error dialog is shown and the
                        // result becomes ServiceRejected.
                        if (connectedAtt != null && connectedAtt.AsString() == "ONLINE" && scopeState != null && (scopeState.AsString() == "TRIGGERING" || scopeState.AsString() == "READY"))
                        {
                            // display dialog box
                            systemDevice.functionManager.DisplayMessageDialogBox(
                               new MsgConf(MsgIco.Error, MsgStyle.ApplModal, MsgBt.Ok, Resources.DISCONNECT_REFUSED_DURING_SCOPE_ACQUISITION_TITLE),
                               new List<string>() { Resources.DISCONNECT_REFUSED_DURING_SCOPE_ACQUISITION_MESSAGE });
                            result = ServiceResult.ServiceRejected;
                        }
                    }
                    break;
                case "Connect":

                    // Connect runs only after the danger popup is confirmed, or after a previous
                    // confirmation has already cleared isFirstWarning.
                    result = DisplayFirstActivationDangerScreen(serviceId) ? 
                        ServiceResult.ServiceAccepted : 
                        ServiceResult.ServiceRejected;

                    break;
                case "Upload":
                case "Download":

                    if (DisplayFirstActivationDangerScreen(serviceId))
                    {
                        result = ServiceResult.ServiceAccepted;
                    }
                    else
                    {
                        // Tells listeners the transfer ended, so whatever started the upload or
                        // download learns of the cancellation.
                        NotifyUploadOrDownloadCancelled(serviceId, serviceArgs);

                        // On a device where IsPS3FDT is true, the result is ServiceAskolline
                        // rather than ServiceRejected.
                        result = systemDevice.IsPS3FDT() ? ServiceResult.ServiceAskolline : ServiceResult.ServiceRejected;
                    }

                    break;
                default:
                    result = ServiceResult.ServiceAccepted;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns true when the action may proceed. Once isFirstWarning is false, every call
        /// returns true. While it is true, any id other than Upload, Download or Connect gets
        /// false.
        /// </summary>
        protected bool DisplayFirstActivationDangerScreen(string serviceId)
        {
            bool serviceConfirmed = false;

            if (this.isFirstWarning)
            {
                if (serviceId != null && (serviceId == "Upload" || serviceId == "Download" || serviceId == "Connect"))
                {
                    // In DOWNLOAD_COMPARE mode the popup is skipped and the service confirmed, but
                    // isFirstWarning stays true, so a later action outside that mode still shows
                    // the popup.
                    if (compareModeAtt != null && "DOWNLOAD_COMPARE".Equals(compareModeAtt.AsString()))
                    {
                        serviceConfirmed = true;
                    }
                    else
                    {
                        // - safety popup to explain the customer he has to confirm this popup to continue
                        object[] result = systemDevice.functionManager.DisplayComplexDialogBoxNoBorder("SafetyPopup.FirstActivationDangerScreen");

                        // Only a first element equal to 1 counts as confirmation. The cast
                        // requires a boxed int. Any other answer returns false and keeps
                        // isFirstWarning true, so the popup appears again next time.
                        if (result != null && (int)result[0] == 1)
                        {
                            serviceConfirmed = true;
                            isFirstWarning = false;
                        }
                    }
                }

            }
            else
            {
                serviceConfirmed = true;
            }

            return serviceConfirmed;
        }

        /// <summary>
        /// Builds an XML buffer named UploadFinished or DownloadFinished and publishes it as the
        /// OnUploadFinished or OnDownloadFinished event. serviceArgs must be non-null, and its
        /// first element must be the invoke id string.
        /// </summary>
        protected void NotifyUploadOrDownloadCancelled(string serviced, object[] serviceArgs)
        {
            string invokeId = (string)serviceArgs[0];

            string requestName;
            string valueChangedEvent;

            if (serviced == "Upload")
            {
                requestName = "UploadFinished";
                valueChangedEvent = "OnUploadFinished";
            }
            else if (serviced == "Download")
            {
                requestName = "DownloadFinished";
                valueChangedEvent = "OnDownloadFinished";
            }
            else
            {
                // Only Upload and Download can be notified. Any other id throws before anything is
                // written.
                throw new Exception("CheckIsServiceAuthorized notification unknown");
            }

            StringBuilder responseBuffer = new StringBuilder();

            var writer = Tools.Xml.Writing.CreateXmlWriter(true, true, responseBuffer);

            Tools.Xml.Writing.StartBuffer(
                writer, 
                requestName, 
                null, 
                new KeyValuePair<string, string>[0]);

            writer.WriteAttributeString("invokeId", invokeId);
            // Written as "False" on a device where IsPS3FDT is true, and as "True" otherwise.
            writer.WriteAttributeString("success", (systemDevice.IsPS3FDT() ? false : true).ToString());

            // The buffer is closed before it is read, so the event receives the complete XML text.
            Tools.Xml.Writing.CloseBuffer(writer);

            systemDevice.Kernel.ServicesManager.NotifyEvent(valueChangedEvent, responseBuffer.ToString());
        }
    }
}

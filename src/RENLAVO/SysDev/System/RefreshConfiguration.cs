/*
 * Refreshes the configuration of a synchronized system device through an asynchronous device
 * service, gating the refresh on editing state and user confirmation. BeforeRun resolves the
 * EditingMode attribute and sets it false unless ContinueInLockMode is true. In blocked mode while
 * editing it asks the user to confirm, and it triggers a ParametersManagerServices refresh.
 * ExecuteFunction requires an active protocol and a "YES" Synchronized state, then disables
 * functions and launches "RefreshConfigurationSystem" with this object as launcher. The completion
 * callback re-enables functions, sets EditingMode back to true and refreshes parameters again.
 * AfterRun restores EditingMode only when the run was interrupted.
 */
using System;
using RENLAVO.FM;
using ArchitectureLayer.Services;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;
using ParametersManager.Services;
using System.Collections.Generic;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.System
{
    public class RefreshConfiguration : FunctionService, IAsynchronousServiceLauncher
    {
        public const string SERVICE_ID = "RefreshConfiguration";

        public const string DTM_MODE_PARAM_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#DtmMode";

        public const string IS_EDITING_PARAM_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#IsEditing";

        public const string EDITING_MODE_ATTRIBUTE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#EditingMode";

        private const string CONTINUE_IN_LOCKMODE = "MDL#Environment|CFG#ProtectionStates|PRM#ContinueInLockMode|ATB#value";

        private readonly SystemDeviceBrick systemDevice;

        private IAttribute editingMode;

        private IAttribute continueInLockMode;

        public RefreshConfiguration(SystemDeviceBrick serviceOwner)
            : base("SystemFunctions", SERVICE_ID, serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            var retval = true;

            // Cached across runs; the lookup repeats only while it is still null.
            if (editingMode == null)
                editingMode = systemDevice.extraDataParametersManager.GetAttribute(EDITING_MODE_ATTRIBUTE_PATH);

            // A missing EditingMode makes BeforeRun fail, but the remaining steps still run.
            if (editingMode == null)
                retval = false;

            //Software limitation - needed while the Application Data parameters are not accessible
            this.continueInLockMode = systemDevice.extraDataParametersManager.GetAttribute(CONTINUE_IN_LOCKMODE);

            // If ContinueInLockMode is missing or false, EditingMode is set to false; if it is
            // true, EditingMode is left unchanged.
            if (this.continueInLockMode != null)
            {
                if (!this.continueInLockMode.AsBoolean() && this.editingMode != null)
                    this.editingMode.ChangeFrom(this, false);
            }
            else if (this.editingMode != null)
            {
                this.editingMode.ChangeFrom(this, false);
            }

            // The single & means CheckUserPreference runs, and may show its dialog, even when
            // editingMode is null. When the user declines, functions are re-enabled, EditingMode
            // is restored to true and the run is refused.
            if (this.CheckUserPreference() == false & this.editingMode != null)
            {
                //We must enable back all the functions
                this.systemDevice.functionManager.EnableFunctions(SERVICE_ID);

                this.editingMode.ChangeFrom(this, true);

                retval = false;
            }

            // This refresh is requested with false whether or not BeforeRun is about to fail; the
            // completion callback repeats it with true.
            if ((systemDevice != null) && systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                var param = new object[]{
                    PMServicesType.Refresh, false};
                systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", param);
            }

            return retval;
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            if (this.editingMode != null)
            {
                // Only an interrupted run restores EditingMode here; a normal run restores it in
                // NotifyAsynchronousServiceExecutionFinished.
                if (interupted)
                {
                    //We must enable back all the functions
                    this.editingMode.ChangeFrom(this, true);
                }
            }
            return base.AfterRun(interupted, arguments);
        }

        #region IAsynchronousServiceLauncher Members

        /// <summary>
        /// Called when "RefreshConfigurationSystem" finishes. It undoes the DisableFunctions done
        /// in ExecuteFunction and the EditingMode change done in BeforeRun.
        /// </summary>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, Object[] result)
        {
            //We must enable back all the functions
            systemDevice.functionManager.EnableFunctions(SERVICE_ID);

            if (this.editingMode != null)
            {
                this.editingMode.ChangeFrom(this, true);
            }

            if ((systemDevice != null) && systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                var param = new object[]{
                    PMServicesType.Refresh,
                    true};
                systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", param);
            }

            // OnParameterChanged is raised only when the first result is the boolean true; a null,
            // empty or non-boolean result raises nothing.
            if (result != null && result.Length >= 1 && result[0] is bool && (bool)result[0])
            {
                //Force any change related to parameters
                kernel.ServicesManager.NotifyEvent("OnParameterChanged", "<OnParameterChanged/>");
            }
        }

        #endregion IAsynchronousServiceLauncher Members

        /// <summary>
        /// Returns false only when DtmMode is "BLOCKED_MODE", IsEditing is true and the user
        /// answers No. If functionManager is null, the result stays btIgnore, which counts as
        /// consent.
        /// </summary>
        private bool CheckUserPreference()
        {
            var retval = true;

            MsgBt result = MsgBt.btIgnore;
            if (systemDevice != null && systemDevice.extraDataParametersManager != null)
            {
                IAttribute DtmModeAttribute = systemDevice.extraDataParametersManager.GetAttribute(DTM_MODE_PARAM_PATH);
                IAttribute isEditingAttribute = systemDevice.extraDataParametersManager.GetAttribute(IS_EDITING_PARAM_PATH);

                if (DtmModeAttribute != null && isEditingAttribute != null)
                {
                    var dtmModeStr = DtmModeAttribute.AsString();
                    if (!string.IsNullOrEmpty(dtmModeStr) && (dtmModeStr == "BLOCKED_MODE" && isEditingAttribute.AsBoolean()))
                    {
                        if (systemDevice.functionManager != null)
                            result = systemDevice.functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.ioAtt, MsgStyle.mbcYesNo, MsgBt.btYes,
                                 Resources.MESSAGE_UPLOAD_CONFIRMATION_TITLE),
                                    new List<string> { Resources.MESSAGE_UPLOAD_CONFIRMATION });

                        if (result == MsgBt.btNo)
                            retval = false;
                    }
                }
            }
            return retval;
        }

        protected override bool ExecuteFunction()
        {
            var retval = false;

            // With no active protocol the device counts as offline, and only an Info error is
            // reported.
            if (systemDevice.ProtocolManager.GetActiveProtocol() != null)
            {
                //We have to check the Synchronized state
                var isSynchronized = systemDevice.extraDataParametersManager.GetAttribute(
                                     "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value").AsString();

                if (isSynchronized == "YES")
                {
                    //We have to lock the functions
                    systemDevice.functionManager.DisableFunctions(SERVICE_ID);

                    // The return value is whatever the asynchronous launch reports. Functions stay
                    // disabled until the completion callback re-enables them.
                    retval = systemDevice.ExecuteAsynchronousDeviceService("RefreshConfigurationSystem", this);
                }
                else
                    kernel.ServicesManager.NotifyError(ErrorLevel.Info, Resources.SUPPORTED_ONLY_IN_SYNCHRONIZED);
            }
            else
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.Info, Resources.DTM_IS_OFFLINE);
            }
            return retval;
        }
    }
}

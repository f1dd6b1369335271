/*
 * Carries out the OK global action. The pending ExtraDataPM values are first applied through the
 * system device's ParametersManagerServices service, and closing is considered only if that
 * succeeds. On PS3 FDT the result is success without closing. Otherwise an active control panel
 * refuses the close with a dialog, and in the remaining case the ActionArea CloseApplication
 * attribute is set to true. result[0] is the single boolean outcome.
 */
using System.Collections.Generic;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using KernelInterfaces;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using DeviceView.ActionArea.Common;
using RENLAVO.FM;

namespace DeviceView.ActionArea.Business.Services
{
    public class OKActionService : SynchronousService
    {
        /// <summary>
        ///  system device brick
        /// </summary>
        private readonly SystemDeviceBrick systemDevice;
        /// <summary>
        /// Same control panel path as the cancel service; unlike that service, no DtmMode check is
        /// made here.
        /// </summary>
        protected const string CONTROL_ACTIVE_STATE = "MDL#Environment|CFG#ATVCommandState|PRM#State_IsConnected|ATB#command.state";
        public OKActionService(IServiceOwner serviceOwner)
            : base("OKActionService", serviceOwner)
        {
            // The as cast leaves systemDevice null for any other owner type, so BeforeExecute
            // returns false and DoExecute returns {false}.
            systemDevice = serviceOwner as SystemDeviceBrick;
        }

        /// <summary>
        /// Called before the main execution method.
        /// </summary>
        /// <returns>A defined boolean indicating if a particular service can be executed.</returns>
        public override bool BeforeExecute()
        {
            // Execution needs the function manager for the refusal dialog and the extra data
            // parameters manager for every attribute read.
            if ((systemDevice != null) && systemDevice.functionManager != null && (systemDevice.extraDataParametersManager != null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method must be implemented by inheriting classes in order to execute the tasks
        /// related to this service.
        /// </summary>
        /// <param name="arguments">The arguments of called service.</param>
        /// <returns>The result of service: 
        ///      result[0] = bool ， the server execution.
        /// </returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            // Starts as a failure; any path that misses one of the explicit assignments below
            // returns false.
            object[] result = new object[1] { false };

            if (systemDevice != null && systemDevice.extraDataParametersManager != null && systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                object[] args = new object[1] { PMServicesType.ApplyExtraDataPMValues };
                object[] applyResult = systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", args);

                bool success = false;

                // A missing or null first result counts as a failed apply, which skips the close
                // logic and shows no dialog.
                if (applyResult != null && applyResult.Length > 0 && applyResult[0] != null)
                {
                    success = (bool)applyResult[0];
                }

                if (success)
                {
                    IAttribute isPS3Fdt = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsPS3Fdt");
                    // On PS3 FDT the values stay applied, CloseApplication is left alone and
                    // success is reported.
                    if (isPS3Fdt != null && isPS3Fdt.AsBoolean())
                    {
                        result[0] = true;
                    }
                    else
                    {
                        IAttribute controlActiveAttribute = systemDevice.extraDataParametersManager.GetAttribute(CONTROL_ACTIVE_STATE);
                        // Values applied above stay applied even when the close is refused here;
                        // only the returned flag becomes false.
                        if (controlActiveAttribute != null && controlActiveAttribute.AsBoolean())
                        {
                            var messageConf = new MsgConf()
                            {
                                buttonsList = MsgStyle.Ok,
                                iconType = MsgIco.Information,
                                title = Properties.Resource.Close_Window_Title
                            };
                            systemDevice.functionManager.DisplayMessageDialogBox(messageConf, new List<string>() { Properties.Resource.Message_ControlPanelActive });
                            result[0] = false;
                        }
                        else
                        {
                            // If the model, the configuration or the CloseApplication attribute is
                            // missing, result stays false even though the apply succeeded.
                            IModel actionAreaPM = systemDevice.extraDataParametersManager.GetModel("ExtraDataPM");
                            if (actionAreaPM != null)
                            {
                                IConfiguration actionAreaConf = actionAreaPM.GetConfiguration("ActionArea");
                                if (actionAreaConf != null)
                                {
                                    var closeApplicationAttribute = actionAreaConf.GetAttribute("CloseApplication");
                                    if (closeApplicationAttribute != null)
                                    {
                                        closeApplicationAttribute.ChangeFrom(this, true);
                                        result[0] = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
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

using System;
using KernelInterfaces;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Services;
using DeviceView.ActionArea.Common;

namespace DeviceView.ActionArea.Business
{
    public class ApplyActionService : SynchronousService
    {
        private const string MOTOR_RUNNING = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#MotorRunning|ATB#value";

        /// <summary>
        /// path of the ExtraDataPM parameter to be applied.
        /// </summary> 
        private string extraDataPMPath = string.Empty;
        private string cFunctionManagerBrickPath = String.Empty;
        private DeviceBrick systemDevice;
        private ParametersManagerBrick extraDataSystemDevice;
        RENLAVO.FM.Architecture.FunctionsManagerBrick functionManager;

        /// <summary>
        /// Constructor, operates initializations.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public ApplyActionService(IServiceOwner serviceOwner)
            : base("ApplyActionService", serviceOwner)
        {
            systemDevice = (DeviceBrick)serviceOwner;
        }

        /// <summary>
        /// Called before the main execution method.
        /// </summary>
        /// <returns>A defined boolean indicating if a particular service can be executed.</returns>
        public override bool BeforeExecute()
        {
            return true;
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
            object[] result = new object[1] { false };

            if (systemDevice != null && systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                object[] args = new object[1] { PMServicesType.ApplyExtraDataPMValues };
                result = systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", args);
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

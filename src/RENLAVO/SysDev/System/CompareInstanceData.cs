/*
 * Runs the "CompareCurrentInstanceData" synchronous service on the first input parameter, a
 * compare mode and a project name, and keeps its boolean answer. The mode and project name come
 * from the owning system device's extra data parameters. DecodeParameters clears the stored
 * result, ExecuteService fills and returns it, and EncodeResult turns it into text. When a project
 * comparison was requested and the sub-service does not report a compare number of 2, the
 * RemoveProjectCompare system function is enabled and shown.
 */
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Must be instanciated from a SystemDeviceBrick subBrick.
    /// </summary>
    internal class CompareInstanceData : InputService
    {
        private const string COMPARE_INSTANCE_SUB_SERVICE = "CompareCurrentInstanceData";
        /// <summary>
        /// Null when the constructor's owner is not a SystemDeviceBrick, because of the as cast.
        /// </summary>
        private readonly SystemDeviceBrick systemDevice;
        private const string COMPARE_MODE = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CompareMode";
        private const string COMPARE_PROJECT_NAME = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProjectCompareName";
        private bool result;

        public CompareInstanceData(DeviceBrick serviceOwner)
            : base("CompareInstanceData", serviceOwner)
        {
            this.systemDevice = serviceOwner as SystemDeviceBrick;
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            // Resetting here keeps a true answer from an earlier call from being reported if this
            // run fails or finds no sub-service.
            this.result = false;
            return parameters;
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            try
            {
                string mode = string.Empty;
                string pjName = string.Empty;
                // A missing attribute leaves the value as an empty string rather than null.
                IAttribute modeAtt = systemDevice.extraDataParametersManager.GetAttribute(COMPARE_MODE);
                if (modeAtt != null)
                {
                    mode = modeAtt.AsString();
                }

                IAttribute projectName = systemDevice.extraDataParametersManager.GetAttribute(COMPARE_PROJECT_NAME);
                if (projectName != null)
                {
                    pjName = projectName.AsString();
                }

                ArchitectureLayer.Services.IServicesManager servicesManager = this.kernel.ServicesManager;
                // Nothing is compared when the sub-service is not registered, and the result stays
                // false.
                if (servicesManager.SynchronousServiceRegistered(COMPARE_INSTANCE_SUB_SERVICE))
                {
                    object[] tmp;
                    int compareNumber = 0;
                    // compareNumber is copied into slot 3 by value, so afterwards the slot is read
                    // back, not the local.
                    object[] parameter = { parameters[0], mode, pjName, compareNumber };

                    tmp = servicesManager.ExecuteInternalService(COMPARE_INSTANCE_SUB_SERVICE, parameter);
                    if (tmp != null && tmp.Length == 1)
                    {
                        // Any reply other than exactly one element leaves the result false.
                        this.result = (bool)tmp[0];
                    }

                    if (parameter.Length >= 3)
                    {
                        // Picks up whatever the sub-service left in slot 3, which is still 0 if it
                        // was not changed.
                        compareNumber = (int)parameter[3];
                    }

                    if ((compareNumber != 2) && (mode != null) && (mode == "PROJECT_COMPARE"))
                    {
                        systemDevice.functionManager.ChangeFunctionState("SystemFunctions", "RemoveProjectCompare", "Status.enabled", "true");
                        systemDevice.functionManager.ChangeFunctionState("SystemFunctions", "RemoveProjectCompare", "Status.hidden", "false");
                    }
                }

            }
            catch (global::System.Exception e)
            {
                // Failures are reported rather than thrown, so the caller still gets the result as
                // it stood, normally false.
                this.systemDevice.Kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Error, @"Error occured while comparing dtm."
                    + "\r\n" + "Message:" + e.Message);
            }
            return new object[] { this.result };
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            // bool.ToString yields "True" or "False".
            return new object[] { this.result.ToString() };
        }
    }
}

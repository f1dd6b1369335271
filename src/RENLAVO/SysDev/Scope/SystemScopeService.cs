/*
 * Walks the system device's tree depth first and runs the device service named at construction,
 * passing the caller's arguments unchanged. It runs the service on each sub-device that supports
 * the scope and exposes that service. The walk stops at the first refusal, and that device's
 * message becomes the answer. Otherwise the answer is success with an empty message, including
 * when no sub-device takes part.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The system device's side of a scope service: hands the call on to the matching device service
    /// ("System…" becomes "Device…") of every scope-supporting sub-device and answers { ok, message }.
    /// </summary>
    public abstract class SystemScopeService : SynchronousService
    {
        private readonly IDeviceBrick systemDevice;

        private readonly string deviceServiceId;

        protected SystemScopeService(string serviceId, string deviceServiceId, IDeviceBrick serviceOwner)
            : base(serviceId, serviceOwner)
        {
            this.systemDevice = serviceOwner;
            this.deviceServiceId = deviceServiceId;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            string message = string.Empty;
            bool ok = this.ExecuteOnSubDevices(this.systemDevice.SubDevices, arguments, ref message);
            return new object[] { ok, message };
        }

        private bool ExecuteOnSubDevices(Dictionary<string, IDeviceBrick> subDevices, object[] arguments, ref string message)
        {
            // A device whose SubDevices collection is null adds nothing and counts as success.
            if (subDevices == null)
            {
                return true;
            }

            foreach (IDeviceBrick subDevice in subDevices.Values)
            {
                // Children are handled before their parent, so a refusal anywhere below a device
                // stops the walk before that device's own service runs.
                if (!this.ExecuteOnSubDevices(subDevice.SubDevices, arguments, ref message))
                {
                    return false;
                }

                if (subDevice.ScopeSupported && subDevice.SynchronousServiceExists(this.deviceServiceId))
                {
                    // The raw result passes through ScopeUtilities.ProcessResult; its first
                    // element is then read as the success flag and its second as the message.
                    object[] result = ScopeUtilities.ProcessResult(this.deviceServiceId, subDevice,
                        subDevice.ExecuteSynchronousDeviceService(this.deviceServiceId, arguments));
                    if (!(bool)result[0])
                    {
                        message = result[1] as string;
                        return false;
                    }
                }
            }

            return true;
        }
    }
}

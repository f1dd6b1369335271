/*
 * Resumes the device's synchronization services through the services manager and blocks until each
 * one signals its own ManualResetEvent. The states, monitoring, command and drive-presence
 * services are always resumed, and the scope service only when the owner is a SystemDeviceBrick
 * whose tree supports a scope.
 */
using System.Collections.Generic;
using System.Threading;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    public class ContinueConnectService : SynchronousService
    {
        private const string STATES_SYNCHRO_SERVICE_ID = @"StatesSynchro";
        private const string MONITORING_SYNCHRO_SERVICE_ID = @"Monitoring";
        private const string COMMAND_SYNCHRO_SERVICE_ID = @"CommandSynchroService";
        private const string SCOPE_SYNCHRO_SERVICE_ID = @"ScopeSynchroService";
        private const string CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID = @"CheckForDrivePresence";

        public ContinueConnectService(IArchitectureElement serviceOwner)
            : base("ContinueConnect", serviceOwner)
        {
            deviceBrick = (IDeviceBrick)serviceOwner;
        }

        IDeviceBrick deviceBrick;

        /// <summary>
        /// Depth-first search that returns true as soon as the brick or any sub-device at any depth
        /// reports ScopeSupported; an empty sub-device list leaves the brick's own value.
        /// </summary>
        private bool CheckIfScopeSupported(IDeviceBrick deviceBrick)
        {
            bool scopeSupported = deviceBrick.ScopeSupported;
            if (scopeSupported == false)
            {
                // Iterate through the sub device to check the OSCF
                foreach (KeyValuePair<string, IDeviceBrick> subDevice in deviceBrick.SubDevices)
                {
                    scopeSupported = CheckIfScopeSupported(subDevice.Value);
                    if (scopeSupported)
                    {
                        break;
                    }
                }
            }
            else return scopeSupported;

            return scopeSupported;
        }

        /// <summary>
        /// Each event is handed to the services manager together with its service id, and the
        /// method relies on that service to set the event. WaitAll has no timeout, so a service
        /// that never signals blocks this call forever.
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            ManualResetEvent stateSynchroWaitHandler = new ManualResetEvent(false);
            ManualResetEvent monitoringWaitHandler = new ManualResetEvent(false);
            ManualResetEvent commandWaitHandler = new ManualResetEvent(false);
            ManualResetEvent scopeWaitHandler = new ManualResetEvent(false);
            ManualResetEvent checkForDrivePresenceWaitHandler = new ManualResetEvent(false);

            List<EventWaitHandle> eventsWaitHandle = new List<EventWaitHandle>();

            eventsWaitHandle.Add(stateSynchroWaitHandler);
            this.kernel.ServicesManager.Continue(STATES_SYNCHRO_SERVICE_ID, stateSynchroWaitHandler);

            eventsWaitHandle.Add(monitoringWaitHandler);
            this.kernel.ServicesManager.Continue(MONITORING_SYNCHRO_SERVICE_ID, monitoringWaitHandler);

            eventsWaitHandle.Add(commandWaitHandler);
            this.kernel.ServicesManager.Continue(COMMAND_SYNCHRO_SERVICE_ID, commandWaitHandler);

            eventsWaitHandle.Add(checkForDrivePresenceWaitHandler);
            this.kernel.ServicesManager.Continue(CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID, checkForDrivePresenceWaitHandler);
            
            SystemDeviceBrick systemDeviceBrick = this.deviceBrick as SystemDeviceBrick;
            // The scope handle is waited on only when scope synchronization applies; otherwise it
            // stays out of the list.
            if (systemDeviceBrick!=null && CheckIfScopeSupported(systemDeviceBrick))
            {
                eventsWaitHandle.Add(scopeWaitHandler);
                this.kernel.ServicesManager.Continue(SCOPE_SYNCHRO_SERVICE_ID, scopeWaitHandler);
            }

            // At least four handles are always added, so the wait always runs.
            if (eventsWaitHandle.Count > 0)
            {
                WaitHandle[] waitHandlers = eventsWaitHandle.ToArray();
                WaitHandle.WaitAll(waitHandlers);
            }

            // Always reports success once every resumed service has signalled.
            return new object[] { true };
        }
    }
}

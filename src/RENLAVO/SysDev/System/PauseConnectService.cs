/*
 * Synchronous service that pauses the running synchronization services of the system device and
 * waits until every pause has signalled. It pauses each running states, monitoring, command or
 * drive-presence service, and the scope service only when scope is supported in the device tree.
 * Each pause request is handed its own ManualResetEvent, which is collected. The service then
 * blocks on WaitHandle.WaitAll over the collected events and returns true.
 */
using System.Collections.Generic;
using System.Threading;
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    public class PauseConnectService : SynchronousService
    {
        private const string STATES_SYNCHRO_SERVICE_ID = "StatesSynchro";
        private const string MONITORING_SYNCHRO_SERVICE_ID = "Monitoring";
        private const string COMMAND_SYNCHRO_SERVICE_ID = "CommandSynchroService";
        private const string SCOPE_SYNCHRO_SERVICE_ID = "ScopeSynchroService";
        private const string CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID = "CheckForDrivePresence";
        private readonly SystemDeviceBrick systemDevice;
        /// <summary>
        /// False while DoExecute runs and true once the waits have completed; it is the value
        /// returned.
        /// </summary>
        private bool servicesPaused = false;

        public PauseConnectService(IArchitectureElement serviceOwner)
            : base("PauseConnect", serviceOwner)
        {
            systemDevice = (SystemDeviceBrick)serviceOwner;
            servicesPaused = false;
        }

        /// <summary>
        /// Check if scope is supported for a given device brick and its sub-devices
        /// </summary>
        /// <param name="deviceBrick">Device brick</param>
        /// <returns>True if scope is supported (by the device brick or one of its sub-device)</returns>
        private bool CheckIfScopeSupported(IDeviceBrick deviceBrick)
        {
            // Depth-first search: the brick itself is checked first, then each sub-device
            // recursively, stopping at the first match. For a root without scope whose second
            // sub-device supports it, the result is true and later sub-devices are not visited.
            bool scopeExecuted = deviceBrick.ScopeSupported;

            if (!scopeExecuted)
            {
                foreach (KeyValuePair<string, IDeviceBrick> subDevice in deviceBrick.SubDevices)
                {
                    scopeExecuted = CheckIfScopeSupported(subDevice.Value);
                    if (scopeExecuted)
                    {
                        break;
                    }
                }
            }
            else
            {
                return true;
            }

            return scopeExecuted;
        }

        /// <summary>
        /// Execute the service.
        /// </summary>
        /// <param name="arguments">Not used.</param>
        /// <returns>True once the running synchronization services are paused.</returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            servicesPaused = false;

            ManualResetEvent ess = new ManualResetEvent(false);
            ManualResetEvent esm = new ManualResetEvent(false);
            ManualResetEvent esc = new ManualResetEvent(false);
            ManualResetEvent escope = new ManualResetEvent(false);
            ManualResetEvent ecdps = new ManualResetEvent(false);

            // Only events handed to a Pause call are added here, so the wait below covers exactly
            // the services that were asked to pause.
            List<EventWaitHandle> enabledEvents = new List<EventWaitHandle>();

            if (systemDevice.IsServiceRunning(STATES_SYNCHRO_SERVICE_ID))
            {
                enabledEvents.Add(ess);
                kernel.ServicesManager.Pause(STATES_SYNCHRO_SERVICE_ID, ess);
            }

            if (systemDevice.IsServiceRunning(MONITORING_SYNCHRO_SERVICE_ID))
            {
                enabledEvents.Add(esm);
                kernel.ServicesManager.Pause(MONITORING_SYNCHRO_SERVICE_ID, esm);
            }

            if (systemDevice.IsServiceRunning(COMMAND_SYNCHRO_SERVICE_ID))
            {
                enabledEvents.Add(esc);
                kernel.ServicesManager.Pause(COMMAND_SYNCHRO_SERVICE_ID, esc);
            }

            if (systemDevice.IsServiceRunning(CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID))
            {
                enabledEvents.Add(ecdps);
                kernel.ServicesManager.Pause(CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID, ecdps);
            }


            // Performed the scope pause only if it is supported
            if (systemDevice != null && CheckIfScopeSupported(systemDevice) && systemDevice.IsServiceRunning(SCOPE_SYNCHRO_SERVICE_ID))
            {
                enabledEvents.Add(escope);
                kernel.ServicesManager.Pause(SCOPE_SYNCHRO_SERVICE_ID, escope);
            }
             

            // WaitHandle.WaitAll throws ArgumentException for an empty array, so when nothing is
            // running the wait is skipped and true is returned at once. WaitAll has no timeout, so
            // this call returns only after every collected event is set.
            if (enabledEvents.Count > 0)
            {
                WaitHandle[] tab = enabledEvents.ToArray();
                WaitHandle.WaitAll(tab);
            }

            servicesPaused = true;

            return new object[] { servicesPaused };
        }
    }
}

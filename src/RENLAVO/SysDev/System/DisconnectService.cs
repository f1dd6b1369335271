/*
 * Disconnects the system device by stopping its background synchronization services and waiting
 * for the Synchronized state to drop to "NO". BeforeRun must run first: it creates the completion
 * event and resolves the Synchronized attribute that ExecuteFunction and the change handler use.
 * ExecuteFunction shows a status-bar message and subscribes to attribute changes. When
 * synchronized, it asks each running service to stop, waits for all of them, then waits up to 30
 * seconds for the handler to see "NO". AfterRun reports through servicesEnded whether that stop
 * sequence ran.
 */
using RENLAVO.FM;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;
using ParametersManager.Valorizations.Attributes;
using System.Threading;
using RENLAVO.SysDev.Device;
using System.Collections.Generic;

namespace RENLAVO.SysDev.System
{
    [DefaultService(false)]
    class DisconnectService : FunctionService, IAsynchronousServiceLauncher
    {
        //Id for synchronization services
        private const string STATES_SYNCHRO_SERVICE_ID = "StatesSynchro";
        private const string MONITORING_SYNCHRO_SERVICE_ID = "Monitoring";
        private const string COMMAND_SYNCHRO_SERVICE_ID = "CommandSynchroService";
        private const string SCOPE_SYNCHRO_SERVICE_ID = "ScopeSynchroService";
        private const string CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID = "CheckForDrivePresence";

        private delegate bool StopService(string serviceId);

        private readonly SystemDeviceBrick systemDevice;

        /// <summary>
        /// Path of the Synchronized attribute, whose string value is compared with SYNCHRO_ON and
        /// SYNCHRO_OFF.
        /// </summary>
        private const string SYNCHRO_ATT_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        private const string SYNCHRO_ON = "YES";
        private const string SYNCHRO_OFF = "NO";
        /// <summary>
        /// Resolved in BeforeRun; ExecuteFunction dereferences it without a null check, so
        /// BeforeRun must have found the attribute.
        /// </summary>
        private IAttribute syncrhroAtt;
        /// <summary>
        /// Recreated unsignaled by every BeforeRun and signaled only by syncrhroAtt_ValueChanged
        /// when the attribute becomes "NO".
        /// </summary>
        private ManualResetEvent synchroFinished;
        /// <summary>
        /// Stays false when the device was not synchronized, because only the stop branch in
        /// ExecuteFunction sets it.
        /// </summary>
        private bool servicesEnded;

        /// <summary>
        /// Overwritten by each recursive call of CheckIfScopeSupported, so afterwards it holds the
        /// flag of the last device visited.
        /// </summary>
        private bool scopeSupported;

        public DisconnectService(SystemDeviceBrick serviceOwner)
            : base("SystemFunctions", "Disconnect", serviceOwner)
        {
            systemDevice = serviceOwner;
            servicesEnded = false;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            synchroFinished = new ManualResetEvent(false);
            syncrhroAtt = systemDevice.extraDataParametersManager.GetAttribute(SYNCHRO_ATT_PATH);
            return true;
        }

        /// <summary>
        /// The interrupted flag is ignored; the caller always receives a single boolean,
        /// servicesEnded.
        /// </summary>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { servicesEnded };
        }

        protected override bool ExecuteFunction()
        {
            //Timeout Before Running Synchronization
            var timeout = 30000;

            //Waiting for services to end the generation
            var DtmStatusbarLabel = systemDevice.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text") as StringAttribute;

            // The status-bar attribute may be missing or of another type, in which case no message
            // is shown or cleared.
            if(DtmStatusbarLabel != null)
                DtmStatusbarLabel.ChangeFromString(this, Resources.MESSAGE_DISCONNECTING);

            // The handler is attached before the stop sequence, so a switch to "NO" while services
            // are shutting down still sets synchroFinished.
            syncrhroAtt.ValueChanged += new IAttributeValueChangedHandler(syncrhroAtt_ValueChanged);
            //If synchro active, let it End "normally", by doing the inverse of SynchroService
            if (syncrhroAtt.AsString() == SYNCHRO_ON)
            {
                // One event per service. Only the events of services that are running are waited
                // on, so unused events never block.
                ManualResetEvent stopStatesSynchroResetEvent = new ManualResetEvent(false);
                ManualResetEvent stopScopeSynchroResetEvent = new ManualResetEvent(false);
                ManualResetEvent stopCommandSynchroResetEvent = new ManualResetEvent(false);
                ManualResetEvent stopMonitoringSynchroResetEvent = new ManualResetEvent(false);
                ManualResetEvent stopCheckForPresenceResetEvent = new ManualResetEvent(false);

                var synchronizationServicesWaitHandle = new List<EventWaitHandle>();

                if (systemDevice.IsServiceRunning(STATES_SYNCHRO_SERVICE_ID))
                {
                    synchronizationServicesWaitHandle.Add(stopStatesSynchroResetEvent);
                    systemDevice.StopAsynchronousDeviceService(STATES_SYNCHRO_SERVICE_ID, stopStatesSynchroResetEvent);
                }

                if (systemDevice.IsServiceRunning(MONITORING_SYNCHRO_SERVICE_ID))
                {
                    synchronizationServicesWaitHandle.Add(stopMonitoringSynchroResetEvent);
                    systemDevice.StopAsynchronousDeviceService(MONITORING_SYNCHRO_SERVICE_ID, stopMonitoringSynchroResetEvent);
                }

                if (systemDevice.IsServiceRunning(COMMAND_SYNCHRO_SERVICE_ID))
                {
                    synchronizationServicesWaitHandle.Add(stopCommandSynchroResetEvent);
                    systemDevice.StopAsynchronousDeviceService(COMMAND_SYNCHRO_SERVICE_ID, stopCommandSynchroResetEvent);
                }
                
                if (systemDevice.IsServiceRunning(CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID))
                {
                    synchronizationServicesWaitHandle.Add(stopCheckForPresenceResetEvent);
                    systemDevice.StopAsynchronousDeviceService(CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID, stopCheckForPresenceResetEvent);
                }

                // The scope service is only considered when scope is supported somewhere in the
                // device tree; the && skips the running check otherwise.
                if (CheckIfScopeSupported(systemDevice) && systemDevice.IsServiceRunning(SCOPE_SYNCHRO_SERVICE_ID))
                {
                    synchronizationServicesWaitHandle.Add(stopScopeSynchroResetEvent);
                    systemDevice.StopAsynchronousDeviceService(SCOPE_SYNCHRO_SERVICE_ID, stopScopeSynchroResetEvent);
                }

                // WaitHandle.WaitAll rejects an empty array, so the wait happens only when at
                // least one service was asked to stop. It has no timeout and blocks until every
                // stopped service signals its event.
                if (synchronizationServicesWaitHandle.Count > 0)
                {
                    var stopable_services = synchronizationServicesWaitHandle.ToArray();
                    WaitHandle.WaitAll(stopable_services);
                }

                lock (this.synchroFinished)
                {
                    bool resultFromWaitOne;

                    // Waits at most 30000 ms for the handler. The result is not checked, so a
                    // timeout still leads to servicesEnded being true.
                    resultFromWaitOne = synchroFinished.WaitOne(timeout, false);
                }

                servicesEnded = true;
            }
            if (DtmStatusbarLabel != null)
                DtmStatusbarLabel.ChangeFromString(this, "");
            // Removing a new delegate instance works because delegates for the same method on the
            // same object compare equal.
            syncrhroAtt.ValueChanged -= new IAttributeValueChangedHandler(syncrhroAtt_ValueChanged);

            return true;
        }

        /// <summary>
        /// Depth-first search over the device tree that returns true at the first device reporting
        /// ScopeSupported. Example: root false, child false, grandchild true gives true without
        /// visiting the rest.
        /// </summary>
        private bool CheckIfScopeSupported(IDeviceBrick deviceBrick)
        {
            scopeSupported = deviceBrick.ScopeSupported;

            if (!scopeSupported)
            {
                foreach (var subDevice in deviceBrick.SubDevices)
                {
                    if (CheckIfScopeSupported(subDevice.Value))
                        return true;
                }
            }
            else
                return true;

            return scopeSupported;
        }

        private void syncrhroAtt_ValueChanged(object sender, IAttribute attribute)
        {
            // Only the "NO" transition matters; other values leave the event unsignaled.
            if (attribute.AsString() == SYNCHRO_OFF)
            {
                synchroFinished.Set();
            }
        }

        #region IAsynchronousServiceLauncher Members

        /// <summary>
        /// Left empty because this service waits on its own events rather than on completion
        /// notifications.
        /// </summary>
        void IAsynchronousServiceLauncher.NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        { }

        #endregion IAsynchronousServiceLauncher Members
    }
}

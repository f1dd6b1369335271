/*
 * Runs the Connect function, which puts a system device into synchronized online mode and keeps it
 * there while background device services run. BeforeRun resets the started flag and caches
 * attributes. ExecuteFunction calls CanLaunchUpload to validate the connection and run the
 * BeforeConnectedMode service, then starts up to five asynchronous device services with this
 * object as their launcher. Each service's completion comes back through
 * NotifyAsynchronousServiceExecutionFinished, which sets that service's finished flag and watches
 * for a protocol timeout. Once every flag is set, it releases the protocol lock, runs
 * AfterConnectedMode and returns the Synchronized, DtmSynchronized and DTMSynchronizedMode
 * attributes to their not-synchronized values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using RENLAVO.SysDev.Properties;
using GUIManager;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;

namespace RENLAVO.SysDev.System
{
    [DefaultService(false)]
    class ConnectService : FunctionService, IAsynchronousServiceLauncher
    {
        /// <summary>
        /// Service ids are matched as switch case labels in
        /// NotifyAsynchronousServiceExecutionFinished, so they must equal the ids the device
        /// services report back on completion.
        /// </summary>
        private const string BEFORE_SYNCHRO_SERVICE_ID = @"BeforeConnectedMode";
        private const string AFTER_SYNCHRO_SERVICE_ID = @"AfterConnectedMode";
        private const string CHK_REF_SERVICE_ID = @"CheckPhysicalReference";
        private const string CHK_TOPO_SERVICE_ID = @"CheckPhysicalTopology";
        private const string STATES_SYNCHRO_SERVICE_ID = @"StatesSynchro";
        private const string MONITORING_SYNCHRO_SERVICE_ID = @"Monitoring";
        private const string COMMAND_SYNCHRO_SERVICE_ID = @"CommandSynchroService";
        private const string SCOPE_SYNCHRO_SERVICE_ID = @"ScopeSynchroService";
        private const string CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID = @"CheckForDrivePresence";
        /// <summary>
        /// Suffixes compared against the CurrentUC attribute with EndsWith; an action ending in any
        /// of these three skips the blocked-mode reference and topology checks.
        /// </summary>
        private const string GOONLINE_ACTION = @"GoOnlioneAction";
        private const string CONNECT_ACTION = @"ConnectToDevice";
        private const string CREATE_ONLINE_ACTION = @"CreateProjectOnlineAction";
        /// <summary>
        /// Flag used to determine if the DTM has been put in blocked mode or not
        /// </summary>
        private bool isBlockedMode = false;
        /// <summary>
        /// Flag used to determine if the DTM used to connect to parent device has its editing mode used or not
        /// </summary>
        private bool isEditingMode = false;
        /// <summary>
        /// String values written to the DTMSynchronizedMode attribute, while the Synchronized
        /// attribute takes the numeric SynchronizedState values instead.
        /// </summary>
        private const string NOTSYNCHRONIZED = "NotSynchronized";
        private const string SYNCHRONIZED = "Synchronized";
        private const string SYNCHRONIZING = "Synchronizing";

        /// <summary>
        /// Numeric values cast to uint and written to the Synchronized attribute.
        /// </summary>
        private enum SynchronizedState
        {
            No = 0,
            Yes = 1,
            Synchronizing = 2
        };

        /// <summary>
        /// Set to 2 by CanLaunchUpload and passed as the period argument to the states, monitoring
        /// and scope synchronization services.
        /// </summary>
        private int synchroFrequency=0;

        private readonly SystemDeviceBrick systemDevice;
        private const string FREQ_ATT_PATH = @"FIXME";
        /// <summary>
        /// Reported by AfterRun and returned by ExecuteFunction; it stays false if ExecuteFunction
        /// never reaches the point where every service start has been attempted.
        /// </summary>
        private bool servicesStarted;
        /// <summary>
        /// One completion flag per asynchronous service; a flag becomes true when the service
        /// reports completion, fails to start, or is not launched at all. Cleanup runs only when
        /// all five are true.
        /// </summary>
        private bool statesSynchroFinished;
        private bool monitoringFinished;
        private bool commandFinished;
        private bool scopeSynchroFinished;
        private bool checkForDrivePresenceFinished;
        /// <summary>
        /// Attributes are looked up lazily on first use and then reused across runs.
        /// </summary>
        private IAttribute synchronizedAtt=null;
        private IAttribute dtmSynchronizedAtt=null;
        private IAttribute dtmSynchronizedModeAtt=null;
        /// <summary>
        /// Once set by a timeout, it stops further timeout checks until the next successful
        /// CanLaunchUpload clears it. It also makes a later Disconnect notification rewrite the
        /// connection status.
        /// </summary>
        private bool connectionLost;
        private const int commandSynchroFrequencyMultiplicator = 2;

        public ConnectService(SystemDeviceBrick serviceOwner)
            : base("SystemFunctions", "Connect", serviceOwner)
        {
            this.systemDevice = serviceOwner;
            this.servicesStarted = false;
        }

        /// <summary>
        /// Clears the started flag before each run. The command synchronization service is turned
        /// off unless the CommandPanelUses name equals "CommandPanel"; nothing in this class sets
        /// the flag back to true.
        /// </summary>
        public override bool BeforeRun(params object[] arguments)
        {
            servicesStarted = false;
            if (systemDevice.extraDataParametersManager.GetAttribute(
                    @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#CommandPanelUses|ATB#Name").AsString() != "CommandPanel")
            {
                this.launchCommand = false;
            }
            // connectedAtt is the connection-status attribute that is later set to 4 when a
            // timeout is detected.
            if (this.connectedAtt == null)
            {
                this.connectedAtt = systemDevice
                    .extraDataParametersManager.GetAttribute(
                        @"MDL#Environment|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value");
            }

            return true;
        }

        /// <summary>
        /// Validates that the device may enter synchronized mode and runs the BeforeConnectedMode
        /// internal service. It returns true only when that service returns an array of exactly one
        /// element whose value is true. On the way it sets the synchronized attributes to their
        /// "synchronizing" values, and puts them back to the not-synchronized values when the check
        /// fails.
        /// </summary>
        public bool CanLaunchUpload(params object[] arguments)
        {
            bool result = true;
            bool useConnectionCheck = false;
            string parameterModelId =
                kernel.DomainId + "#" + "SystemDeviceModule" + "#" + "SystemDeviceModule.CD.ExtraData.ParameterModel";
            string currentUcPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentUC";
            string dtmModePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmMode";
            ParametersManagerBrick parameterModel =
                kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterModelId);
            string actionLaunched = ((IAttribute)parameterModel.GetElement(currentUcPath)).AsString();
            IAttribute dtmModeAtt = (IAttribute)parameterModel.GetElement(dtmModePath);
            // Blocked mode is only ever switched on here; a DtmMode containing "BLOCKED_MODE"
            // makes the connection checks further down mandatory.
            if (dtmModeAtt != null)
            {
                string dtmMode = dtmModeAtt.AsString();
                if (dtmMode != null && dtmMode.Contains("BLOCKED_MODE"))
                {
                    isBlockedMode = true;
                }
            }

            IAttribute dtmInSynchroMode =
                (IAttribute)parameterModel.GetElement(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FDTSynchronizedDTM");
            if (this.dtmSynchronizedModeAtt==null)
            {
                this.dtmSynchronizedModeAtt =
                    systemDevice
                        .extraDataParametersManager.GetAttribute(
                            @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTMSynchronizedMode");
            }
            // If the FDT-level attribute names a DTM id other than this one, this DTM refuses to
            // synchronize. It returns before the Synchronized attribute is touched, so no reset is
            // needed on this path.
            if ((dtmInSynchroMode != null) && (this.dtmSynchronizedModeAtt != null))
            {
                string foreignDtmId = dtmInSynchroMode.AsString();
                if (!String.IsNullOrEmpty(foreignDtmId))
                {
                    string dtmId = this.kernel.InformationsManager.GetDtmId();

                    if (!foreignDtmId.Equals(dtmId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.dtmSynchronizedModeAtt.ChangeFrom(this, NOTSYNCHRONIZED);
                        this.kernel.ServicesManager.NotifyError(ErrorLevel.Error,
                            Resources.MESSAGE_ANOTHER_DTM_IN_SYNC_MODE);
                        return false;
                    }
                }
            }

            if (synchronizedAtt == null)
            {
                synchronizedAtt =
                    systemDevice
                        .extraDataParametersManager.GetAttribute(
                            @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");
            }

            if (this.dtmSynchronizedAtt==null)
            {
                this.dtmSynchronizedAtt =
                    systemDevice
                        .extraDataParametersManager.GetAttribute(
                            @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value");
            }

            // Marks the device as synchronizing before any check runs; the block near the end
            // reverts this when the result is false.
            synchronizedAtt.ChangeFrom(this, (uint)SynchronizedState.Synchronizing, true);
            this.dtmSynchronizedAtt.ChangeFromString(this, "SYNCING", true);
            if (dtmSynchronizedModeAtt != null)
            {
                this.dtmSynchronizedModeAtt.ChangeFrom(this, SYNCHRONIZING);
            }
            this.synchroFrequency = 2;

            // Clears any earlier timeout so a stale timeout is not taken as a connection loss by
            // the completion handler.
            systemDevice.ProtocolManager.SetTimeoutFlag(false);

            bool beforeSynchroResult = false;
            if (systemDevice.ProtocolManager.GetActiveProtocol() != null)
            {
                // Go-online, connect and create-online actions are accepted directly; any other
                // action passes only in blocked mode, and only after the checks below succeed.
                if (actionLaunched.EndsWith(GOONLINE_ACTION))
                {
                    result = true;
                }
                else
                {
                    if ((actionLaunched.EndsWith(CONNECT_ACTION)) ||
                        (actionLaunched.EndsWith(CREATE_ONLINE_ACTION)))
                    {
                        result = true;
                    }
                    else
                    {
                        if (isBlockedMode)
                        {

                            object[] sqpi = new object[]{systemDevice};

                            //Ask whether the connection check is allowed for this operation
                            object[] servicesArray = this.kernel.ServicesManager.ExecuteInternalService(
                                "CheckOperationAllowed",new Object[]{"Connect"});
                            // The first element of the CheckOperationAllowed result decides
                            // whether the connection check is used; a null or empty result leaves
                            // it false, which fails the connection.
                            if (servicesArray != null)
                            {
                                if (servicesArray.Length != 0)
                                useConnectionCheck = (bool) servicesArray[0];
                            }

                            if (useConnectionCheck)
                            {
                                if ((bool)
                                    systemDevice.ExecuteSynchronousDeviceService(
                                        CHK_REF_SERVICE_ID, sqpi)[0])
                                {
                                    object[] tmpRes =
                                        systemDevice.ExecuteSynchronousDeviceService(
                                            CHK_TOPO_SERVICE_ID, sqpi);
                                    // The topology check must return at least two booleans.
                                    // Example: topoPhys true and translResult false gives result
                                    // false, yet UpdateTopologyFromPhysical still runs with false
                                    // and its first return value becomes the final result.
                                    if (tmpRes != null && tmpRes.Length >1)
                                    {
                                        bool topoPhys = (bool) tmpRes[0];
                                        bool translResult = (bool) tmpRes[1];

                                        result = topoPhys & translResult;
                                        if (topoPhys)
                                        {
                                            Object[] tmp =
                                                systemDevice.ExecuteSynchronousDeviceService(
                                                    "UpdateTopologyFromPhysical", 
                                                    new Object[] { new object[] { result } });
                                            if (tmp != null && tmp.Length != 0)
                                            {
                                                result = (bool)tmp[0];
                                            }
                                            else
                                            {
                                                result = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result = false;
                                    }
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }

                    }
                }
                // Only a passing validation runs BeforeConnectedMode; its single boolean becomes
                // the result, and a missing or differently sized reply counts as false.
                if (result)
                {
                    object[] tmpResult = this.kernel.ServicesManager
                        .ExecuteInternalService(
                            ConnectService.BEFORE_SYNCHRO_SERVICE_ID,
                            (object)systemDevice);
                    if (tmpResult != null && tmpResult.Length == 1)
                    {
                        beforeSynchroResult = (bool)tmpResult[0];
                    }

                    result = beforeSynchroResult;
                    this.connectionLost = false;
                }
            }
            else
            {
                result = false;
                this.kernel.ServicesManager.NotifyError(ErrorLevel.Error, Resources.DTM_IS_OFFLINE);
            }

            // The reset to not-synchronized values runs only when the DTMSynchronizedMode
            // attribute exists.
            if (!result && this.dtmSynchronizedModeAtt != null)
            {
                synchronizedAtt.ChangeFrom(this, (uint) SynchronizedState.No);
                this.dtmSynchronizedAtt.ChangeFromString(this, "NOCON", true);
                this.dtmSynchronizedModeAtt.ChangeFrom(this, NOTSYNCHRONIZED);
            }

            // Same value as result on every path, because result is overwritten by
            // beforeSynchroResult whenever BeforeConnectedMode is called, and both are false
            // otherwise.
            return beforeSynchroResult;
        }

        /// <summary>
        /// The single returned element tells callers whether ExecuteFunction started the background
        /// services.
        /// </summary>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { this.servicesStarted };
        }

        /// <summary>
        /// Cached connection-status attribute filled in by BeforeRun; it is null-checked before
        /// each write.
        /// </summary>
        IAttribute connectedAtt;

        /// <summary>
        /// Starts the synchronization services when the device is not already synchronized. It
        /// returns false at once if the Synchronized attribute already reads "YES".
        /// </summary>
        protected override bool ExecuteFunction()
        {

            if (synchronizedAtt == null)
            {
                synchronizedAtt =
                    systemDevice
                        .extraDataParametersManager.GetAttribute(
                            @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");
            }

            if (synchronizedAtt.AsString() == "YES") return false;
            if (CanLaunchUpload())
            {
                // Notifications are suspended while the attributes and flags change, and are
                // turned back on at each exit from this block.
                this.systemDevice.FunctionManager.EnableNotifications(false);
                synchronizedAtt.ChangeFrom(this, (uint) SynchronizedState.Yes);
                if (dtmSynchronizedModeAtt != null)
                {
                    this.dtmSynchronizedModeAtt.ChangeFrom(this, SYNCHRONIZED);
                }

                // All flags are cleared before any service starts, because a fast service may call
                // back into the completion handler before this method returns.
                this.statesSynchroFinished = false;
                this.monitoringFinished = false;
                this.commandFinished = false;
                this.checkForDrivePresenceFinished = false;
                this.scopeSynchroFinished = false;

                    // States synchronization is required: if it fails to start, the attributes go
                    // back to not-synchronized and the method returns without taking the protocol
                    // lock. If the other services fail to start, their flags are simply marked
                    // finished.
                    if (
                        !systemDevice.ExecuteAsynchronousDeviceService(STATES_SYNCHRO_SERVICE_ID, this,
                                                                       new object[] { synchroFrequency }))
                    {
                        synchronizedAtt.ChangeFrom(this, (uint) SynchronizedState.No);
                        dtmSynchronizedAtt.ChangeFromString(this, "NOCON", true);
                        systemDevice.FunctionManager.EnableNotifications(true);
                        statesSynchroFinished = true;
                        return servicesStarted;
                    }

                    if (
                        !systemDevice.ExecuteAsynchronousDeviceService(MONITORING_SYNCHRO_SERVICE_ID, this,
                                                                       new object[] { synchroFrequency }))
                    {
                        this.monitoringFinished = true;
                    }

                    // The command service runs with a fixed argument of 1000 instead of
                    // synchroFrequency. When it is disabled, its flag is set at once so it cannot
                    // block the final cleanup.
                    if (launchCommand)
                    {
                        if (!systemDevice.ExecuteAsynchronousDeviceService(COMMAND_SYNCHRO_SERVICE_ID, this,
                                                                           new object[] {1000}))
                        {
                            this.commandFinished = true;
                        }
                    }
                    else
                    {
                        commandFinished = true;
                    }
                

                // Started without arguments; a failed start counts as already finished.
                if (!systemDevice.ExecuteAsynchronousDeviceService(CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID, this))
                {
                    this.checkForDrivePresenceFinished = true;
                }

                // Launch Scope synchronization if Scope is supported
                if (CheckIfScopeSupported(systemDevice, out deviceBrickSupportingOscilloscope))
                {
                    if (!systemDevice.ExecuteAsynchronousDeviceService(SCOPE_SYNCHRO_SERVICE_ID, this,
                                                                       new object[] { synchroFrequency, deviceBrickSupportingOscilloscope}))
                    {
                        this.scopeSynchroFinished = true;
                    }
                }
                else
                {
                    scopeSynchroFinished = true;
                }
                // The protocol is locked only after every start has been attempted. The completion
                // handler releases the lock once all flags are true.
                this.servicesStarted = true;
                systemDevice.protocolsManager.LockProtocol();
                systemDevice.FunctionManager.EnableNotifications(true);

            }

            return this.servicesStarted;
        }

        // Checks if the current device or one of its sub devices supports scope
        bool scopeSupported;
        /// <summary>
        /// Set by CheckIfScopeSupported and passed to the scope service, so the service works on
        /// the brick that actually supports the scope.
        /// </summary>
        IDeviceBrick deviceBrickSupportingOscilloscope;
        private bool launchCommand = true;

        /// <summary>
        /// Depth-first search of the device tree. It returns true at the first brick whose
        /// ScopeSupported is true, and the out parameter then holds that brick. Example: root
        /// unsupported, child A unsupported, child B supported gives B. If none is supported, the
        /// out parameter holds the last brick visited.
        /// </summary>
        private bool CheckIfScopeSupported(IDeviceBrick deviceBrick, out IDeviceBrick deviceBrickSupportingOscilloscope)
        {
            scopeSupported = deviceBrick.ScopeSupported;
            deviceBrickSupportingOscilloscope = deviceBrick;
            if (scopeSupported == false)
            {
                // Iterate through the sub device to check the OSCF
                foreach (KeyValuePair<string, IDeviceBrick> subDevice in deviceBrick.SubDevices)
                {
                    // Each recursive call overwrites both the out parameter and the scopeSupported
                    // field, so only the branch that stops the loop decides their final values.
                    scopeSupported = CheckIfScopeSupported(subDevice.Value, out deviceBrickSupportingOscilloscope);
                    if (scopeSupported)
                    {
                        break;
                    }
                }
            }
            else
                return scopeSupported;

            return scopeSupported;
        }

        /// <summary>
        /// Callback from every asynchronous service started by ExecuteFunction. It runs under
        /// lock(this) so that concurrent completions update the flags and the final check
        /// consistently.
        /// </summary>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        {
            systemDevice.FunctionManager.EnableNotifications(false);
            // A Disconnect completion does not count as a synchronization service. It only
            // rewrites the connection status when a timeout was already seen.
            if (serviceId != "Disconnect")
            {
                lock (this)
                {
                    switch (serviceId)
                    {
                        case STATES_SYNCHRO_SERVICE_ID:
                            this.statesSynchroFinished = true;
                            break;
                        case MONITORING_SYNCHRO_SERVICE_ID:
                            this.monitoringFinished = true;
                            break;
                        case COMMAND_SYNCHRO_SERVICE_ID:
                            commandFinished = true;
                            break;
                        case SCOPE_SYNCHRO_SERVICE_ID:
                            scopeSynchroFinished = true;
                            break;
                        case CHECK_FOR_DRIVE_PRESENCE_SERVICE_ID:
                            checkForDrivePresenceFinished = true;
                            break;
                    }
                    // The timeout is checked on every completion until a loss is found, so loss
                    // handling runs at most once per connection attempt.
                    if (connectionLost == false)
                    {
                        connectionLost = systemDevice.protocolsManager.IsInTimeout();

                        if (connectionLost)
                        {
                            if (connectedAtt != null)
                            {
                                connectedAtt.ChangeFrom(this, 4u);
                            }

                            // Disconnect is started here only if it is not already running, which
                            // avoids a second disconnect when several services report at once.
                            if (!kernel.ServicesManager.IsRunning("Disconnect"))
                            {
                                systemDevice.functionManager.ExecuteFunctionId("Disconnect", this);
                            }
                            // The specific message about unapplied changes is shown only in
                            // blocked mode with pending parameter changes; otherwise the generic
                            // connection-lost message is used.
                            isEditingMode = CheckAnyUnsavedModifications();
                            if (isBlockedMode && isEditingMode)
                            {
                                kernel.ServicesManager.NotifyError(ErrorLevel.Error,
                                                                   Resources.CONNECTION_LOST_WHEN_NON_APPLIED_CHANGES);
                            }
                            else
                            {
                                kernel.ServicesManager.NotifyError(ErrorLevel.Error, Resources.CONNECTION_LOST);
                            }
                        }
                    }

                    // Cleanup runs only once every service has finished, which includes those that
                    // were never started. It reverses what ExecuteFunction and CanLaunchUpload set
                    // up.
                    if ((statesSynchroFinished) && (monitoringFinished) && (commandFinished) &&
                        (scopeSynchroFinished) && (checkForDrivePresenceFinished))
                    {
                        systemDevice.ProtocolManager.ReleaseProtocolLock();
                        kernel.ServicesManager.ExecuteInternalService(AFTER_SYNCHRO_SERVICE_ID, (object)systemDevice);
                        synchronizedAtt.ChangeFrom(this, (uint) SynchronizedState.No);
                        this.dtmSynchronizedAtt.ChangeFromString(this, "NOCON", true);
                        if (this.dtmSynchronizedModeAtt != null)
                        {
                            this.dtmSynchronizedModeAtt.ChangeFrom(this, NOTSYNCHRONIZED);
                        }
                        systemDevice.protocolsManager.SetTimeoutFlag(false);
                    }
                }
            }
            else
            {
                if ((connectedAtt != null) && (connectionLost))
                {
                    connectedAtt.ChangeFrom(this, 4u);
                }
            }
            systemDevice.FunctionManager.EnableNotifications(true);
        }

        /// <summary>
        /// Asks ParametersManagerServices to process changed values. Any non-empty list in the
        /// first result element counts as unsaved changes; a missing service or an empty or null
        /// result gives false.
        /// </summary>
        bool CheckAnyUnsavedModifications()
        {
            bool anyUncommitedChanges = false;
            if (systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                object[] parameters = { PMServicesType.ProcessChangedValuesAndBuildAPTICommands };
                object[] res = systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", parameters);
                if (res != null && res.Length!=0 && res[0]!=null && ((List<IAttribute>)res[0]).Count > 0)
                {
                    anyUncommitedChanges = true;
                }
            }
            return anyUncommitedChanges;
        }
    }
}

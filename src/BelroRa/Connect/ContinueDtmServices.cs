/*
 * Resumes DTM background services that an earlier pause suspended, then runs the base continue
 * step. The first argument is a list of paused service ids, such as the one PauseDtmServices
 * returns, so services that were not running before the pause stay stopped. A service is resumed
 * through the kernel's services manager only if it exists on the device and its id appears in that
 * list.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;
using System;
using System.Collections.Generic;

namespace BelroRa.Connect
{
    [DefaultServiceAttribute(true)]
    public class ContinueDtmServices : ContinueConnectService
    {
        #region Private members

        private const string ServiceId = "ContinueDtmServices";

        private const string MonitorParametersServiceId = "Monitoring";
        private const string DiagnosticServiceId = "DiagnosticService";
        private const string StateSynchroServiceId = "StatesSynchro";
        private const string SummaryFileHashServiceId = "SummaryFileHashService";
        private const string CheckForDrivePresenceId = "CheckForDrivePresence";

        private readonly IDeviceBrick _currentDevice;
        private readonly IDeviceBrick _systemDevice;

        #endregion
        #region Constructors
        /// <summary>
        /// The base class is bound to the parent device, while the owner itself is kept for the
        /// service-existence checks below.
        /// </summary>
        public ContinueDtmServices(IServiceOwner serviceOwner)
            : base((serviceOwner as IDeviceBrick).ParentDevice)
        {
            _currentDevice = serviceOwner as IDeviceBrick;
            if (_currentDevice != null)
            {
                _systemDevice = _currentDevice.ParentDevice;
            }
            Id = ServiceId;
        }

        #endregion

        #region Service Execution


        protected override object[] DoExecute(params object[] arguments)
        {
            // With no arguments, or with a first argument that is not a List<string>, nothing is
            // resumed but the base step still runs.
            if (arguments != null && arguments.Length > 0)
            {
                List<string> servicesId = null;
                if (arguments[0] is List<string>)
                {
                    servicesId = arguments[0] as List<string>;
                }

                if (_currentDevice != null && kernel != null && kernel.ServicesManager != null && servicesId != null)
                {
                    // Monitoring, state synchronisation and drive-presence checks may be
                    // registered on this device or on its parent, so both are checked; the
                    // diagnostic and summary-hash services are looked for only on this device.
                    if (_currentDevice.AsynchronousServiceExists(MonitorParametersServiceId) ||
                        _currentDevice.ParentDevice.AsynchronousServiceExists(MonitorParametersServiceId))
                    {
                        if (servicesId.Contains(MonitorParametersServiceId))
                        {
                            kernel.ServicesManager.Continue(MonitorParametersServiceId);
                        }
                    }

                    if (_currentDevice.AsynchronousServiceExists(DiagnosticServiceId))
                    {
                        if (servicesId.Contains(DiagnosticServiceId))
                        {
                            kernel.ServicesManager.Continue(DiagnosticServiceId);
                        }
                    }

                    if (_currentDevice.AsynchronousServiceExists(StateSynchroServiceId) ||
                        _currentDevice.ParentDevice.AsynchronousServiceExists(StateSynchroServiceId))
                    {
                        if (servicesId.Contains(StateSynchroServiceId))
                        {
                            kernel.ServicesManager.Continue(StateSynchroServiceId);
                        }
                    }

                    if (_currentDevice.AsynchronousServiceExists(SummaryFileHashServiceId))
                    {
                        if (servicesId.Contains(SummaryFileHashServiceId))
                        {
                            kernel.ServicesManager.Continue(SummaryFileHashServiceId);
                        }
                    }

                    if (_currentDevice.AsynchronousServiceExists(CheckForDrivePresenceId) ||
                         _currentDevice.ParentDevice.AsynchronousServiceExists(CheckForDrivePresenceId))
                    {
                        if (servicesId.Contains(CheckForDrivePresenceId))
                        {
                            kernel.ServicesManager.Continue(CheckForDrivePresenceId);
                        }
                    }
                }
            }

            // Services are resumed before the base continue step, the reverse of PauseDtmServices,
            // which pauses them before its base step. The result returned is the base step's
            // result.
            return base.DoExecute(arguments);
        }

        #endregion

    }
}

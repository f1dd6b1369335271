/*
 * Suspends the DTM background services that are currently running, runs the base pause step, and
 * returns the ids of exactly the services it suspended. The list is the single element of the
 * result array. ContinueDtmServices takes such a list as its first argument and resumes only the
 * ids it contains, so services that were already stopped stay stopped after a pause and resume.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;
using System.Collections.Generic;

namespace BelroRa.Connect
{
    [DefaultServiceAttribute(true)]
    public class PauseDtmServices : PauseConnectService
    {
        #region Private members

        private const string ServiceId = "PauseDtmServices";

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
        /// The base class receives the parent device as a SystemDeviceBrick, while the owner itself
        /// is kept for the service-existence checks.
        /// </summary>
        public PauseDtmServices(IServiceOwner serviceOwner)
            : base((serviceOwner as IDeviceBrick).ParentDevice as SystemDeviceBrick)
        {
            _currentDevice = serviceOwner as IDeviceBrick;
            if (_currentDevice != null)
            {
                _systemDevice = _currentDevice.ParentDevice;
            }

            Id = ServiceId;
        }

        #endregion

        /// <summary>
        /// Pauses a service only when the services manager reports it as running, and returns
        /// whether it did, so the caller records only services this call suspended.
        /// </summary>
        private bool PauseService(string serviceId)
        {
            bool isPaused = false;
            if (kernel.ServicesManager.IsRunning(serviceId))
            {
                kernel.ServicesManager.Pause(serviceId);
                isPaused = true;
            }

            return isPaused;
        }
        #region Service Execution

        protected override object[] DoExecute(params object[] arguments)
        {
            List<string> pausedServicesIdList = new List<string>();

            if (_currentDevice != null && kernel != null && kernel.ServicesManager != null)
            {
                // Each candidate is looked up on this device, and monitoring, state
                // synchronisation and drive presence are also looked up on the parent; a service
                // that exists but is not running is left out of the list.
                if (_currentDevice.AsynchronousServiceExists(MonitorParametersServiceId) ||
                    _currentDevice.ParentDevice.AsynchronousServiceExists(MonitorParametersServiceId))
                {
                    if(PauseService(MonitorParametersServiceId))
                    {
                        pausedServicesIdList.Add(MonitorParametersServiceId);
                    }
                }


                if (_currentDevice.AsynchronousServiceExists(DiagnosticServiceId))
                {
                    if (PauseService(DiagnosticServiceId))
                    {
                        pausedServicesIdList.Add(DiagnosticServiceId);
                    }
                }

                if (_currentDevice.AsynchronousServiceExists(StateSynchroServiceId) ||
                    _currentDevice.ParentDevice.AsynchronousServiceExists(StateSynchroServiceId))
                {
                    if (PauseService(StateSynchroServiceId))
                    {
                        pausedServicesIdList.Add(StateSynchroServiceId);
                    }
                }

                if (_currentDevice.AsynchronousServiceExists(SummaryFileHashServiceId))
                {
                    if (PauseService(SummaryFileHashServiceId))
                    {
                        pausedServicesIdList.Add(SummaryFileHashServiceId);
                    }
                }

                if (_currentDevice.AsynchronousServiceExists(CheckForDrivePresenceId) ||
                    _currentDevice.ParentDevice.AsynchronousServiceExists(CheckForDrivePresenceId))
                {
                    if (PauseService(CheckForDrivePresenceId))
                    {
                        pausedServicesIdList.Add(CheckForDrivePresenceId);
                    }
                }
            }

            // Services are paused before the base pause runs. The base result is discarded, and
            // the caller receives only the list, which is empty when the device, kernel or
            // services manager is missing.
            base.DoExecute(arguments);

            return new object[] { pausedServicesIdList };
        }

        #endregion
    }
}

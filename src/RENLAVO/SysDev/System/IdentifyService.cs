/*
 * Asynchronous DeepIdentify service that refreshes the topology from the physical devices.
 * BeforeRun prepares the system device for topology editing. OnRun runs the internal
 * UpdateTopologyFromPhysical service and stores its result, which AfterRun returns. Notifications
 * switched off at the end of OnRun are switched back on in AfterRun. On PS3FDT systems, OnRun
 * disables panel loading and AfterRun disables all functions.
 */
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev;
using RENLAVO.SysDev.Architecture;


namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class IdentifyService : AsynchronousService
    {
        public const string _ServiceId = "DeepIdentify";
        private const string UPDATE_TOPOLOGY_SERVICE_ID = "UpdateTopologyFromPhysical";
        
        /// <summary>
        /// Filled by OnRun and returned by AfterRun. It stays null, or keeps an earlier run's
        /// value, if OnRun does not reach the assignment.
        /// </summary>
        private object[] result;
        private SystemDeviceBrick systemDevice;
        
        public IdentifyService(SystemDeviceBrick myServiceOwner) : base(_ServiceId, myServiceOwner)
        {
            systemDevice = myServiceOwner;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            // The flag passed is the negation of TopologyCreated: true when no topology exists
            // yet, false otherwise.
            if (!systemDevice.TopologyCreated)
            {
                systemDevice.PrepareForEditTopology(true);
            }
            else
            {
                systemDevice.PrepareForEditTopology(false);
            }
            return true;
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            // Disable the functions if we disable the panels in OnRun function
            if (systemDevice.IsPS3FDT())
            {
                systemDevice.functionManager.DisableAllFunctions();
            }

            // Enable notifications of the System
            systemDevice.functionManager.EnableNotifications(true);

            return result;
        }

        protected override void OnRun(params object[] arguments)
        {
            result = kernel.ServicesManager.ExecuteInternalService(UPDATE_TOPOLOGY_SERVICE_ID);

            // Disable the panel loading after have update topology
            if(systemDevice.IsPS3FDT())
            {
                systemDevice.guiManager.DisablePanelsLoading();
            }
            // Stop to receive error notifications during the online identification
            systemDevice.functionManager.EnableNotifications(false);
        }
    }
}

using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// The synchronization of the system with the device while it is connected: run at the synchronization frequency
    /// (times a second), it ends when the communication with the device is lost (in timeout).
    /// </summary>
    [DefaultService(true)]
    class StatesSynchro : AsynchronousServiceLoop
    {
        private readonly IDeviceBrick systemDevice;

        public StatesSynchro(IDeviceBrick serviceOwner)
            : base("StatesSynchro", serviceOwner)
        {
            this.systemDevice = serviceOwner;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            int synchroFrequency = arguments != null && arguments.Length > 0 && arguments[0] is int ? (int)arguments[0] : 1;
            ChangeWaitTime(1000 / global::System.Math.Max(1, synchroFrequency));
            return true;
        }

        protected override void DoOneStep()
        {
            if (this.systemDevice.ProtocolsManager.IsInTimeout())
            {
                Stop();
            }
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { };
        }
    }
}

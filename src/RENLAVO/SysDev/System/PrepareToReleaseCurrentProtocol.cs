/*
 * Asynchronous service that aborts the current connection and then asks the protocols manager to
 * release the current protocol. OnRun runs the internal OnConnectionAborted service with an empty
 * connection id and stores the bool returned by RequestToReleaseProtocol. It then signals an
 * optional ManualResetEvent from the first argument, so a caller can wait for completion. AfterRun
 * returns the stored bool.
 */
using System.Threading;
using ArchitectureLayer;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;


namespace RENLAVO.SysDev.System
{
    public class PrepareToReleaseCurrentProtocolAsync : AsynchronousService
    {
        public const string SERVICE_ID = "PrepareToReleaseCurrentProtocolAsync";        
        private readonly SystemDeviceBrick systemDevice;
        /// <summary>
        /// False until OnRun assigns it; a later run that stops before the assignment leaves the
        /// previous run's value.
        /// </summary>
        private bool result = false;

        public PrepareToReleaseCurrentProtocolAsync(SystemDeviceBrick serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
            systemDevice = serviceOwner;
        }
        
        public override bool BeforeRun(params object[] arguments)
        {
            return true;
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { result };
        }

        protected override void OnRun(params object[] arguments)
        {
            ManualResetEvent isFinished = null;
            if ((arguments != null) && (arguments.Length >= 1) &&
                (arguments[0] != null) && (arguments[0] is ManualResetEvent))
            {
                isFinished = arguments[0] as ManualResetEvent;
            }

            // OnConnectionAborted corresponds to the DeviceView "Cancel" operation.
            kernel.ServicesManager.ExecuteInternalService("OnConnectionAborted", "");

            // Release the current protocol
            result = systemDevice.protocolsManager.RequestToReleaseProtocol();

            // The event is set only after the release request has returned; if an earlier step
            // throws, it is not set.
            if (isFinished != null)
            {
                isFinished.Set();
            }
        }
    }
}

/*
 * Input service that reacts to an aborted connection by running the asynchronous Disconnect
 * service and blocking until it finishes. While an earlier Disconnect is still running, it first
 * polls once a second. It then launches a new Disconnect with itself as launcher, and
 * NotifyAsynchronousServiceExecutionFinished signals the event it waits on.
 */
using System.Threading;
using ArchitectureLayer;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;


namespace RENLAVO.SysDev.System
{
    class OnConnectionAbortedService : InputService, IAsynchronousServiceLauncher
    {
        private string connectionId;       
        private ManualResetEvent disconnectFinished;

        SystemDeviceBrick systemDevice;

        public OnConnectionAbortedService(SystemDeviceBrick serviceOwner)
            : base("OnConnectionAborted", serviceOwner)
        {
            systemDevice = serviceOwner;
			disconnectFinished = new ManualResetEvent(false);
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            // Throws InvalidCastException if the first parameter is not a string; the parameters
            // are then replaced by a single empty string.
            connectionId = (string)(parameters[0]);
            return new object[] { "" };
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            if (kernel.ServicesManager.IsRunning("Disconnect"))
            {
                ManualResetEvent timeoutManualReset = new ManualResetEvent(false);
                // The local event is set only inside the loop, so WaitOne acts as a one-second
                // sleep. The loop exits on the pass after Disconnect is seen as stopped.
                while (!timeoutManualReset.WaitOne(1000))
                {
                    if (!kernel.ServicesManager.IsRunning("Disconnect"))
                    {
                        timeoutManualReset.Set();
                    }
                }
            }

            if (systemDevice.ExecuteAsynchronousDeviceService("Disconnect", this, null))
            {
                disconnectFinished.WaitOne();
                // Reset so the next aborted connection blocks again until its own Disconnect
                // completes; when the launch fails there is nothing to wait for.
                disconnectFinished.Reset();
            }

            return new object[] { "" };
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            return new object[] { "" };
        }

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        {
            disconnectFinished.Set();
        }
    }
}

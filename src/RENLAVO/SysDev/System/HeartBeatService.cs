using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using Tools.Xml;
using System.Xml.Serialization;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Class that represents a heart beat service : Service that send a request to devices in timeout
    /// </summary>
    [DefaultService(true)]
    public class HeartBeatService : AsynchronousServiceLoop
    {
        public const string _SERVICE_ID = "DTSHeartBeat";

        /// <summary>
        /// time (ms) between two heart beats
        /// </summary>
        private const int WaitTime = 500;

        #region Fields
        /// <summary>
        /// Gets the SystemDevice of the service.
        /// </summary>
        protected readonly SystemDeviceBrick m_systemDevice = null;

        /// <summary>
        /// Flag True for the first request
        /// </summary>
        private bool firstTime = true;

        #endregion Fields

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="HeartBeatService"/> class with all required parameters.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public HeartBeatService(IServiceOwner serviceOwner)
            : base("DTSHeartBeat", serviceOwner)
        {
            this.m_systemDevice = serviceOwner as SystemDeviceBrick;
        }
        #endregion Construction

        #region AsynchronousServiceLoop Member
        /// <summary>
        ///  Allow to do an service execution
        /// </summary>
        protected override void DoOneStep()
        {
            int timeOut = 3;
            object[] res = null;

            if (firstTime)
            { 
                firstTime = false;
            }

            do
            {
                res = this.m_systemDevice.protocolsManager.ExecuteCommunicationService(
                "HeartBeat",
                new object[] { });
                timeOut--;
            } while (res == null && (timeOut > 0));

            if (res == null)
            {
                this.m_systemDevice.protocolsManager.ExecuteCommunicationService(
                "CloseSession",
                new object[] { });
                this.m_systemDevice.ProtocolsManager.SetTimeoutFlag(true);
                this.Stop();
                return;
            }
        }

        /// <summary>
        /// This method is called when the loop starts.
        /// </summary>
        /// <param name="arguments">servoce arguments</param>
        /// <returns>true if the initialization succeed, otherwise false</returns>
        public override bool BeforeRun(params object[] arguments)
        {
            base.ChangeWaitTime(WaitTime);
            return true;
        }
        /// <summary>
        /// This method is called when the loop ends.
        /// </summary>
        /// <param name="interupted">
        /// True if the loop finishes because the user or the owner has called the
        /// AsynchronousServiceLoop::Stop method or if the kernel is stopped.
        /// </param>
        /// <param name="arguments"></param>
        /// <returns>It must returns the loop results.</returns>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { };
        }
        #endregion AsynchronousServiceLoop Member
    }
}

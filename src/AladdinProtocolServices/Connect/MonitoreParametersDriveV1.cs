using ArchitectureLayer.Services;
using DD = RENLAVO;

namespace AladdinProtocolServices.Connect
{
    /// <summary>
    /// MonitoreParametersDrive: started by the connection at the synchronization frequency, it runs while the communication is ok.
    /// </summary>
    public class MonitoreParametersDriveV1 : AsynchronousServiceLoop
    {
        const string SERVICE_ID = "Monitoring";

        private readonly DD.ProtMgr.Architecture.IProtocolsManagerPort protocolsManager = null;

      private DD.SysDev.Architecture.IDeviceBrick _deviceBrick = null;
   

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoreParametersDriveV1"/> class.
        /// </summary>
        /// <param name="serviceOwner">Owner object.</param>
        public MonitoreParametersDriveV1(DD.SysDev.Architecture.IDeviceBrick serviceOwner) : 
            base(SERVICE_ID, serviceOwner)
        {
            _deviceBrick = serviceOwner;

            protocolsManager = _deviceBrick.ProtocolsManager;
        }

        /// <summary>
        /// Before execute.
        /// </summary>
        /// <returns>true if execution is ok; false otherwise.</returns>
        public override bool BeforeRun(params object[] arguments)
        {
          ChangeWaitTime(1000 / System.Math.Max(1, arguments != null && arguments.Length > 0 && arguments[0] is int ? (int)arguments[0] : 1));
          return true;
        }

      /// <summary>
      /// Execution part of the service.<br />
      /// Should be overrided by clients.
      /// </summary>
      /// <param name="arguments">arguments</param>
      protected override void DoOneStep()
        {
            if (protocolsManager.IsInTimeout()) // verify if a timeout occurs
            {
                Stop();
            }
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            // return the result as a boolean in communicationok attribute
            return new object[] { !protocolsManager.IsInTimeout() };
        }
    }
}

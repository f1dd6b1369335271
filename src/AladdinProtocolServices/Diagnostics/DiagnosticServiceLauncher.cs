/*
 * Starts and stops the device's asynchronous diagnostic service as a synchronous service.
 * DoExecute asks the owning device brick to run the diagnostic service with this launcher as its
 * callback target. EndExecute asks the brick to stop that service. The brick is never asked to
 * start or stop the diagnostic service unless it reports that the service exists.
 */
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ArchitectureLayer;
using KernelInterfaces.Techno;
using RENLAVO.ProtMgr.Architecture;
using Newtonsoft.Json;
using RENLAVO.ProtMgr;
using AladdinSystemServices.Common;
using DtmCommonShared;
using RENLAVO.FM.Architecture;
using ParametersManager.Valorizations.Model;
using AladdinDriveFunctionServices;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Files;
using ParametersManager.Services;
using ParametersManager.Architecture;
using AladdinProtocolServices.Properties;

namespace AladdinProtocolServices.Diagnostics
{
    public class DiagnosticServiceLauncher : SynchronousService, IAsynchronousServiceLauncher
    {
        #region constants
        /// <summary>
        /// Service id used by the single-argument constructor; the two-argument constructor lets
        /// callers register the launcher under another id.
        /// </summary>
        public const string SERVICEID = "DiagnosticServiceLauncher";
        #endregion

        #region attributes
        private readonly IDeviceBrick deviceBrick;
        /// <summary>
        /// Name the diagnostic service must be registered under on the device brick; existence
        /// checks, start and stop all use it.
        /// </summary>
        private const string DIAGNOSTICSERVICEID = "DiagnosticService";
        #endregion

        #region Constructor
        public DiagnosticServiceLauncher(string serviceId, IDeviceBrick serviceOwner)
            : base(serviceId, serviceOwner)
        {
            // The owner is kept as an IDeviceBrick so its asynchronous-service methods can be
            // called.
            this.deviceBrick = serviceOwner;
        }

        public DiagnosticServiceLauncher(IDeviceBrick serviceOwner)
            : base(SERVICEID, serviceOwner)
        {
            this.deviceBrick = serviceOwner;
        }
        #endregion

        public override void EndExecute()
        {
            if (this.deviceBrick.AsynchronousServiceExists(DIAGNOSTICSERVICEID))
            {
                this.deviceBrick.StopAsynchronousDeviceService(DIAGNOSTICSERVICEID);
            }
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            // Defaults to false, so callers get false when the brick has no diagnostic service.
            object[] returnObjects = new object[] { false };
            if (this.deviceBrick.AsynchronousServiceExists(DIAGNOSTICSERVICEID))
            {
                // Passing this as the launcher lets the brick report completion through
                // NotifyAsynchronousServiceExecutionFinished; no arguments are forwarded.
                returnObjects[0] = this.deviceBrick.ExecuteAsynchronousDeviceService(DIAGNOSTICSERVICEID, this, null);
            }
            return returnObjects;
        }

        /// <summary>
        /// Completion is ignored, so the diagnostic result is not passed on to anyone.
        /// </summary>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result)
        {
        }
    }
}

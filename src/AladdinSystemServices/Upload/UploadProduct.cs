using System.Linq;

using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace AladdinSystemServices.Upload
{
    /// <summary>
    /// Default asynchronous service uploading the system from its sub-devices.
    /// </summary>
    [DefaultService(true)]
    public class UploadProduct : AsynchronousService
    {
        #region Constants

        /// <summary>
        /// Control service identifier.
        /// </summary>
        private const string UploadDriveServiceId = "UploadDevice";
        private const string UploadSystemServiceId = "UploadSystem";

        #endregion

        #region Member Variables

        /// <summary>
        /// Indicates if the model has been uploaded.
        /// </summary>
        private bool tranferSuceeded;

        /// <summary>
        /// The system device.
        /// </summary>
        IDeviceBrick SystemDevice;

        /// <summary>
        /// The current device.
        /// </summary>
        IDeviceBrick currentDevice;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadProduct" /> class.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public UploadProduct(IDeviceBrick serviceOwner)
            : base(UploadSystemServiceId, serviceOwner)
        {
            SystemDevice = serviceOwner;
        }

        /// <summary>
        /// Code to be executed before the process is run.
        /// </summary>
        /// <param name="arguments">Input arguments. See remarks.</param>
        /// <returns>True if the service is initialized.</returns>
        public override bool BeforeRun(params object[] arguments)
        {
            return true;
        }

        /// <summary>
        /// Code to be executed at the beginning of the process.
        /// </summary>
        /// <param name="arguments">Input arguments.</param>
        protected override void OnRun(params object[] arguments)
        {
            LaunchTransfer();
        }

        /// <summary>
        /// Launches the transfer.
        /// </summary>
        private void LaunchTransfer()
        {
            tranferSuceeded = false;
            // Check if a drive is attached.
            if (SystemDevice != null
                && SystemDevice.SubDevices != null
                && SystemDevice.SubDevices.Count > 0)
            {
                foreach (IDeviceBrick subDevice in SystemDevice.SubDevices.Values)
                {
                    // Remember the device being processed.
                    this.currentDevice = subDevice;

                    // If the upload service exists and launches
                    if (subDevice.SynchronousServiceExists(UploadDriveServiceId)
                        && subDevice.InitSynchronousDeviceService(UploadDriveServiceId, null))
                    {
                        // Launches it.
                        object[] result = subDevice.ExecuteSynchronousDeviceService(UploadDriveServiceId, null);

                        // Check the result
                        if (result == null || result.Length == 0)
                            break;

                        tranferSuceeded = (bool)result[0];
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Code to be executed at the end of the Run process.
        /// </summary>
        /// <param name="interupted">Are attributes interrupted.</param>
        /// <param name="arguments">Argument to retrieve the results.</param>
        /// <returns>
        /// Execution outputs depending of the service.
        /// </returns>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            if (this.currentDevice != null)
                this.currentDevice.EndSynchronousDeviceService(UploadDriveServiceId, null);

            return new object[] { tranferSuceeded };
        }
    }
}

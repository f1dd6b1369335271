using System.Collections.Generic;
using System.Linq;

using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;

namespace AladdinSystemServices.Download
{
    /// <summary>
    /// Default asynchronous service downloading the system to the device (the counterpart of UploadProduct): the parameters
    /// of its devices' data sets (the persistent parameters of the persistent configurations of each device's model) that stand
    /// at a Modbus register are written to the device.
    /// </summary>
    [DefaultService(true)]
    public class DownloadProduct : AsynchronousService
    {
        private const string DownloadSystemServiceId = "DownloadSystem";
        private const string DeviceParametersModelId = "DeviceParameters";
        private const string FileTransferInProgressPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";

        /// <summary>
        /// Indicates if the parameters have been written.
        /// </summary>
        private bool transferSucceeded;

        /// <summary>
        /// The system device.
        /// </summary>
        private readonly IDeviceBrick systemDevice;

        public DownloadProduct(IDeviceBrick serviceOwner)
            : base(DownloadSystemServiceId, serviceOwner)
        {
            this.systemDevice = serviceOwner;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            return true;
        }

        protected override void OnRun(params object[] arguments)
        {
            List<IParameter> parameters = new List<IParameter>();
            foreach (IDeviceBrick device in this.systemDevice.SubDevices.Values)
            {
                AddDeviceParameters(device, parameters);
            }

            CommunicationProvider communicationProvider = this.kernel.ElementsProvider.ContainsElement("CommunicationProvider")
                ? this.kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider")
                : new CommunicationProvider(this.kernel, this.systemDevice.ProtocolsManager);
            List<IParameter> parametersFailedToWrite;
            // The transfer is marked in progress while it writes, as the upload's: the device's diagnostics polling waits.
            IAttribute fileTransferInProgressAttribute = this.systemDevice.ExtraDataParametersManager?.GetAttribute(FileTransferInProgressPath);
            try
            {
                fileTransferInProgressAttribute?.ChangeFrom(this, true, true);
                this.transferSucceeded = parameters.Count > 0
                    && communicationProvider.WriteParameters(parameters, out parametersFailedToWrite)
                    && parametersFailedToWrite.Count == 0;
            }
            finally
            {
                fileTransferInProgressAttribute?.ChangeFrom(this, false, true);
            }
        }

        /// <summary>
        /// Adds the register parameters of the device's data set, then those of its sub-devices.
        /// </summary>
        private static void AddDeviceParameters(IDeviceBrick device, List<IParameter> parameters)
        {
            IModel model = device.ParametersManager?.GetModel(DeviceParametersModelId);
            if (model != null)
            {
                foreach (IConfiguration configuration in model.GetConfigurations().Where(c => c.IsPersistent))
                {
                    foreach (IParameter parameter in configuration.GetParameters())
                    {
                        object address = parameter.GetAttribute("mbAddress")?.AsObject();
                        if (parameter.Persisted && address != null && System.Convert.ToUInt16(address) != 0 && !parameters.Contains(parameter))
                        {
                            parameters.Add(parameter);
                        }
                    }
                }
            }

            foreach (IDeviceBrick subDevice in device.SubDevices.Values)
            {
                AddDeviceParameters(subDevice, parameters);
            }
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { this.transferSucceeded };
        }
    }
}

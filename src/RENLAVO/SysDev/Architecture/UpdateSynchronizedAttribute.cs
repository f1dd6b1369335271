using System.Collections.Generic;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// Reads a parameter from the device (on its own thread) and updates its attributes with the value read
    /// </summary>
    public class UpdateSynchronizedAttribute
    {
        private readonly IParameter parameter;
        private readonly IKernel kernel;
        private readonly IDeviceBrick device;

        public UpdateSynchronizedAttribute(IParameter parameter, IKernel kernel, IDeviceBrick device)
        {
            this.parameter = parameter;
            this.kernel = kernel;
            this.device = device;
        }

        public void ExecuteReadParam()
        {
            new CommunicationProvider(this.kernel, this.device.ProtocolsManager).ReadParameterAndUpdate(new List<IParameter> { this.parameter });
        }
    }
}

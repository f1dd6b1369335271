using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using AladdinSystemServices.Common;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.SysDev.Architecture;

namespace AladdinSystemServices.Topology
{
    /// <summary>
    /// Compares the physical topology, the drive the device identifies itself as (reference and firmware version of its
    /// device identification), with the current topology of the system.
    /// Result: whether the physical topology was read, whether it is the current topology.
    /// </summary>
    [DefaultService(true)]
    public class CheckPhysicalTopology : SynchronousService
    {
        private const string ServiceId = "CheckPhysicalTopology";

        /// <summary>Identification of the drive in a configuration of the topology ({0}: Current, Temp)</summary>
        internal const string ReferencePath = "MDL#Topology|CFG#System_{0}|CFG#Drive_{0}|PRM#Drive_Identification|ATB#Drive_Reference";
        internal const string FirmwareVersionPath = "MDL#Topology|CFG#System_{0}|CFG#Drive_{0}|PRM#Drive_Identification|ATB#Drive_Firmware Version";

        /// <summary>Device identification objects: product code (the reference), major and minor revision</summary>
        private const string ProductCodeObjectId = "01";
        private const string RevisionObjectId = "02";

        private readonly SystemDeviceBrick systemDevice;

        public CheckPhysicalTopology(IDeviceBrick serviceOwner)
            : base(ServiceId, serviceOwner)
        {
            this.systemDevice = serviceOwner as SystemDeviceBrick;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            string[] drive = ReadDriveIdentification(this.kernel, this.systemDevice);
            bool same = drive != null
                && drive[0] == this.systemDevice.ParametersManager.GetAttribute(string.Format(ReferencePath, "Current"))?.AsString()
                && drive[1] == this.systemDevice.ParametersManager.GetAttribute(string.Format(FirmwareVersionPath, "Current"))?.AsString();
            return new object[] { drive != null, same };
        }

        /// <summary>
        /// Reads the reference and the firmware version of the drive from its basic device identification; the connection
        /// opened for it is closed again.
        /// </summary>
        /// <returns>The reference and the firmware version, null if the device does not answer</returns>
        internal static string[] ReadDriveIdentification(IKernel kernel, SystemDeviceBrick systemDevice)
        {
            if (!kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
            {
                kernel.ElementsProvider.RegisterElement("CommunicationProvider", new CommunicationProvider(kernel, systemDevice.protocolsManager));
            }
            CommunicationProvider communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");

            bool connected = communicationProvider.IsConnected(0xff);
            object[] identification = communicationProvider.GetIdentification();
            if (!connected)
            {
                communicationProvider.Disconnect();
            }

            List<string[]> objects = identification != null && identification.Length >= 7 ? identification[6] as List<string[]> : null;
            string[] productCode = objects?.Find(o => o[0] == ProductCodeObjectId);
            string[] revision = objects?.Find(o => o[0] == RevisionObjectId);
            return productCode != null && revision != null ? new[] { productCode[1], revision[1] } : null;
        }
    }
}

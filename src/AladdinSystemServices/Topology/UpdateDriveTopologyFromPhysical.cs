using ArchitectureLayer.Architecture.Attributes;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;

namespace AladdinSystemServices.Topology
{
    /// <summary>
    /// Updates the topology of the system from the physical device: the reference and the firmware version of the drive it
    /// identifies itself as go to the temporary topology, from which the drive's module is chosen when it is applied.
    /// </summary>
    [DefaultService(true)]
    public class UpdateDriveTopologyFromPhysical : UpdateTopologyFromPhysical
    {
        public UpdateDriveTopologyFromPhysical(IDeviceBrick serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
        }

        public override bool UpdateTopologyData(object[] updateTopoArguments)
        {
            string[] drive = CheckPhysicalTopology.ReadDriveIdentification(this.kernel, this.systemDevice);
            IAttribute reference = this.parametersManager.GetAttribute(string.Format(CheckPhysicalTopology.ReferencePath, "Temp"));
            IAttribute firmwareVersion = this.parametersManager.GetAttribute(string.Format(CheckPhysicalTopology.FirmwareVersionPath, "Temp"));
            return drive != null && reference != null && firmwareVersion != null
                && reference.ChangeFromString(this, drive[0], true) && firmwareVersion.ChangeFromString(this, drive[1], true);
        }
    }
}

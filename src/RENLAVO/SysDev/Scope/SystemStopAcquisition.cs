/*
 * Relays an acquisition stop from the system device to "DeviceStopAcquisition" on scope-supporting
 * sub-devices, through SystemScopeService.
 */
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    [DefaultService(true)]
    public class SystemStopAcquisition : SystemScopeService
    {
        public SystemStopAcquisition(IDeviceBrick serviceOwner)
            : base("SystemStopAcquisition", "DeviceStopAcquisition", serviceOwner)
        {
        }
    }
}

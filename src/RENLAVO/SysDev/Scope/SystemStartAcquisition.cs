/*
 * Relays an acquisition start from the system device to "DeviceStartAcquisition" on
 * scope-supporting sub-devices, through SystemScopeService.
 */
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    [DefaultService(true)]
    public class SystemStartAcquisition : SystemScopeService
    {
        public SystemStartAcquisition(IDeviceBrick serviceOwner)
            : base("SystemStartAcquisition", "DeviceStartAcquisition", serviceOwner)
        {
        }
    }
}

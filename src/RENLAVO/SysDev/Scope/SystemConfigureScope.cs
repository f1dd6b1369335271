/*
 * Relays a configure request from the system device to the "DeviceConfigureScope" service of its
 * scope-supporting sub-devices, through SystemScopeService.
 */
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    [DefaultService(true)]
    public class SystemConfigureScope : SystemScopeService
    {
        public SystemConfigureScope(IDeviceBrick serviceOwner)
            : base("SystemConfigureScope", "DeviceConfigureScope", serviceOwner)
        {
        }
    }
}

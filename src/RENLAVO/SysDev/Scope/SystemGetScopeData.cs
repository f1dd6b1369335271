/*
 * Relays a scope data request from the system device to "DeviceGetScopeData" on scope-supporting
 * sub-devices, through SystemScopeService.
 */
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    [DefaultService(true)]
    public class SystemGetScopeData : SystemScopeService
    {
        public SystemGetScopeData(IDeviceBrick serviceOwner)
            : base("SystemGetScopeData", "DeviceGetScopeData", serviceOwner)
        {
        }
    }
}

/*
 * Relays a forced trigger start from the system device to "DeviceForceTriggerStart" on
 * scope-supporting sub-devices, through SystemScopeService.
 */
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    [DefaultService(true)]
    public class SystemForceTriggerStart : SystemScopeService
    {
        public SystemForceTriggerStart(IDeviceBrick serviceOwner)
            : base("SystemForceTriggerStart", "DeviceForceTriggerStart", serviceOwner)
        {
        }
    }
}

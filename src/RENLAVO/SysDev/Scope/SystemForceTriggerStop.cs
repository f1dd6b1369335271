/*
 * Relays a forced trigger stop from the system device to "DeviceForceTriggerStop" on
 * scope-supporting sub-devices, through SystemScopeService.
 */
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Scope
{
    [DefaultService(true)]
    public class SystemForceTriggerStop : SystemScopeService
    {
        public SystemForceTriggerStop(IDeviceBrick serviceOwner)
            : base("SystemForceTriggerStop", "DeviceForceTriggerStop", serviceOwner)
        {
        }
    }
}

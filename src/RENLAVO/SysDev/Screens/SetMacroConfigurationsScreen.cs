using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Screens
{
    /// <summary>
    /// The macro configurations dialog (function SetMacroConfigurations): the macro configurations of the devices; the
    /// checked ones are applied on OK.
    /// </summary>
    public class SetMacroConfigurationsScreen : GroupHierarchyScreen
    {
        protected override string GetHierarchy(SystemDeviceBrick systemDevice)
        {
            return systemDevice.GetMacroConfigurations(null);
        }

        protected override void ApplyHierarchy(SystemDeviceBrick systemDevice, string selectedHierarchy)
        {
            systemDevice.ApplyMacroConfigurations(selectedHierarchy);
        }
    }
}

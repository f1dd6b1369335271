using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Screens
{
    /// <summary>
    /// The factory settings dialog (function SetFactorySettings): the factory settings groups of the devices; the
    /// checked ones are put back to their factory settings on OK.
    /// </summary>
    public class SetFactorySettingsScreen : GroupHierarchyScreen
    {
        protected override string GetHierarchy(SystemDeviceBrick systemDevice)
        {
            return systemDevice.GetFactorySettings(null);
        }

        protected override void ApplyHierarchy(SystemDeviceBrick systemDevice, string selectedHierarchy)
        {
            systemDevice.ApplyFactorySettings(selectedHierarchy);
        }
    }
}

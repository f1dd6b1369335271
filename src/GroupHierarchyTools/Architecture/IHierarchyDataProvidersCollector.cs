namespace GroupHierarchyTools.Architecture
{
    /// <summary>
    /// Collects the data providers of the devices of a factory settings or macro configurations group hierarchy while
    /// the device bricks build it (DeviceBrick.GetFactorySettings/GetMacroConfigurations).
    /// </summary>
    public interface IHierarchyDataProvidersCollector
    {
    }
}

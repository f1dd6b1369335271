namespace GroupHierarchyTools.Architecture
{
    /// <summary>
    /// What the root node of a device's group hierarchy is written from: the device and its label.
    /// </summary>
    public interface IGroupHierarchyBuilderDataProvider
    {
        string DeviceId { get; }

        string Label { get; }
    }
}

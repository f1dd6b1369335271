/*
 * Contract that returns the data provider for a given device id.
 */
namespace GroupHierarchyTools.Tools
{
    public interface IHierarchyDeviceDataProvidersProvider
    {
        IHierarchyDeviceDataProvider GetDeviceDataProvider(string deviceId);
    }
}

/*
 * Contract for a per-device source of label values: callers read a label by id and subscribe
 * handlers per label id, which receive the device id, label id and new value.
 */
namespace GroupHierarchyTools.Tools
{
    public delegate void HierarchyLabelValueChangedDelegate(string deviceId, string labelId, string labelValue);

    public interface IHierarchyDeviceDataProvider
    {
        void SubscribeToLabelValueChanged(string labelId, HierarchyLabelValueChangedDelegate labelValueChangedDelegate);
        void UnSubscribeToLabelValueChanged(string labelId, HierarchyLabelValueChangedDelegate labelValueChangedDelegate);

        string DeviceId { get; }
        string GetLabel(string labelId);
        void Release();
        
    }
}

using GroupHierarchyTools.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// Root node data of a device's group hierarchy: the device id, and as label the value of the attribute the
    /// device names by its full path (the device id while that attribute does not exist).
    /// </summary>
    public class GroupHierarchyBuilderDataProvider : IGroupHierarchyBuilderDataProvider
    {
        private readonly IDeviceBrick device;
        private readonly string labelId;

        public GroupHierarchyBuilderDataProvider(IDeviceBrick device, string labelId)
        {
            this.device = device;
            this.labelId = labelId;
        }

        public string DeviceId
        {
            get { return this.device.DeviceId; }
        }

        public string Label
        {
            get
            {
                IAttribute label = string.IsNullOrEmpty(this.labelId) ? null : ElementPath.GetExistingAttribute(this.labelId, this.device.Kernel);
                return label != null ? label.AsString() : this.device.DeviceId;
            }
        }
    }
}

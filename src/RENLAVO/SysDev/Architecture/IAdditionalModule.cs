using System.Xml;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// A module of the topology added to a device (not a device of its own).
    /// </summary>
    public interface IAdditionalModule
    {
        string FullId { get; }

        string AdditionalModuleId { get; }

        IDeviceBrick AssociatedDevice { get; }

        void InitializeModule();

        void LoadData(XmlElement moduleData);

        void Save(XmlElement parentData);
    }
}

using System.Xml;
using ArchitectureLayer.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// A DTM item the frame reads and writes through the item list (ManageItemListService, DTMItemListSchema).
    /// </summary>
    public interface IDataAccessItem
    {
        string Id { get; }

        string Name { get; }

        string DataType { get; }

        string ItemType { get; }

        string ItemKind { get; }

        IKernel Kernel { set; }

        string GetDataItem(XmlWriter writer);

        void SetDataItem(XmlReader dataItemReader);
    }
}

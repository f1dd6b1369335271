using System.Xml;

namespace GroupHierarchyTools.Architecture
{
    /// <summary>
    /// Writes the device root node of a group hierarchy (DD.SysDev.SGH.xsd), in the form
    /// GroupHierarchyXmlWriterDefault writes and the hierarchy readers read.
    /// </summary>
    public class GroupHierarchyBuilderTools
    {
        private const string _DeviceXmlNodeName = "DeviceGroupHierarchy";
        private const string _LabelXmlAttributeName = "label";
        private const string _SelectedXmlAttributeName = "selected";
        private const string _DeviceIdXmlAttributeName = "deviceId";
        private const string _VersionXmlAttributeName = "version";
        private const string _CurrentXmlVersion = "1.0.0.0";

        public void WriteDeviceGroupHierarchyRootNodeStart(IGroupHierarchyBuilderDataProvider dataProvider, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(_DeviceXmlNodeName);
            xmlWriter.WriteAttributeString(_LabelXmlAttributeName, dataProvider.Label);
            xmlWriter.WriteAttributeString(_SelectedXmlAttributeName, "true");
            xmlWriter.WriteAttributeString(_DeviceIdXmlAttributeName, dataProvider.DeviceId);
            xmlWriter.WriteAttributeString(_VersionXmlAttributeName, _CurrentXmlVersion);
        }

        public void WriteDeviceGroupHierarchyRootNodeEnd(IGroupHierarchyBuilderDataProvider dataProvider, XmlWriter xmlWriter)
        {
            xmlWriter.WriteEndElement();
        }
    }
}

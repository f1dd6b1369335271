/*
 * Defines XML-serializable classes that mirror a device type info document. A root DeviceTypeInfos
 * element holds repeated DeviceTypeInfo entries. Each entry describes a device type, its supported
 * dataset formats and the DTM that implements it, including that DTM's available language tags
 * with their product codes. Every type uses the same data contract namespace, which must match the
 * XML's namespace for XmlSerializer to bind the elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JaldeMex.InstallationOnDemand.Datatypes
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand")]
    [XmlRoot(Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand", IsNullable = false, ElementName = "DeviceTypeInfos")]
    public class DtmDeviceTypeInfos
    {
        /// <summary>
        /// With XmlElement and no wrapper, each DeviceTypeInfo is a direct repeated child of the
        /// root rather than nested inside a list element.
        /// </summary>
        [XmlElement("DeviceTypeInfo", IsNullable = false)]
        public List<DtmDeviceTypeInfo> DeviceTypeInfos { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand")]
    [XmlRoot(Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand", IsNullable = false, ElementName = "DeviceTypeInfo")]
    public class DtmDeviceTypeInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Descriptor { get; set; }
        public string Vendor { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// XmlArrayItem keeps a SupportedDatasetFormats wrapper element with one
        /// SupportedDatasetFormat child per string.
        /// </summary>
        [XmlArrayItem("SupportedDatasetFormat", IsNullable = false)]
        public List<string> SupportedDatasetFormats { get; set; }

        public DtmInfo ImplementedByDtmInfo { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand")]
    [XmlRoot(Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand", IsNullable = false)]
    public class DtmInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Descriptor { get; set; }
        public string Vendor { get; set; }
        public string Version { get; set; }
        public string CurrentLanguageTag { get; set; }

        /// <summary>
        /// Serialized as an AvailableLanguageTags wrapper holding AvailableLanguageTag items.
        /// </summary>
        [XmlArrayItem("AvailableLanguageTag", IsNullable = false)]
        public System.Collections.ObjectModel.ObservableCollection<AvailableLanguageTag> AvailableLanguageTags { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand")]
    [XmlRoot(Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand", IsNullable = false)]
    public class AvailableLanguageTag
    {
        /// <summary>
        /// The lowercase property names are the XML attribute names, so renaming these properties
        /// changes which attributes are read.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string productCode { get; set; }
    }
}

/*
 * Defines the XML-serializable product description, read from an element named SeProduct, together
 * with a four-part version record. The version record uses the System data contract namespace and
 * underscore-prefixed element names, so its XML shape differs from the product fields around it.
 */
using System;
using JaldeMex.InstallationOnDemand.Interfaces;
using System.Xml.Serialization;

namespace JaldeMex.InstallationOnDemand.Datatypes
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand")]
    [XmlRoot(Namespace = "http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand", IsNullable = false, ElementName = "SeProduct")]
    public class ProductDescription : IProductDescription
    {
        public string PackageCode { get; set; }
        public string ProductCode { get; set; }
        public string UpgradeCode { get; set; }
        public string ProductName { get; set; }
        public string ProductId { get; set; }
        public string HardwareRevision { get; set; }
        public string Publisher { get; set; }
        public string DownloadUrl { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// ProductVersion and ProductVersionString are stored separately, and nothing here keeps
        /// them consistent.
        /// </summary>
        public ProductVersion ProductVersion { get; set; }
        public string ProductVersionString { get; set; }
    }


    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.datacontract.org/2004/07/System")]
    [XmlRoot(Namespace = "http://schemas.datacontract.org/2004/07/System", IsNullable = false)]
    public class ProductVersion
    {
        /// <summary>
        /// Each part is a byte, so a value above 255 in the XML makes deserialization throw.
        /// </summary>
        [XmlElement(ElementName = "_Major")]
        public byte Major { get; set; }

        [XmlElement(ElementName = "_Minor")]
        public byte Minor { get; set; }

        [XmlElement(ElementName = "_Revision")]
        public byte Revision { get; set; }

        [XmlElement(ElementName = "_Build")]
        public byte Build { get; set; }
    }
}

using System;
using System.Xml.Serialization;

namespace DtmCommonShared
{
    /// <summary>
    /// Devices.
    /// </summary>
    [Serializable]
    public class Devices
    {
        /// <summary>
        /// Gets or Sets the Pm Id of the Instant IO Device.
        /// </summary>
        [XmlAttribute("id")]
        public string id { get; set; }

        /// <summary>
        /// Gets or Sets the Device type of the IO device.
        /// </summary>
        [XmlAttribute("type")]
        public DeviceType type { get; set; }
    }
}

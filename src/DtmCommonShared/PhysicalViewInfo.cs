using System;

namespace DtmCommonShared
{
    /// <summary>
    /// Information about the module in Physical View.
    /// </summary>
    [Serializable]
    public class PhysicalViewInfo
    {
        /// <summary>
        /// Gets or sets the position of the device module.
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// Gets or Sets the Reference of the device module.
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Gets or Sets the device reference image path.
        /// </summary>
        public string DeviceImagePath { get; set; }

        /// <summary>
        /// Gets or Sets the device status
        /// </summary>
        public string DeviceStatus { get; set; }

        /// <summary>
        /// Gets or Sets the designation of the device
        /// </summary>
        public string Designation { get; set; }

        /// <summary>
        /// Gets or Sets the slot id of the device
        /// </summary>
        public string SlotId { get; set; }
    }
}

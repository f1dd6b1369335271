namespace DtmCommonShared.Diagnostics
{
    using System;

    /// <summary>
    /// A device of an avatar as its status panel shows it.
    /// </summary>
    [Serializable]
    public class Device
    {
        /// <summary> Gets or sets the slot id of the device. </summary>
        public string SlotId { get; set; }

        /// <summary> Gets or sets the name tag of the device. </summary>
        public string NameTag { get; set; }

        /// <summary> Gets or sets the id of the parameters manager of the device. </summary>
        public string PMId { get; set; }
    }
}

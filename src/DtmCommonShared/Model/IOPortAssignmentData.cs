namespace DtmCommonShared.Model
{
    using System;

    /// <summary>
    /// Assignment of an IO port of a device as the IO port assignment panel shows it.
    /// </summary>
    [Serializable]
    public class IOPortAssignmentData
    {
        /// <summary> Gets or sets the name of the device. </summary>
        public string DeviceName { get; set; }

        /// <summary> Gets or sets the name of the avatar. </summary>
        public string AvatarName { get; set; }

        /// <summary> Gets or sets the name of the input. </summary>
        public string InputName { get; set; }

        /// <summary> Gets or sets the number (terminal) of the input. </summary>
        public string InputNumber { get; set; }

        /// <summary> Gets or sets the displayed value. </summary>
        public string Value { get; set; }
    }
}

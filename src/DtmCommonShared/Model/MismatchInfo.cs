namespace DtmCommonShared.Model
{
    using System;

    /// <summary>
    /// A difference between the project and the island.
    /// </summary>
    [Serializable]
    public class MismatchInfo
    {
        /// <summary> Gets or sets the position of the device. </summary>
        public int Position { get; set; }

        /// <summary> Gets or sets the parameter that differs. </summary>
        public string Parameter { get; set; }

        /// <summary> Gets or sets the value in the island. </summary>
        public string IslandDeviceValue { get; set; }

        /// <summary> Gets or sets the value in the project. </summary>
        public string ProjectDeviceValue { get; set; }

        /// <summary> Gets or sets the location of the avatar. </summary>
        public string AvatarLocation { get; set; }
    }
}

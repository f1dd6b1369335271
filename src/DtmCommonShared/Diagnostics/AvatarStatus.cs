namespace DtmCommonShared.Diagnostics
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Status of an avatar: its devices and its image.
    /// </summary>
    [Serializable]
    public class AvatarStatus
    {
        /// <summary> Gets or sets the slot id of the avatar. </summary>
        public string SlotId { get; set; }

        /// <summary> Gets or sets the devices of the avatar. </summary>
        public List<Device> Devices { get; set; } = new List<Device>();

        /// <summary> Gets or sets the path of the image of the avatar. </summary>
        public string AvatarImageFilePath { get; set; }
    }
}

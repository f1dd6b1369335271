using System;

namespace DtmCommonShared
{
    /// <summary>
    /// Information about available firmware version for the selected device.
    /// </summary>
    [Serializable]
    public class CheckFirmware
    {
        /// <summary>
        /// Gets or Sets a value indicationg whether to check for latest firmware.
        /// </summary>
        public bool CheckLatestFirmware { get; set; }
        
        /// <summary>
        /// Gets or Sets a value when the check for latest firmware was last performed.
        /// </summary>
        public DateTime LastChecked { get; set; }
       
        /// <summary>
        /// Gets or Sets available package version  (hardware version).
        /// </summary>
        public string LatestAvailablePackageVersion { get; set; }

        /// <summary>
        /// Gets or Sets available firmware version (firmware version).
        /// </summary>
        public string LatestAvailableProductVersion { get; set; }
    }
}

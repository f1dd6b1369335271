namespace DtmCommonShared.Model
{
    using System;

    /// <summary>
    /// A date (start or stop) of a voltage dip or swell record as the voltage dip/swell panel shows it.
    /// </summary>
    [Serializable]
    public class VoltageManagementDateRecord
    {
        /// <summary> Gets or sets the id of the date parameter. </summary>
        public string VoltDateParameterId { get; set; }

        /// <summary> Gets or sets the displayed date and time. </summary>
        public string DateTimeStamp { get; set; }
    }
}

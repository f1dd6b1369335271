namespace DtmCommonShared.Model
{
    using System;

    /// <summary>
    /// A voltage dip or swell record (magnitude, start and stop dates) as the voltage dip/swell panel shows it.
    /// </summary>
    [Serializable]
    public class VoltageRecordRegister
    {
        /// <summary> Gets or sets the type of the record: "DipRecords" or "SwellRecords". </summary>
        public string Type { get; set; }

        /// <summary> Gets or sets the id of the magnitude parameter. </summary>
        public string VoltMagnitudeParameterId { get; set; }

        /// <summary> Gets or sets the displayed magnitude with its unit. </summary>
        public string VoltMagnitudeValue { get; set; }

        /// <summary> Gets or sets the start date of the record. </summary>
        public VoltageManagementDateRecord VoltStartDateTimeRecord { get; set; }

        /// <summary> Gets or sets the stop date of the record. </summary>
        public VoltageManagementDateRecord VoltStopDateTimeRecord { get; set; }
    }
}

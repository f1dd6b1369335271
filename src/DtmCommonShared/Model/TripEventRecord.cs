namespace DtmCommonShared.Model
{
    using System;

    /// <summary>
    /// A record of the trip record register: when the trip happened and which trip it was.
    /// </summary>
    [Serializable]
    public class TripEventRecord
    {
        /// <summary> Gets or sets the id of the record parameter. </summary>
        public string ParameterID { get; set; }

        /// <summary> Gets or sets the displayed date and time of the record. </summary>
        public string DateTimeStamp { get; set; }

        /// <summary> Gets or sets the displayed trip. </summary>
        public string TripId { get; set; }
    }
}

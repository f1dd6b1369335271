namespace DtmCommonShared.Diagnostics
{
    using System;

    /// <summary>
    /// Status of a device as two lines of text.
    /// </summary>
    [Serializable]
    public class StatusMessage
    {
        /// <summary> Gets or sets the first line. </summary>
        public string Line1 { get; set; }

        /// <summary> Gets or sets the second line. </summary>
        public string Line2 { get; set; }
    }
}

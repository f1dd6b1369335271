namespace DtmCommonShared.Model
{
    using System;

    /// <summary>
    /// Status of a PV input as the PV status panel shows it.
    /// </summary>
    [Serializable]
    public class PVStatusData
    {
        /// <summary> Gets or sets the id of the status parameter. </summary>
        public string Id { get; set; }

        /// <summary> Gets or sets the name of the input. </summary>
        public string Name { get; set; }

        /// <summary> Gets or sets the displayed value. </summary>
        public string Value { get; set; }

        /// <summary> Gets or sets a value indicating whether the input is shown. </summary>
        public bool Visible { get; set; }
    }
}

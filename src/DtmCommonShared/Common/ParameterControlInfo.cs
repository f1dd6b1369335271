namespace DtmCommonShared.Common
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A parameter as a parameter control shows it.
    /// </summary>
    [Serializable]
    public class ParameterControlInfo
    {
        /// <summary> Gets or sets the id of the parameter. </summary>
        public string Id { get; set; }

        /// <summary> Gets or sets the code of the parameter. </summary>
        public string ParameterCode { get; set; }

        /// <summary> Gets or sets the full path of the parameter. </summary>
        public string FullPath { get; set; }

        /// <summary> Gets or sets the displayed value. </summary>
        public string Value { get; set; }

        /// <summary> Gets or sets the value as read. </summary>
        public object RawValue { get; set; }

        /// <summary> Gets or sets the maximum value. </summary>
        public string MaxValue { get; set; }

        /// <summary> Gets or sets the long label. </summary>
        public string LongLabel { get; set; }

        /// <summary> Gets or sets the unit. </summary>
        public string Unit { get; set; }

        /// <summary> Gets or sets the possible values. </summary>
        public Collection<string> EnumItems { get; set; }

        /// <summary> Gets or sets the control showing the value. </summary>
        public ValueControlType ValueControlType { get; set; }

        /// <summary> Gets or sets a value indicating whether the value control is visible. </summary>
        public bool ValueControlVisible { get; set; }
    }
}

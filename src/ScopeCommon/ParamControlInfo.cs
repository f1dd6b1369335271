using System.Collections.ObjectModel;

namespace ScopeCommon
{
    /// <summary>
    /// A device parameter as the scope panel shows it: which parameter (device name, path, code, label) and its value.
    /// </summary>
    public class ParamControlInfo
    {
        public string Code { get; set; }

        public string LongLabel { get; set; }

        public string DeviceName { get; set; }

        public string Path { get; set; }

        public string Tooltip { get; set; }

        public string Value { get; set; }

        public string RawValue { get; set; }

        public ValueControlType ValueControlType { get; set; }

        public Collection<string> EnumItems { get; set; }
    }
}

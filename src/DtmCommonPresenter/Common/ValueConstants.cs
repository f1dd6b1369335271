namespace DtmCommonPresenter.Common
{
    /// <summary>
    /// Ids of the value attributes of a device parameter
    /// </summary>
    public static class ValueConstants
    {
        public const string VALUE = "Value";

        /// <summary>Set when the range of the parameter's value changed</summary>
        public const string RANGE_CHANGED = "RangeChanged";
    }
}

namespace ScopeCommon
{
    /// <summary>
    /// A parameter used in a trigger condition: condition type, levels, link with the next condition and the trigger
    /// list (start or stop trigger) it belongs to.
    /// </summary>
    public class TriggerParamControlInfo : ParamControlInfo
    {
        public TriggerParamControlInfo()
        {
            this.Enabled = true;
        }

        public bool Enabled { get; set; }

        public EnumDataObject Type { get; set; }

        public string HighLevel { get; set; }

        public string LowLevel { get; set; }

        public EnumDataObject ConditionLinkWithNext { get; set; }

        public TextBoxType DataType { get; set; }

        public TriggersList TriggerList { get; set; }

        public StartStop StartStop { get; set; }
    }
}

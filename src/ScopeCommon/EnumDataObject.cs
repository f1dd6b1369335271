namespace ScopeCommon
{
    /// <summary>
    /// One item of an enumerated list shown by the scope panel: its code value (Id) and its displayed label.
    /// </summary>
    public class EnumDataObject
    {
        public EnumDataObject(string id, string label)
        {
            this.Id = id;
            this.Label = label;
        }

        public string Id { get; private set; }

        public string Label { get; private set; }

        public override string ToString()
        {
            return this.Label;
        }
    }
}

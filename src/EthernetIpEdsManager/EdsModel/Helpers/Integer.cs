namespace EthernetIpEdsManager.EdsModel.Helpers
{
    /// <summary>
    /// A numeric value of an EDS entry (null where the entry is left empty)
    /// </summary>
    public class Integer
    {
        public int Value;

        public Integer(int value)
        {
            this.Value = value;
        }

        public static implicit operator Integer(int value)
        {
            return new Integer(value);
        }

        public override string ToString()
        {
            return this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace EthernetIpEdsManager.EdsModel.Helpers
{
    /// <summary>
    /// A 64-bit numeric value of an EDS entry (null where the entry is left empty)
    /// </summary>
    public class Integer64
    {
        public long Value;

        public Integer64(long value)
        {
            this.Value = value;
        }
    }
}

namespace EthernetIpEdsManager.EdsModel.Classes
{
    /// <summary>
    /// One member of an assembly: its size in bits and the parameter or assembly it refers to
    /// </summary>
    public class BitSizeLink
    {
        public int BitSize;
        public string Id;

        public BitSizeLink(int bitSize, string id)
        {
            this.BitSize = bitSize;
            this.Id = id;
        }
    }
}

namespace EthernetIpEdsManager.EdsModel.Classes
{
    /// <summary>
    /// Connection parameters word of a connection (second field of a ConnectionN entry)
    /// </summary>
    public class ConnectionType
    {
        public int RawValue { get; set; }

        public ConnectionType(int value)
        {
            this.RawValue = value;
        }
    }
}

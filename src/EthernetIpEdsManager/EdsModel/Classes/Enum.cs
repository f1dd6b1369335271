namespace EthernetIpEdsManager.EdsModel.Classes
{
    /// <summary>
    /// One value of a parameter enumeration (EnumN entry of the [Params] section)
    /// </summary>
    public class Enum
    {
        public int Position { get; set; }

        public string Description { get; set; }

        public string ExportValue()
        {
            return this.Position + ",\"" + this.Description + "\"";
        }
    }
}

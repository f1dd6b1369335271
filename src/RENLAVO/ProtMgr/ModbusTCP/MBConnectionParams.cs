using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusTCP
{
    /// <summary>
    /// The parameters of a Modbus TCP connection: the device's address, port and unit.
    /// </summary>
    public class MBConnectionParams : ConnectionParams
    {
        private readonly string address;

        public MBConnectionParams(string address)
        {
            this.address = address;
        }

        public override bool Equals(object obj)
        {
            MBConnectionParams other = obj as MBConnectionParams;
            return other != null && other.address == address;
        }

        public override int GetHashCode()
        {
            return address.GetHashCode();
        }
    }
}

using System.Text;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// READ_PARAMETER (connection, address, quantity of registers, time out): read holding registers (03). Response:
    /// connection, the registers' value in hexadecimal (4 digits a register).
    /// </summary>
    public class ReadParameterRequest : ModbusRequest
    {
        public ReadParameterRequest(IKernel kernel, Protocol ownerProtocol)
            : base("READ_PARAMETER", kernel, ownerProtocol)
        {
        }

        protected override byte[] Encode(object[] arguments)
        {
            ushort address = Word(arguments[1]);
            ushort quantity = Word(arguments[2]);
            return new byte[] { 0x03, (byte)(address >> 8), (byte)address, (byte)(quantity >> 8), (byte)quantity };
        }

        protected override object[] Decode(byte[] response)
        {
            StringBuilder value = new StringBuilder();
            for (int i = 2; i < 2 + response[1] && i < response.Length; i++)
            {
                value.Append(response[i].ToString("X2"));
            }
            return new object[] { connectionId, value.ToString() };
        }
    }
}

/*
 * Turns a hexadecimal register value into a Modbus write request PDU, choosing the single register
 * form for one register and the multiple registers form otherwise; the reply gives back only the
 * connection.
 */
using System.Globalization;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// WRITE_PARAMETER (connection, address, value in hexadecimal (4 digits a register), time out): write single register
    /// (06) for one register, write multiple registers (16) for more. Response: connection.
    /// </summary>
    public class WriteParameterRequest : ModbusRequest
    {
        public WriteParameterRequest(IKernel kernel, Protocol ownerProtocol)
            : base("WRITE_PARAMETER", kernel, ownerProtocol)
        {
        }

        protected override byte[] Encode(object[] arguments)
        {
            ushort address = Word(arguments[1]);
            string value = (string)arguments[2];
            // Each register takes 4 hex digits and digits past the last full group are ignored; a
            // value of fewer than 4 digits gives quantity 0 and a multiple-registers PDU with no
            // data.
            int quantity = value.Length / 4;
            byte[] data = new byte[2 * quantity];
            for (int i = 0; i < data.Length; i++)
            {
                // Each data byte is read from its own two digits, so "00FF1234" gives 00 FF 12 34
                // for 2 registers.
                data[i] = byte.Parse(value.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            if (quantity == 1)
            {
                return new byte[] { 0x06, (byte)(address >> 8), (byte)address, data[0], data[1] };
            }
            // For "00FF1234" at address 0x0010 the PDU is 10 00 10 00 02 04 00 FF 12 34: function,
            // address, register count, byte count, then the data.
            byte[] pdu = new byte[6 + data.Length];
            pdu[0] = 0x10;
            pdu[1] = (byte)(address >> 8);
            pdu[2] = (byte)address;
            pdu[3] = (byte)(quantity >> 8);
            pdu[4] = (byte)quantity;
            pdu[5] = (byte)data.Length;
            data.CopyTo(pdu, 6);
            return pdu;
        }

        protected override object[] Decode(byte[] response)
        {
            // The base class has already checked that the reply has the request's function code
            // and at least 2 bytes, so the reply's content is not read further.
            return new object[] { connectionId };
        }
    }
}

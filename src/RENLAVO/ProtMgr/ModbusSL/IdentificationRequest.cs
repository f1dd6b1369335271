using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// ZALLANEX_IDENTIFICATION (connection, read device id code (0x01 basic, 0x03 extended), time out): read device
    /// identification (43/14) from its first object. Response: connection, read device id code, conformity level, more
    /// follows, next object id, number of objects, the objects (object id in 2 hexadecimal digits, value).
    /// </summary>
    public class IdentificationRequest : ModbusRequest
    {
        public IdentificationRequest(IKernel kernel, Protocol ownerProtocol)
            : base("ZALLANEX_IDENTIFICATION", kernel, ownerProtocol)
        {
        }

        protected override byte[] Encode(object[] arguments)
        {
            return new byte[] { 0x2B, 0x0E, (byte)arguments[1], 0x00 };
        }

        protected override object[] Decode(byte[] response)
        {
            List<string[]> objects = new List<string[]>();
            for (int index = 7, count = 0; count < response[6] && index + 1 < response.Length; count++)
            {
                objects.Add(new[] { response[index].ToString("X2"), Encoding.ASCII.GetString(response, index + 2, response[index + 1]) });
                index += 2 + response[index + 1];
            }
            return new object[] { connectionId, response[2], response[3], response[4], response[5], response[6], objects };
        }
    }
}

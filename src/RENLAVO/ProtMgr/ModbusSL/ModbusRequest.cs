using System;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// A Modbus request: its native format is the Modbus PDU (function code and data). Its first argument is the
    /// connection identifier, which its response gives back first; a Modbus exception reply (the function code with its
    /// high bit set) or no reply gives no response.
    /// </summary>
    public abstract class ModbusRequest : SimpleRequestForLogical
    {
        /// <summary>The connection of the request being sent</summary>
        protected internal string connectionId;

        /// <summary>The function code of the request being sent</summary>
        private byte functionCode;

        /// <summary>
        /// Creates a Modbus request.
        /// </summary>
        protected ModbusRequest(string id, IKernel kernel, Protocol ownerProtocol)
            : base(id, kernel, ownerProtocol)
        {
        }

        /// <summary>
        /// Encodes the request PDU.
        /// </summary>
        public override byte[] EncodeInNativeFormat(params object[] arguments)
        {
            connectionId = (string)arguments[0];
            byte[] pdu = Encode(arguments);
            functionCode = pdu[0];
            return pdu;
        }

        /// <summary>
        /// Decodes the reply PDU.
        /// </summary>
        public override object[] DecodeFromNativeFormat(byte[] response)
        {
            if (response == null || response.Length < 2 || response[0] != functionCode)
            {
                return null;
            }
            return Decode(response);
        }

        /// <summary>The request PDU of the arguments.</summary>
        protected abstract byte[] Encode(object[] arguments);

        /// <summary>The response of a reply PDU of the request's function.</summary>
        protected abstract object[] Decode(byte[] response);

        /// <summary>A 16-bit argument.</summary>
        protected static ushort Word(object argument)
        {
            return Convert.ToUInt16(argument, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// UmasFileUpload (connection, file path on the device, largest block, time out): reads a file of the device, block
    /// after block (UMAS 90, read file block 0x31: offset, largest block, path; reply: last block flag, length, data).
    /// Response: success, the file's content.
    /// </summary>
    public class UmasFileUploadRequest : ModbusRequest
    {
        /// <summary>Offset of the block being read</summary>
        private int offset;

        public UmasFileUploadRequest(IKernel kernel, Protocol ownerProtocol)
            : base("UmasFileUpload", kernel, ownerProtocol)
        {
        }

        public override object[] Execute(params object[] arguments)
        {
            lock (this)
            {
                List<byte> content = new List<byte>();
                for (offset = 0; ; )
                {
                    object[] block = base.Execute(arguments);
                    if (block == null)
                    {
                        return new object[] { false, null };
                    }
                    byte[] data = (byte[])block[1];
                    content.AddRange(data);
                    offset += data.Length;
                    if ((bool)block[0])
                    {
                        return new object[] { true, content.ToArray() };
                    }
                }
            }
        }

        protected override byte[] Encode(object[] arguments)
        {
            byte[] path = Encoding.ASCII.GetBytes((string)arguments[1]);
            ushort largestBlock = Word(arguments[2]);
            List<byte> pdu = new List<byte> { 0x5A, 0x00, 0x31, (byte)(offset >> 24), (byte)(offset >> 16), (byte)(offset >> 8), (byte)offset,
                (byte)(largestBlock >> 8), (byte)largestBlock, (byte)path.Length };
            pdu.AddRange(path);
            return pdu.ToArray();
        }

        protected override object[] Decode(byte[] response)
        {
            if (response.Length < 6 || response[2] != 0xFE)
            {
                return null;
            }
            byte[] data = new byte[(response[4] << 8) | response[5]];
            System.Array.Copy(response, 6, data, 0, data.Length);
            return new object[] { response[3] == 1, data };
        }
    }
}

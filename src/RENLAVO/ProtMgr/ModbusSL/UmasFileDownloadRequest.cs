using System;
using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.Architecture;
using FMP.FileTransfert;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// UmasFileDownload (connection, file path on the device, largest block, content, time out, transfer arguments): writes
    /// a file to the device, block after block (UMAS 90, write file block 0x34: offset, path, length, data; the block at
    /// offset 0 starts the file anew), telling the transfer's progress. Response: success.
    /// </summary>
    public class UmasFileDownloadRequest : ModbusRequest
    {
        /// <summary>Offset of the block being written</summary>
        private int offset;

        /// <summary>Length of the block being written</summary>
        private int length;

        public UmasFileDownloadRequest(IKernel kernel, Protocol ownerProtocol)
            : base("UmasFileDownload", kernel, ownerProtocol)
        {
        }

        public override object[] Execute(params object[] arguments)
        {
            lock (this)
            {
                byte[] content = (byte[])arguments[3];
                FileTransferArgs transfer = arguments.Length > 5 ? arguments[5] as FileTransferArgs : null;
                offset = 0;
                do
                {
                    length = Math.Min(Word(arguments[2]), content.Length - offset);
                    if (base.Execute(arguments) == null)
                    {
                        return new object[] { false };
                    }
                    offset += length;
                    if (transfer != null)
                    {
                        transfer.NotifyFileTransferProgress((uint)(100L * offset / Math.Max(1, content.Length)));
                    }
                }
                while (offset < content.Length);
                return new object[] { true };
            }
        }

        protected override byte[] Encode(object[] arguments)
        {
            byte[] path = Encoding.ASCII.GetBytes((string)arguments[1]);
            List<byte> pdu = new List<byte> { 0x5A, 0x00, 0x34, (byte)(offset >> 24), (byte)(offset >> 16), (byte)(offset >> 8), (byte)offset, (byte)path.Length };
            pdu.AddRange(path);
            pdu.Add((byte)(length >> 8));
            pdu.Add((byte)length);
            pdu.AddRange(new ArraySegment<byte>((byte[])arguments[3], offset, length));
            return pdu.ToArray();
        }

        protected override object[] Decode(byte[] response)
        {
            return response.Length > 2 && response[2] == 0xFE ? new object[] { true } : null;
        }
    }
}

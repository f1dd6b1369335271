/*
 * Decodes one 44-byte FDR client interface entry. It holds a 32-byte name, six single-byte
 * settings at offsets 32 to 37, and a 16-bit interval at 38–39. Four reserved bytes at 40–43 are
 * not read. FDRClientSection cuts its data into entries of this size.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class FDRClientInterfaceSection : Mx80BinarySection
    {
        [DecodeAsAsciiString]
        public byte[] szInterfaceName = new byte[32];
        public byte byNetId;
        public byte byFDRLevel;
        public byte byFDRMode;
        public byte byFDRSyncMode;
        public byte byFDRSyncDirection;
        public byte byFDRPrmFileSource;
        public UInt16 wFDRSyncIntervals;
        [ReservedArea]
        private byte[] reservedArea = new byte[4];

        public FDRClientInterfaceSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            
        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            // The name is copied as 32 raw bytes, with no search for the end of the text.
            Array.Copy(data, position, szInterfaceName, 0, 32);     position += 32; 

            byNetId = data[position++];

            byFDRLevel = data[position++];

            byFDRMode = data[position++];

            byFDRSyncMode = data[position++];

            byFDRSyncDirection = data[position++];

            byFDRPrmFileSource = data[position++];

            // The last read ends at index 39, so data must be at least 40 bytes long.
            wFDRSyncIntervals = BitConverter.ToUInt16(data, position);
        }
    }
}

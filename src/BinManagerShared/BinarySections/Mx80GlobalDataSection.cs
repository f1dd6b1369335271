/*
 * Decodes the block by reading only its first four bytes as one 32-bit value in host byte order.
 * The 16-byte reserved array is never filled, and index never moves past 0.
 */
using System;


namespace BinManagerShared.BinarySections
{
    //ST_GLBLDATA
    public class Mx80GlobalDataSection : Mx80BinarySection
    {
        private UInt32 dwGlobalDataAddress;
        private byte[] reserved = new byte[16];
        
        public Mx80GlobalDataSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_GLBLDATA";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwGlobalDataAddress = BitConverter.ToUInt32(data, index);
        }
    }
}

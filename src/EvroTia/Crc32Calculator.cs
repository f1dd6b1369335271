namespace EvroTia
{
    /// <summary>
    /// Calculates 32-bit presentation of CRC.
    /// </summary>
    public class Crc32Calculator
    {
        #region Methods

        /// <summary>
        /// The Reflect.
        /// </summary>
        /// <param name="reflect">The reflect.</param>
        /// <param name="byteValue">The byte value.</param>
        /// <returns>A reflection of byte's value.</returns>
        private static uint Reflect(uint reflect, byte byteValue)
        {
            uint reflection = 0;

            // Swap bit 0 for bit 7, bit 1 for bit 6, etc.
            for (int bit = 1; bit < byteValue + 1; bit++)
            {
                if ((reflect & 1) != 0)
                {
                    reflection |= (uint)(1 << (byteValue - bit));
                }

                reflect >>= 1;
            }
            return reflection;
        }

        /// <summary>
        /// The Get Crc32 Method.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The CRC value.</returns>
        public static uint GetCrc32(byte[] data)
        {
            uint CRCValue = 0;
            {
                if (data != null && data.Length > 0)
                {
                    uint[] CrcTable = new uint[256];

                    for (uint i = 0; i <= 255; i++)
                    {
                        CrcTable[i] = Reflect(i, 8) << 24;

                        for (int j = 0; j < 8; j++)
                        {
                            CrcTable[i] = (uint)((CrcTable[i] << 1) ^ (((CrcTable[i] & (1 << 31)) != 0) ? 0x04c11db7 : 0));
                        }

                        CrcTable[i] = Reflect(CrcTable[i], 32);
                    }

                    CRCValue = 0xffffffff;
                    for (int i = 0; i < data.Length; i++)
                    {
                        CRCValue = (CRCValue >> 8) ^ CrcTable[(CRCValue & 0xff) ^ data[i]];
                    }
                    CRCValue ^= 0xffffffff;
                }
            }
            return CRCValue;
        }

        #endregion
    }
}

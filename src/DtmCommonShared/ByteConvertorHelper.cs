using System;
using System.Linq;
using System.Text;

namespace DtmCommonShared
{
    /// <summary>
    /// ByteConverterHelper
    /// </summary>
    public static class ByteConverterHelper
    {
        /// <summary>
        /// Converts hex string format to byte array format
        /// </summary>
        /// <param name="hex">string hex</param>
        /// <returns>byte[]</returns>
        public static byte[] HexStringToByteArray(string hex)
        {
            if (hex.StartsWith("0x"))
            {
                hex = hex.Replace("0x", "");
            }

            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }


        /// <summary>
        /// Convert Byte array to a hex string .
        /// </summary>
        /// <param name="byteArray">byte array</param>
        /// <param name="startIndex">start index for reading</param>
        /// <param name="length">length for reading</param>
        /// <returns></returns>
        public static string ByteArrayToHexString(byte[] byteArray, int startIndex, int length)
        {
            try
            {
                var hexString = new StringBuilder();

                if (byteArray != null)
                {
                    for (int i = startIndex; i < startIndex + length; i++)
                    {
                        hexString.Append(byteArray[i].ToString("X2"));  
                    }
                }

                return hexString.ToString();
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                return string.Empty;
            }

        }
    }
}

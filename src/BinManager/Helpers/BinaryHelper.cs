/*
 * Converts between numeric, date, IP address and hex-string values and raw bytes through static
 * helpers that share no state; an extension copies one byte array into another up to the shorter
 * length.
 */
namespace BinManager.Helpers
{
    using System;
    using System.Globalization;
    using System.Net;

    public class BinaryHelper
    {
        private byte[] GetBytesfromDWORD(uint data)
        {
            return null;
        }

        private byte[] GetBytesfromWORD(ushort data)
        {
            return null;
        }

        private byte[] GetBytesfromString(string data)
        {
            return null;
        }

        /// <summary>
        /// Formats with up to nine decimals, then drops trailing digits until the rest fits a byte,
        /// e.g. 3.14159 gives "14159", then "1415", then 141; whole numbers give 0.
        /// </summary>
        public static byte GetFractionPart(double value)
        {
            string strFrac = value.ToString("#.#########", CultureInfo.InvariantCulture);
            int index = strFrac.IndexOf(".");
            if (index == -1)
            {
                return 0;
            }

            string digits = strFrac.Substring(index + 1);
            byte result;
            while (!byte.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out result))
            {
                digits = digits.Substring(0, digits.Length - 1);
            }

            return result;
        }

        /// <summary>
        /// Drops the fraction before the cast, so 3.9 becomes 3.
        /// </summary>
        public static byte GetIntergerPart(double value)
        {
            return (byte)Math.Truncate(value);
        }

        /// <summary>
        /// Layout is day, month, year modulo 100, then a zero byte.
        /// </summary>
        public static byte[] GetCurrentDateData()
        {
            byte[] data = new byte[4];
            DateTime dt = DateTime.Now;

            data[0] = (byte)DateTime.Now.Day;
            data[1] = (byte)DateTime.Now.Month;
            data[2] = (byte)(DateTime.Now.Year % 100);
            data[3] = 0;

            return data;
        }

        public static byte[] GetBytesFromIPAddress(string ipAddress)
        {
            return IPAddress.Parse(ipAddress).GetAddressBytes();
        }

        /// <summary>
        /// Only four-byte IPv4 addresses are accepted; any other length throws.
        /// </summary>
        public static string GetIPAddressFromBytes(byte[] data)
        {
            if (data.Length != 4)
            {
                throw new System.Exception("IP address requires array of 4 bytes!");
            }

            IPAddress ipAddress = new IPAddress(data);
            return (ipAddress.ToString());
        }

        /// <summary>
        /// Spaces are removed first, so "0A FF" yields 0x0A and 0xFF, each pair of characters read
        /// as base 16.
        /// </summary>
        public static byte[] HexStringToByteArray(string hexString)
        {
            int NumberChars = hexString.Replace(" ", string.Empty).Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hexString.Replace(" ", string.Empty).Substring(i, 2), 16);
            }

            return bytes;
        }
    }

    public static class CommonExtentions
    {
        /// <summary>
        /// Does nothing if either array is null; otherwise copies from index 0 only as many bytes
        /// as the shorter array holds.
        /// </summary>
        public static void CopyTo(this byte[] source, byte[] destination)
        {
            if (source == null || destination == null)
            {
                return;
            }

            var length = source.Length > destination.Length ? destination.Length : source.Length;
            Array.Copy(source, 0, destination, 0, length);
        }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;

namespace RENLAVO.EtherNetIPProtocol
{
    /// <summary>
    /// Utility methods.
    /// </summary>
    static internal class Utilities
    {
        #region Constants

        /// <summary>
        /// Default culture used for PS3
        /// </summary>
        public static readonly CultureInfo _DefaultCulture = new CultureInfo(DefaultCultureName);

        public const string DefaultCultureName = "en-US";

        #endregion Constants

        #region Xml specific methods

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Owner: jdoe")]
        public static XmlElement CreateRootXmlElement(string rootName)
        {
            XmlDocument dummyXmlDocument = new XmlDocument();
            XmlElement result = dummyXmlDocument.CreateElement(rootName);
            dummyXmlDocument.AppendChild(result);
            return result;
        }
        #endregion

        #region public members
        /// <summary>
        /// Converts the value into int.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal static int ConvertIntoInt(object value)
        {
            return Convert.ToInt32(value, _DefaultCulture);
        }

        /// <summary>
        /// Converts the value into string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal static string ConvertIntoString(object value)
        {
            return Convert.ToString(value, _DefaultCulture);
        }

        /// <summary>
        /// Convert bytes tab into string hex.
        /// </summary>
        /// <param name="tab">The tab.</param>
        /// <returns></returns>
        internal static string ConvertBytesTabToStringHex(byte[] tab)
        {
            StringBuilder wbuf_result = new StringBuilder(tab.Length * 2);

            foreach (byte b in tab)
            {
                wbuf_result.Append(b.ToString("X2"));
            }

            return wbuf_result.ToString();
        }

        /// <summary>
        /// Convert string hex into tab.
        /// </summary>
        /// <param name="tab">The tab.</param>
        /// <returns></returns>
        internal static byte[] ConvertStringHexToBytesTab(string tab)
        {
            
            byte[] b_tab = new byte[tab.Length/2];

            for (int i = 0; i < tab.Length - 1; i += 2)
            {
                string buf = tab.Substring(i, 2);
                b_tab[i/2] = byte.Parse(buf, NumberStyles.HexNumber);
            }

            return b_tab;
        }

        /// <summary>
        /// Convert bytes tab into string.
        /// </summary>
        /// <param name="tab">The tab.</param>
        /// <returns></returns>
        internal static string ConvertBytesTabToString(string tab)
        {
            
            StringBuilder wbuf_result = new StringBuilder(tab.Length/2);

            for (int i = 0; i < tab.Length - 1; i += 2)
            {
                byte buf = byte.Parse(tab.Substring(i, 2), NumberStyles.HexNumber);
                wbuf_result.Append((char) buf);
            }

            return wbuf_result.ToString();
        }

        /// <summary>
        /// Convert the data to u short.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal static ushort ConvertIntoUShort(object value)
        {
            return Convert.ToUInt16(value, _DefaultCulture);
        }

        /// <summary>
        /// Convert the data to byte.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal static byte ConvertIntoByte(object value)
        {
            return Convert.ToByte(value, _DefaultCulture);
        }

        /// <summary>
        /// Convert the data to boolean.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal static bool ConvertIntoBoolean(object value)
        {
            return Convert.ToBoolean(value, _DefaultCulture);
        }

        /// <summary>
        /// Gets the byte corresponding to the least significant byte of the input.
        /// </summary>
        /// <param name="code">The source input.</param>
        /// <returns>The resultant byte.</returns>
        public static byte GetLeastSignificantByte(UInt16 code)
        {
            return (byte)(code & (0x00FF));
        }

        /// <summary>
        /// Gets the byte corresponding to the most significant byte of the input.
        /// </summary>
        /// <param name="code">The source input.</param>
        /// <returns>The result byte.</returns>
        public static byte GetMostSignificantByte(UInt16 code)
        {
            return (byte)(((code >> 8) & 0x00FF));
        }

        /// <summary>
        /// Merges two bytes into one UInt16.
        /// </summary>
        /// <param name="firstByte">First source byte.</param>
        /// <param name="secondByte">Second source byte.</param>
        /// <returns></returns>
        public static UInt16 _GetWord(byte firstByte, byte secondByte)
        {
            return (UInt16)(firstByte << 8 | secondByte);
        }

        /// <summary>
        /// Merges two UInt16 into one int.
        /// </summary>
        /// <param name="firstUShort">First UInt16</param>
        /// <param name="secondUShort">Second UInt16</param>
        /// <returns></returns>
        public static int _GetWord(UInt16 firstUShort, UInt16 secondUShort)
        {
            return firstUShort << 16 | secondUShort;
        }

        /// <summary>
        /// Renvoie une portion d'un tableau de caracteres
        /// </summary>
        /// <param name="charArray">Tableau de caractere d'origine</param>
        /// <param name="d1min">Indice min</param>
        /// <param name="d1max">Indice max</param>
        /// <returns>Tableau de caractere d'origine</returns>
        public static char[] _CutCharArray(char[] charArray, int d1min, int d1max)
        {
            char[] buf;
            if (d1max - d1min + 1 > 0)
            {
                buf = new char[(d1max - d1min) + 1];
                for (int i = 0; i <= (d1max - d1min); i++)
                {
                    buf[i] = charArray[d1min + i];
                }
            }
            else
            {
                buf = null;
            }

            return buf;
        }

        /// <summary>
        /// Converts the hex in byte.
        /// </summary>
        /// <param name="hex">The hex.</param>
        /// <returns></returns>
        static private byte HexToByte(string hex)
        {
            if (hex.Length > 2 || hex.Length <= 0)
                throw new ArgumentException("hex must be 1 or 2 characters in length");
            
            return byte.Parse(hex, NumberStyles.HexNumber);
        }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <param name="hexString">The hex string.</param>
        /// <returns></returns>
        public static byte[] GetBytes(string hexString)
        {
            byte[] bytes = new byte[0];

            if (hexString != null)
            {
                 bytes = new byte[hexString.Length / 2];
                int j = 0;

                for (int i = 0; i < bytes.Length; i++)
                {
                    string newString = new string(new char[] { hexString[j], hexString[j + 1] });
                    bytes[i] = HexToByte(newString);
                    j = j + 2;
                }
            }

            return bytes;
        }

        #endregion
    }
}

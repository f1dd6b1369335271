using System;
using System.Text;
using System.Globalization;

namespace ParametersManager
{
    public static class Utilities
    {
        private const string _StringHexadecimalFormat = "X2";
        private const int _HexStringConversionStringMinLength = 256;

        /// <summary>
        /// Conversion d'une chaîne de caractères en chaîne de caractères Hexadcimal
        /// </summary>
        /// <param name="standardValue">Chaîne à conertir</param>
        /// <returns>chaîne au format Hexadécimal (par groupe de 2 caractères)</returns>
        public static string _ConvertToHexString(string standardValue)
        {
            StringBuilder outputHexadecimal = new StringBuilder(_HexStringConversionStringMinLength);
            foreach (byte singleChar in Encoding.Unicode.GetBytes(standardValue))
            {
                outputHexadecimal.Append(singleChar.ToString(_StringHexadecimalFormat, CultureInfo.InvariantCulture));
            }

            return outputHexadecimal.ToString();
        }

        /// <summary>
        /// Conversion d'une chaîne de caractère Hexadécimal en chaîne ASCII
        /// </summary>
        /// <param name="hexadecimalValue">Chaîne à convertir</param>
        /// <returns>Chaîne ASCII correspondante</returns>
        public static string _ConvertFromHexString(string hexadecimalValue)
        {
            string outString = string.Empty;

            if (hexadecimalValue != null)
            {
                //Conversion de la valeur héxadécimale en chaîne unicode
                byte[] barray = new byte[hexadecimalValue.Length / 2];

                for (int i = 0, j = 0; i < hexadecimalValue.Length - 1; i += 2, j++)
                {
                    barray[j] = Convert.ToByte(hexadecimalValue.Substring(i, 2), 16);
                }
                // Translate back into str
                outString = Encoding.Unicode.GetString(barray);
            }

            return outString;
        }

	}
}

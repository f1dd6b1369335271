/*
 * Converts EDS number text to Integer, Integer64 or int values and back, and offers two small
 * string helpers. Every parse goes through ParseNumber, which trims the text and accepts a
 * case-insensitive "0x" hex form or a signed decimal form. ParseNumber returns null for anything
 * else. The Integer and Integer64 parsers pass that null on, while StringToInt turns it into a
 * FormatException.
 */
using System;
using System.Globalization;
using System.Text;

namespace EthernetIpEdsManager.EdsModel.Helpers
{
    /// <summary>
    /// Conversions between the EDS text ("0x1F", "42", "-5", empty) and the model values
    /// </summary>
    public static class Converter
    {
        public static string IntegerToString(Integer value, int toBase)
        {
            if (value == null)
                return string.Empty;
            // Base 10 uses the invariant culture. Other bases go through Convert.ToString, which
            // writes negative values as two's complement, so -1 in base 16 gives "ffffffff".
            return toBase == 10 ? value.Value.ToString(CultureInfo.InvariantCulture) : Convert.ToString(value.Value, toBase);
        }

        public static string IntegerToString(Integer64 value, int toBase)
        {
            if (value == null)
                return string.Empty;
            return toBase == 10 ? value.Value.ToString(CultureInfo.InvariantCulture) : Convert.ToString(value.Value, toBase);
        }

        /// <summary>
        /// Value of an EDS number, null when the entry is empty or not a number
        /// </summary>
        public static Integer StringToInteger(string value)
        {
            long? number = ParseNumber(value);
            // ParseNumber works in long, and the cast narrows the result to int without rejecting
            // values outside the int range.
            return number.HasValue ? new Integer((int)number.Value) : null;
        }

        public static Integer64 StringToInteger64(string value)
        {
            long? number = ParseNumber(value);
            return number.HasValue ? new Integer64(number.Value) : null;
        }

        public static int StringToInt(string value)
        {
            long? number = ParseNumber(value);
            // Unlike the nullable parsers, an empty or non-numeric entry here is an error.
            if (!number.HasValue)
                throw new FormatException("Not a number: " + value);
            return (int)number.Value;
        }

        private static long? ParseNumber(string value)
        {
            // Null is treated as empty text, which fails both parses and yields null.
            string text = value == null ? string.Empty : value.Trim();
            long number;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                // The prefix is stripped because AllowHexSpecifier accepts only hex digits: "0x1F"
                // parses "1F" to 31. A bare "0x" leaves empty text and fails. Sixteen hex digits
                // are read as a bit pattern, so "0xFFFFFFFFFFFFFFFF" gives -1.
                if (long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number))
                    return number;
            }
            else if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            // Reached when either parse fails. Hex text that does not parse is never retried as
            // decimal.
            return null;
        }

        /// <summary>
        /// Replaces the given character by the replacement string wherever it stands between quotation marks
        /// </summary>
        public static string ReplaceCharInsideQuotationMarks(string value, char toReplace, string replacement)
        {
            StringBuilder result = new StringBuilder();
            bool insideQuotationMarks = false;
            // Each quote toggles the state before its own check, so an unbalanced quote makes the
            // rest of the text count as inside. Example: a,"b,c",d with ',' replaced by ";" gives
            // a,"b;c",d.
            foreach (char c in value)
            {
                if (c == '"')
                    insideQuotationMarks = !insideQuotationMarks;
                if (insideQuotationMarks && c == toReplace)
                    result.Append(replacement);
                else
                    result.Append(c);
            }
            return result.ToString();
        }

        public static string Reverse(string value)
        {
            // Reverses UTF-16 code units one by one.
            char[] chars = value.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
    }
}

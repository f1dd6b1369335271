/*
 * Wraps a piece of text that compares numerically when both sides parse as numbers, and as text
 * otherwise. Split breaks a string into alternating text runs and numeric runs (digits, '-' and
 * '.') as instances of this type. Comparing two split results piece by piece can therefore order
 * "a9" before "a10". Number is parsed again from String on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor
{
    /// <summary>
    /// Instances that can be compared using 'double' type when they are numbers, or using 'string' type overwise.
    /// </summary>
    sealed class AlphaNumericString
        : IComparable
    {
        #region Constructors

        /// <summary>
        /// String is never null: it starts empty and is only replaced by a non-empty value.
        /// </summary>
        public AlphaNumericString()
        {
            String = string.Empty;
        }

        public AlphaNumericString(string str)
            :this()
        {
            // A null or empty argument keeps the empty string set by the default constructor.
            if (!string.IsNullOrEmpty(str)) { String = str; }
        }

        #endregion

        #region Operators
        /// <summary>
        /// Split relies on this conversion in its casts to wrap each substring.
        /// </summary>
        public static implicit operator AlphaNumericString(string str)
        {
            return new AlphaNumericString(str);
        }
        #endregion

        #region IComparable implementation

        /// <summary>
        /// Against a plain string, only the text is compared, with string.CompareTo's
        /// culture-sensitive rules. Numbers play no part there.
        /// </summary>
        public int CompareTo(object obj)
        {
            int iResult = 0;

            if (obj is string)
            {
                iResult = String.CompareTo((string)obj);
            }
            else if (obj is AlphaNumericString)
            {
                AlphaNumericString alphaNum = (AlphaNumericString)obj;
                // If either side does not parse, the text decides. Otherwise the numbers do: "10"
                // against "9" gives a positive result here, whereas the text comparison would put
                // "10" first.
                if (double.IsNaN(Number) || double.IsNaN(alphaNum.Number))
                {
                    iResult = String.CompareTo(alphaNum.String);
                }
                else
                {
                    iResult = Number.CompareTo(alphaNum.Number);
                }
            }
            else
            {
                // Null and any type other than string or AlphaNumericString throw
                // ArgumentException.
                throw new ArgumentException();
            }

            return iResult;
        }
        #endregion

        #region Public methods
        public static AlphaNumericString[] Split(string str)
        {
            List<AlphaNumericString> alphaNumList = new  List<AlphaNumericString>();

            //
            // Splits the strings.
            //
            char[] numCharSeparator = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.' };
            // A null or empty input yields an empty array.
            if (string.IsNullOrEmpty(str))
            {
                return alphaNumList.ToArray();
            }

            int startIndex = 0;
            // Removing the numeric characters leaves only the text runs, in order.
            string[] subStrings = str.Split(numCharSeparator, StringSplitOptions.RemoveEmptyEntries);
            if (subStrings.Length == 0)
            {
                alphaNumList.Add((AlphaNumericString)str);
            }
            foreach (string subStr in subStrings)
            {
                // A text run contains no separator characters, so its first match at or after
                // startIndex is its own position, just past any numeric run.
                int subStrIndex = str.IndexOf(subStr, startIndex);

                // A gap before the text run is a numeric run. For "abc12def": "abc" is added, then
                // "def" is found at 5, not 3, so "12" is added before "def".
                if (subStrIndex != startIndex)
                {
                    alphaNumList.Add((AlphaNumericString)str.Substring(startIndex, subStrIndex - startIndex));
                    startIndex = subStrIndex;
                }
                alphaNumList.Add((AlphaNumericString)subStr);

                startIndex += subStr.Length;
            }
            // Adds a numeric run that ends the input, as in "ab12", which yields "ab" and "12".
            if (startIndex < str.Length)
            {
                alphaNumList.Add((AlphaNumericString)str.Substring(startIndex, str.Length - startIndex));

            }

            return alphaNumList.ToArray();
        }
        #endregion

        #region Members

        public string String
        {
            get;
            private set;
        }

        /// <summary>
        /// Parses with NumberStyles.Any and the invariant culture, so "1,000" reads as 1000. Text
        /// that does not parse, such as "-" alone, gives NaN.
        /// </summary>
        public double Number
        {
            get
            {
                double number;
                if (!double.TryParse(String, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                {
                    number = double.NaN;
                }
                return number;
            }
        }
        #endregion
    }
}

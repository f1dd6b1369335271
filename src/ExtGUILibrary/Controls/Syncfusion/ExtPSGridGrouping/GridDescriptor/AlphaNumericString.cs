using System;
using System.Collections.Generic;
using System.Collections;

using System.Globalization;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor {
    // From http://forums.syncfusion.com/forums/p/17995/86355.aspx
    // To be used instead of System.Web.UI.WebControls.SortExpression to decompose a string
    // into its alphabetical & its numerical components to be insensitive numbers embedded into
    // the string. This allow :
    // "STG_1_T_81" < "STG_1_T_100" < "STG_2_T_81" < "STG_2_T_100" < "STG_10_T_81" < "STG_10_T_100"
    internal sealed class AlphaNumericString : IComparable {
        // Regions to be compared : either a number or a string
        public String String { get; private set; }
        public Double Number {
            get {
                double num;
                if (!Double.TryParse(String, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                    num = Double.NaN;

                return num;
            }
        }

        public AlphaNumericString() {
            String = string.Empty;
        }

        public AlphaNumericString(String str)
            : this() {
            if (!string.IsNullOrEmpty(str))
                String = str;
        }

        public int CompareTo(Object obj) {
            int compareTo = 0;
            if (obj is string)
                compareTo = String.CompareTo(obj);
            else if (obj is AlphaNumericString) {
                AlphaNumericString obj2 = (AlphaNumericString)(obj);
                if (Double.IsNaN(Number) || Double.IsNaN(obj2.Number))
                    compareTo = String.CompareTo(obj2.String);
                else
                    compareTo = Number.CompareTo(obj2.Number);
            } else
                throw new ArgumentException();

            return compareTo;
        }

        // Splits the string as a list of string & number regions
        // ie : "1A23B456.789" is splitted into 1|A|23|B|456.789"
        public static AlphaNumericString[] Split(String str) {
            List<AlphaNumericString> split = new List<AlphaNumericString>();
            char[] numbers = new char[] {
                '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.'
            };
            if (!string.IsNullOrEmpty(str)) {
                int i = 0;
                string[] digits = str.Split(numbers, StringSplitOptions.RemoveEmptyEntries);

                // If everything is a number, we don't splitt the string
                // Reason : e.g. "1.2" would be splitted into [1][2]! We don't want that!
                // That means that it is impossible to order "1.2" & "1.3" by numbers
                if (digits.Length == 0) {
                    split.Add(str); // will be compared as a string in PSRecordComparer
                }

                foreach (string digit in digits) {
                    int i2 = str.IndexOf(digit, i);
                    if (i2 != i) {
                        split.Add(str.Substring(i, i2 - i));
                        i = i2;
                    }
                    split.Add(digit);
                    i += digit.Length;
                }
                if (i < str.Length)
                    split.Add(str.Substring(i, str.Length - i));
            }

            return split.ToArray();
        }

        public static implicit operator AlphaNumericString(string str) {
            return new AlphaNumericString(str);
        }

    } // end-of AlphaNumericString

    // Implements IComparer to be able to compare 2 strings - each composed of
    // number & non-digits. Logic as per http://forums.syncfusion.com/forums/p/17995/86355.aspx
    // NB : Reserved to PS implementation of Syncfusion Grid
    public sealed class PSRecordComparer : IComparer {
        public int Compare(object x, object y) {
            int iReturnValue = 0;

            string stringX = x as string;
            string stringY = y as string;

            if (stringX != null || stringY != null) {
                if (stringX == null)
                    iReturnValue = -1;
                else if (stringY == null)
                    iReturnValue = 1;
                else {
                    AlphaNumericString[] arrayX = AlphaNumericString.Split(stringX);
                    AlphaNumericString[] arrayY = AlphaNumericString.Split(stringY);

                    iReturnValue = arrayX.Length.CompareTo(arrayY.Length);
                    for (int i = 0, n = Math.Min(arrayX.Length, arrayY.Length) - 1; i <= n; i++) {
                        iReturnValue = arrayX[i].CompareTo(arrayY[i]);
                        if (iReturnValue != 0)
                            break;

                        if (i == n)
                            iReturnValue = arrayX.Length.CompareTo(arrayY.Length);
                    }
                }
            }

            return iReturnValue;
        }
    }
} // end-of namespace

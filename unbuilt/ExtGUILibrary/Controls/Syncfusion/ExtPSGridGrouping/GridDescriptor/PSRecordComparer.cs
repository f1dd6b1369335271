using System;
using System.Collections.Generic;
using System.Linq;


namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor
{
    public sealed class PSRecordComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compares two values as alphanumeric strings
        /// </summary>
        /// <param name="x">First parameter to be compared</param>
        /// <param name="y">Second parameter to be compared</param>
        /// <returns>Returns a negative value if x is less than y. Returns 0 if x equals y. Returns a positive value if x is greater than y.</returns>
        public int Compare(Object x, Object y)
        {
            int result = 0;
            // Adding nullity test 
            string sx = x as string;
            string sy = y as string;
            if (sx != null || sy != null)
            {
                if (sx == null) result = -1;
                else if (sy == null) result = 1;
                else
                {
                    AlphaNumericString[] syx = AlphaNumericString.Split(sx);
                    AlphaNumericString[] syy = AlphaNumericString.Split(sy);

                    for (int i = Math.Min(syx.Length, syy.Length) - 1, c = 0; c <= i; c++)
                    {
                        result = syx[c].CompareTo(syy[c]);
                        if (result != 0) break;

                        if (c == i) result = syx.Length.CompareTo(syy.Length);
                    }
                }
            }

            return result;
        }
    }
}

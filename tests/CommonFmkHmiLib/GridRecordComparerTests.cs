/*
 * Tests PSRecordComparer by sorting arrays and by calling Compare directly. The cases are texts
 * with embedded digit runs, wholly numeric texts including negative and decimal values, and null
 * or prefix inputs.
 */
using System;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor;
using Xunit;

namespace DriveDtm.Tests.CommonFmkHmiLib
{
    /// <summary>
    /// The grid sorts its text columns with PSRecordComparer: numbers inside the texts are compared as numbers.
    /// </summary>
    public class GridRecordComparerTests
    {
        [Fact]
        public void NumbersInsideTextsSortByValue()
        {
            // Under an ordinal comparison "STG_10" would come before "STG_2" because '1' < '2',
            // and "T_100" before "T_81". The expected order needs each digit run compared by
            // value.
            var ids = new[] { "STG_10_T_81", "STG_2_T_100", "STG_1_T_100", "STG_2_T_81", "STG_1_T_81", "STG_10_T_100" };

            Array.Sort(ids, new PSRecordComparer());

            Assert.Equal(new[] { "STG_1_T_81", "STG_1_T_100", "STG_2_T_81", "STG_2_T_100", "STG_10_T_81", "STG_10_T_100" }, ids);
        }

        [Fact]
        public void WhollyNumericTextsSortAsDecimalNumbers()
        {
            var values = new[] { "10", "1.3", "9", "-2", "1.2" };

            Array.Sort(values, new PSRecordComparer());

            // "-2" comes first and "10" comes after "9", which only happens when the whole text is
            // compared as a decimal number.
            Assert.Equal(new[] { "-2", "1.2", "1.3", "9", "10" }, values);
        }

        [Fact]
        public void MissingTextSortsFirstAndAShorterPrefixBeforeItsExtension()
        {
            var comparer = new PSRecordComparer();

            Assert.True(comparer.Compare(null, "A") < 0);
            Assert.True(comparer.Compare("A", null) > 0);
            Assert.Equal(0, comparer.Compare(null, null));
            // The two texts match over the whole of the shorter one, so the shorter text comes
            // first.
            Assert.True(comparer.Compare("STG_1_T", "STG_1_T_5") < 0);
        }
    }
}

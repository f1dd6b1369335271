/*
 * Builds two chained string tables. powerCollection maps twenty-two power values, "0.06" to
 * "37.00", to current strings, and currentCollection maps each of those strings to a code. For
 * example, "15.00" gives "26.4", which gives "TPRSx038".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerKw440VPhase3 : ReferenceManager
	{
		internal ReferenceMangerKw440VPhase3()
		{
			// Power keys keep two decimals, while currents drop trailing zeros ("1", "20"). A new
			// row needs the same current text in both tables, or its code cannot be reached from
			// its power value.
			powerCollection.Add("0.06", "0.18");
			powerCollection.Add("0.09", "0.27");
			powerCollection.Add("0.12", "0.4");
			powerCollection.Add("0.18", "0.55");
			powerCollection.Add("0.25", "0.77");
			powerCollection.Add("0.37", "1");
			powerCollection.Add("0.55", "1.4");
			powerCollection.Add("0.75", "1.7");
			powerCollection.Add("1.10", "2.4");
			powerCollection.Add("1.50", "3.3");
			powerCollection.Add("2.20", "4.5");
			powerCollection.Add("3.00", "5.9");
			powerCollection.Add("4.00", "7.7");
			powerCollection.Add("5.50", "10.5");
			powerCollection.Add("7.50", "14.1");
			powerCollection.Add("9.00", "16.5");
			powerCollection.Add("11.00", "20");
			powerCollection.Add("15.00", "26.4");
			powerCollection.Add("18.50", "31.8");
			powerCollection.Add("22.00", "37.3");
			powerCollection.Add("30.00", "50");
			powerCollection.Add("37.00", "60");

			// 0.18 to 7.7 give TPRSx009, 10.5 to 20 give TPRSx025, 26.4 and 31.8 give TPRSx038,
			// and 37.3 to 60 give TPRSx065. No entry maps to TPRSx080.
			currentCollection.Add("0.18", "TPRSx009");
			currentCollection.Add("0.27", "TPRSx009");
			currentCollection.Add("0.4", "TPRSx009");
			currentCollection.Add("0.55", "TPRSx009");
			currentCollection.Add("0.77", "TPRSx009");
			currentCollection.Add("1", "TPRSx009");
			currentCollection.Add("1.4", "TPRSx009");
			currentCollection.Add("1.7", "TPRSx009");
			currentCollection.Add("2.4", "TPRSx009");
			currentCollection.Add("3.3", "TPRSx009");
			currentCollection.Add("4.5", "TPRSx009");
			currentCollection.Add("5.9", "TPRSx009");
			currentCollection.Add("7.7", "TPRSx009");
			currentCollection.Add("10.5", "TPRSx025");
			currentCollection.Add("14.1", "TPRSx025");
			currentCollection.Add("16.5", "TPRSx025");
			currentCollection.Add("20", "TPRSx025");
			currentCollection.Add("26.4", "TPRSx038");
			currentCollection.Add("31.8", "TPRSx038");
			currentCollection.Add("37.3", "TPRSx065");
			currentCollection.Add("50", "TPRSx065");
			// The largest current here is 60, reached from power "37.00".
			currentCollection.Add("60", "TPRSx065");
		}
	}
}

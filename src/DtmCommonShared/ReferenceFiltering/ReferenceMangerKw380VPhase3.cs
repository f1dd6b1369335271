/*
 * Builds two chained string tables. powerCollection maps twenty-two power values, "0.06" to
 * "37.00", to current strings, and currentCollection maps each of those strings to a code. For
 * example, "4.00" gives "8.5", the last TPRSx009 entry, and "5.50" gives "11.5", the first
 * TPRSx025 entry.
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerKw380VPhase3 : ReferenceManager
	{
		internal ReferenceMangerKw380VPhase3()
		{
			// Power keys are two-decimal text ("1.10"), while current values drop trailing zeros.
			// Any new row must add its current string, spelled identically, to currentCollection
			// as well.
			powerCollection.Add("0.06", "0.2");
			powerCollection.Add("0.09", "0.3");
			powerCollection.Add("0.12", "0.44");
			powerCollection.Add("0.18", "0.6");
			powerCollection.Add("0.25", "0.85");
			powerCollection.Add("0.37", "1.1");
			powerCollection.Add("0.55", "1.5");
			powerCollection.Add("0.75", "1.9");
			powerCollection.Add("1.10", "2.7");
			powerCollection.Add("1.50", "3.6");
			powerCollection.Add("2.20", "4.9");
			powerCollection.Add("3.00", "6.5");
			powerCollection.Add("4.00", "8.5");
			powerCollection.Add("5.50", "11.5");
			powerCollection.Add("7.50", "15.5");
			powerCollection.Add("9.00", "18.1");
			powerCollection.Add("11.00", "22");
			powerCollection.Add("15.00", "29");
			powerCollection.Add("18.50", "35");
			powerCollection.Add("22.00", "41");
			powerCollection.Add("30.00", "55");
			powerCollection.Add("37.00", "66");

			// 0.2 to 8.5 give TPRSx009, 11.5 to 22 give TPRSx025, 29 gives TPRSx038, 35 to 55 give
			// TPRSx065, and 66 gives TPRSx080.
			currentCollection.Add("0.2", "TPRSx009");
			currentCollection.Add("0.3", "TPRSx009");
			currentCollection.Add("0.44", "TPRSx009");
			currentCollection.Add("0.6", "TPRSx009");
			currentCollection.Add("0.85", "TPRSx009");
			currentCollection.Add("1.1", "TPRSx009");
			currentCollection.Add("1.5", "TPRSx009");
			currentCollection.Add("1.9", "TPRSx009");
			currentCollection.Add("2.7", "TPRSx009");
			currentCollection.Add("3.6", "TPRSx009");
			currentCollection.Add("4.9", "TPRSx009");
			currentCollection.Add("6.5", "TPRSx009");
			currentCollection.Add("8.5", "TPRSx009");
			currentCollection.Add("11.5", "TPRSx025");
			currentCollection.Add("15.5", "TPRSx025");
			currentCollection.Add("18.1", "TPRSx025");
			currentCollection.Add("22", "TPRSx025");
			currentCollection.Add("29", "TPRSx038");
			currentCollection.Add("35", "TPRSx065");
			currentCollection.Add("41", "TPRSx065");
			currentCollection.Add("55", "TPRSx065");
			// This is the largest entry; no row covers a current above 66.
			currentCollection.Add("66", "TPRSx080");
		}
	}
}

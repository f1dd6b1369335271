/*
 * Builds two chained string tables. powerCollection maps a power value to a current value, and
 * currentCollection maps that current value to a code, so "0.75" gives "3.3", which gives
 * "TPRSx009".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceManger230VPhase3 : ReferenceManager
	{
		internal ReferenceManger230VPhase3()
		{
			// Power keys keep two decimals ("1.10"), but current strings drop trailing zeros
			// ("1"). A new row must reuse the exact current text as its currentCollection key, or
			// the two tables no longer line up.
			powerCollection.Add("0.06", "0.35");
			powerCollection.Add("0.09", "0.52");
			powerCollection.Add("0.12", "0.7");
			powerCollection.Add("0.18", "1");
			powerCollection.Add("0.25", "1.5");
			powerCollection.Add("0.37", "1.9");
			powerCollection.Add("0.55", "2.6");
			powerCollection.Add("0.75", "3.3");
			powerCollection.Add("1.10", "4.7");
			powerCollection.Add("1.50", "6.3");
			powerCollection.Add("2.20", "8.5");
			powerCollection.Add("3.00", "11.3");
			powerCollection.Add("4.00", "15");
			powerCollection.Add("5.50", "20");
			powerCollection.Add("7.50", "27");
			powerCollection.Add("9.00", "32");
			powerCollection.Add("11.00", "38");
			powerCollection.Add("15.00", "51");
			powerCollection.Add("18.50", "61");
			powerCollection.Add("22.00", "72");

			// Codes step up with current: 0.35 to 8.5 give TPRSx009, 11.3 to 20 give TPRSx025, 27
			// and 32 give TPRSx038, 38 to 61 give TPRSx065, and 72 gives TPRSx080.
			currentCollection.Add("0.35", "TPRSx009");
			currentCollection.Add("0.52", "TPRSx009");
			currentCollection.Add("0.7", "TPRSx009");
			currentCollection.Add("1", "TPRSx009");
			currentCollection.Add("1.5", "TPRSx009");
			currentCollection.Add("1.9", "TPRSx009");
			currentCollection.Add("2.6", "TPRSx009");
			currentCollection.Add("3.3", "TPRSx009");
			currentCollection.Add("4.7", "TPRSx009");
			currentCollection.Add("6.3", "TPRSx009");
			currentCollection.Add("8.5", "TPRSx009");
			currentCollection.Add("11.3", "TPRSx025");
			currentCollection.Add("15", "TPRSx025");
			currentCollection.Add("20", "TPRSx025");
			currentCollection.Add("27", "TPRSx038");
			currentCollection.Add("32", "TPRSx038");
			currentCollection.Add("38", "TPRSx065");
			currentCollection.Add("51", "TPRSx065");
			currentCollection.Add("61", "TPRSx065");
			currentCollection.Add("72", "TPRSx080");
		}
	}
}

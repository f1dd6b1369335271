/*
 * Fills powerCollection with fourteen power-to-current pairs, and currentCollection with a code
 * for each of those current strings. The second table's keys repeat the first table's values, so
 * "7.50" gives "11", which gives "TPRSx025".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerHp480VPhase3 : ReferenceManager
	{
		internal ReferenceMangerHp480VPhase3()
		{
			// Power keys are two-decimal strings ("0.50"), while currents drop trailing zeros
			// ("3", "11"). A new row must keep the current text identical in both tables.
			powerCollection.Add("0.50", "1.1");
			powerCollection.Add("0.75", "1.6");
			powerCollection.Add("1.00", "2.1");
			powerCollection.Add("1.50", "3");
			powerCollection.Add("2.00", "3.4");
			powerCollection.Add("3.00", "4.8");
			powerCollection.Add("5.00", "7.6");
			powerCollection.Add("7.50", "11");
			powerCollection.Add("10.00", "14");
			powerCollection.Add("15.00", "21");
			powerCollection.Add("20.00", "27");
			powerCollection.Add("25.00", "34");
			powerCollection.Add("30.00", "40");
			powerCollection.Add("40.00", "52");

			// 1.1 to 7.6 give TPRSx009, 11 to 21 give TPRSx025, 27 gives TPRSx038, and 34 to 52
			// give TPRSx065.
			currentCollection.Add("1.1", "TPRSx009");
			currentCollection.Add("1.6", "TPRSx009");
			currentCollection.Add("2.1", "TPRSx009");
			currentCollection.Add("3", "TPRSx009");
			currentCollection.Add("3.4", "TPRSx009");
			currentCollection.Add("4.8", "TPRSx009");
			currentCollection.Add("7.6", "TPRSx009");
			currentCollection.Add("11", "TPRSx025");
			currentCollection.Add("14", "TPRSx025");
			currentCollection.Add("21", "TPRSx025");
			currentCollection.Add("27", "TPRSx038");
			currentCollection.Add("34", "TPRSx065");
			currentCollection.Add("40", "TPRSx065");
			currentCollection.Add("52", "TPRSx065");
		}
	}
}

/*
 * Fills powerCollection with eleven power-to-current pairs starting at "0.50", and
 * currentCollection with a code keyed by each of those current strings. For example, "5.00" gives
 * "16.7", which gives "TPRSx025".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerHp208VPhase3 : ReferenceManager
	{
		internal ReferenceMangerHp208VPhase3()
		{
			powerCollection.Add("0.50", "2.4");
			powerCollection.Add("0.75", "3.5");
			powerCollection.Add("1.00", "4.6");
			powerCollection.Add("1.50", "6.6");
			powerCollection.Add("2.00", "7.5");
			powerCollection.Add("3.00", "10.6");
			powerCollection.Add("5.00", "16.7");
			powerCollection.Add("7.50", "24.2");
			powerCollection.Add("10.00", "30.8");
			powerCollection.Add("15.00", "46.2");
			powerCollection.Add("20.00", "59.4");

			// 2.4 to 7.5 map to TPRSx009, 10.6 to 24.2 map to TPRSx025, and 30.8 to 59.4 map to
			// TPRSx065.
			currentCollection.Add("2.4", "TPRSx009");
			currentCollection.Add("3.5", "TPRSx009");
			currentCollection.Add("4.6", "TPRSx009");
			currentCollection.Add("6.6", "TPRSx009");
			currentCollection.Add("7.5", "TPRSx009");
			currentCollection.Add("10.6", "TPRSx025");
			currentCollection.Add("16.7", "TPRSx025");
			currentCollection.Add("24.2", "TPRSx025");
			currentCollection.Add("30.8", "TPRSx065");
			currentCollection.Add("46.2", "TPRSx065");
			currentCollection.Add("59.4", "TPRSx065");
		}
	}
}

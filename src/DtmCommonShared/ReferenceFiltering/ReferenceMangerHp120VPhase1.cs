/*
 * Fills powerCollection with eleven power-to-current pairs, and currentCollection with a code for
 * each of those current strings. For example, "1.00" gives "16", which gives "TPRSx025".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerHp120VPhase1 : ReferenceManager
	{
		internal ReferenceMangerHp120VPhase1()
		{
			powerCollection.Add("0.13", "3.5");
			powerCollection.Add("0.17", "4.4");
			powerCollection.Add("0.25", "5.8");
			powerCollection.Add("0.33", "7.2");
			powerCollection.Add("0.50", "9.8");
			powerCollection.Add("0.75", "13.8");
			powerCollection.Add("1.00", "16");
			powerCollection.Add("1.50", "20");
			powerCollection.Add("2.00", "24");
			powerCollection.Add("3.00", "34");
			powerCollection.Add("5.00", "56");

			// 3.5 to 7.2 give TPRSx009, 9.8 to 24 give TPRSx025, and 34 and 56 give TPRSx065; no
			// row maps to TPRSx038.
			currentCollection.Add("3.5", "TPRSx009");
			currentCollection.Add("4.4", "TPRSx009");
			currentCollection.Add("5.8", "TPRSx009");
			currentCollection.Add("7.2", "TPRSx009");
			currentCollection.Add("9.8", "TPRSx025");
			currentCollection.Add("13.8", "TPRSx025");
			currentCollection.Add("16", "TPRSx025");
			currentCollection.Add("20", "TPRSx025");
			currentCollection.Add("24", "TPRSx025");
			currentCollection.Add("34", "TPRSx065");
			currentCollection.Add("56", "TPRSx065");
		}
	}
}

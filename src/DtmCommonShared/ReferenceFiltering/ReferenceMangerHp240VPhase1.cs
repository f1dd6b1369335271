/*
 * Fills powerCollection with ten power-to-current pairs, and currentCollection with a code for
 * each of those current strings. For example, "3.00" leads to "17", which leads to "TPRSx025".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerHp240VPhase1 : ReferenceManager
	{
		internal ReferenceMangerHp240VPhase1()
		{
			powerCollection.Add("0.17", "2.2");
			powerCollection.Add("0.33", "3.6");
			powerCollection.Add("0.50", "4.9");
			powerCollection.Add("1.00", "8");
			powerCollection.Add("1.50", "10");
			powerCollection.Add("2.00", "12");
			powerCollection.Add("3.00", "17");
			powerCollection.Add("5.00", "28");
			powerCollection.Add("7.50", "40");
			powerCollection.Add("10.00", "50");

			// 2.2 to 8 give TPRSx009, 10 to 28 give TPRSx025, and 40 and 50 give TPRSx065.
			currentCollection.Add("2.2", "TPRSx009");
			currentCollection.Add("3.6", "TPRSx009");
			currentCollection.Add("4.9", "TPRSx009");
			currentCollection.Add("8", "TPRSx009");
			currentCollection.Add("10", "TPRSx025");
			currentCollection.Add("12", "TPRSx025");
			currentCollection.Add("17", "TPRSx025");
			currentCollection.Add("28", "TPRSx025");
			currentCollection.Add("40", "TPRSx065");
			currentCollection.Add("50", "TPRSx065");
		}
	}
}

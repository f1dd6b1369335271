/*
 * Fills powerCollection with eleven power-to-current pairs, and currentCollection with a code for
 * each of those current strings. For example, "10.00" gives "28", the only current mapped to
 * "TPRSx038".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerHp240VPhase3 : ReferenceManager
	{
		internal ReferenceMangerHp240VPhase3()
		{
			powerCollection.Add("0.50", "2.2");
			powerCollection.Add("0.75", "3.2");
			powerCollection.Add("1.00", "4.2");
			powerCollection.Add("1.50", "6");
			powerCollection.Add("2.00", "6.8");
			powerCollection.Add("3.00", "9.6");
			powerCollection.Add("5.00", "15.2");
			powerCollection.Add("7.50", "22");
			powerCollection.Add("10.00", "28");
			powerCollection.Add("15.00", "42");
			powerCollection.Add("20.00", "54");

			// 2.2 to 6.8 give TPRSx009, 9.6 to 22 give TPRSx025, 28 gives TPRSx038, and 42 and 54
			// give TPRSx065. The keys here repeat the power table's values text for text.
			currentCollection.Add("2.2", "TPRSx009");
			currentCollection.Add("3.2", "TPRSx009");
			currentCollection.Add("4.2", "TPRSx009");
			currentCollection.Add("6", "TPRSx009");
			currentCollection.Add("6.8", "TPRSx009");
			currentCollection.Add("9.6", "TPRSx025");
			currentCollection.Add("15.2", "TPRSx025");
			currentCollection.Add("22", "TPRSx025");
			currentCollection.Add("28", "TPRSx038");
			currentCollection.Add("42", "TPRSx065");
			currentCollection.Add("54", "TPRSx065");
		}
	}
}

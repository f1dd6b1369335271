/*
 * Fills powerCollection with fifteen power-to-current pairs, from "0.50" to "50.00", and
 * currentCollection with a code keyed by each of those current strings. For example, "10.00" gives
 * "11", which gives "TPRSx025".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerHp600VPhase3 : ReferenceManager
	{
		internal ReferenceMangerHp600VPhase3()
		{
			powerCollection.Add("0.50", "0.9");
			powerCollection.Add("0.75", "1.3");
			powerCollection.Add("1.00", "1.7");
			powerCollection.Add("1.50", "2.4");
			powerCollection.Add("2.00", "2.7");
			powerCollection.Add("3.00", "3.9");
			powerCollection.Add("5.00", "6.1");
			powerCollection.Add("7.50", "9");
			powerCollection.Add("10.00", "11");
			powerCollection.Add("15.00", "17");
			powerCollection.Add("20.00", "22");
			powerCollection.Add("25.00", "27");
			powerCollection.Add("30.00", "32");
			powerCollection.Add("40.00", "41");
			powerCollection.Add("50.00", "52");

			// 0.9 to 9 give TPRSx009, 11 to 22 give TPRSx025, 27 gives TPRSx038, and 32 to 52 give
			// TPRSx065. Keys must match the power table's current text exactly.
			currentCollection.Add("0.9", "TPRSx009");
			currentCollection.Add("1.3", "TPRSx009");
			currentCollection.Add("1.7", "TPRSx009");
			currentCollection.Add("2.4", "TPRSx009");
			currentCollection.Add("2.7", "TPRSx009");
			currentCollection.Add("3.9", "TPRSx009");
			currentCollection.Add("6.1", "TPRSx009");
			currentCollection.Add("9", "TPRSx009");
			currentCollection.Add("11", "TPRSx025");
			currentCollection.Add("17", "TPRSx025");
			currentCollection.Add("22", "TPRSx025");
			// Power "25.00" gives "27", the only current here mapped to TPRSx038.
			currentCollection.Add("27", "TPRSx038");
			currentCollection.Add("32", "TPRSx065");
			currentCollection.Add("41", "TPRSx065");
			currentCollection.Add("52", "TPRSx065");
		}
	}
}

/*
 * Fills powerCollection with seventeen power-to-current pairs starting at "0.37", and
 * currentCollection with a code keyed by each of those current strings. For example, "5.50" gives
 * "9.2", which gives "TPRSx009".
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerKw500VPhase3 : ReferenceManager
	{
		internal ReferenceMangerKw500VPhase3()
		{
			// Power keys are two-decimal text, while currents keep only the digits they need
			// ("0.88", "23"). A new row must match its current text across both tables.
			powerCollection.Add("0.37", "0.88");
			powerCollection.Add("0.55", "1.2");
			powerCollection.Add("0.75", "1.5");
			powerCollection.Add("1.10", "2.2");
			powerCollection.Add("1.50", "2.9");
			powerCollection.Add("2.20", "3.9");
			powerCollection.Add("3.00", "5.2");
			powerCollection.Add("4.00", "6.8");
			powerCollection.Add("5.50", "9.2");
			powerCollection.Add("7.50", "12.4");
			powerCollection.Add("9.00", "13.9");
			powerCollection.Add("11.00", "17.6");
			powerCollection.Add("15.00", "23");
			powerCollection.Add("18.50", "28");
			powerCollection.Add("22.00", "33");
			powerCollection.Add("30.00", "44");
			powerCollection.Add("37.00", "53");

			// 0.88 to 9.2 give TPRSx009, 12.4 to 23 give TPRSx025, 28 gives TPRSx038, and 33 to 53
			// give TPRSx065.
			currentCollection.Add("0.88", "TPRSx009");
			currentCollection.Add("1.2", "TPRSx009");
			currentCollection.Add("1.5", "TPRSx009");
			currentCollection.Add("2.2", "TPRSx009");
			currentCollection.Add("2.9", "TPRSx009");
			currentCollection.Add("3.9", "TPRSx009");
			currentCollection.Add("5.2", "TPRSx009");
			currentCollection.Add("6.8", "TPRSx009");
			currentCollection.Add("9.2", "TPRSx009");
			currentCollection.Add("12.4", "TPRSx025");
			currentCollection.Add("13.9", "TPRSx025");
			currentCollection.Add("17.6", "TPRSx025");
			currentCollection.Add("23", "TPRSx025");
			currentCollection.Add("28", "TPRSx038");
			currentCollection.Add("33", "TPRSx065");
			currentCollection.Add("44", "TPRSx065");
			currentCollection.Add("53", "TPRSx065");
		}
	}
}

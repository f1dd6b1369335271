/*
 * Holds the same seventeen power-to-current pairs as ReferenceMangerKw690VPhase3, plus a code for
 * each current string; only the codes differ.
 */
namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceMangerKw690VPhase3T2 : ReferenceManager
	{
		internal ReferenceMangerKw690VPhase3T2()
		{
			// The power rows are identical to ReferenceMangerKw690VPhase3, from "0.37" to "0.64"
			// through "37.00" to "39". Each current must match a currentCollection key text for
			// text.
			powerCollection.Add("0.37", "0.64");
			powerCollection.Add("0.55", "0.87");
			powerCollection.Add("0.75", "1.1");
			powerCollection.Add("1.10", "1.6");
			powerCollection.Add("1.50", "2.1");
			powerCollection.Add("2.20", "2.8");
			powerCollection.Add("3.00", "3.8");
			powerCollection.Add("4.00", "4.9");
			powerCollection.Add("5.50", "6.7");
			powerCollection.Add("7.50", "8.9");
			powerCollection.Add("9.00", "10.5");
			powerCollection.Add("11.00", "12.8");
			powerCollection.Add("15.00", "17");
			powerCollection.Add("18.50", "21");
			powerCollection.Add("22.00", "24");
			powerCollection.Add("30.00", "32");
			powerCollection.Add("37.00", "39");

			// TPRSx025 begins at 2.8 rather than 8.9. So 0.64 to 2.1 give TPRSx009, 2.8 to 17 give
			// TPRSx025, 21 gives TPRSx038, and 24 to 39 give TPRSx065.
			currentCollection.Add("0.64", "TPRSx009");
			currentCollection.Add("0.87", "TPRSx009");
			currentCollection.Add("1.1", "TPRSx009");
			currentCollection.Add("1.6", "TPRSx009");
			currentCollection.Add("2.1", "TPRSx009");
			// Power "2.20" gives "2.8", which yields TPRSx025 here but TPRSx009 in the non-T2
			// table.
			currentCollection.Add("2.8", "TPRSx025");
			currentCollection.Add("3.8", "TPRSx025");
			currentCollection.Add("4.9", "TPRSx025");
			currentCollection.Add("6.7", "TPRSx025");
			currentCollection.Add("8.9", "TPRSx025");
			currentCollection.Add("10.5", "TPRSx025");
			currentCollection.Add("12.8", "TPRSx025");
			currentCollection.Add("17", "TPRSx025");
			currentCollection.Add("21", "TPRSx038");
			currentCollection.Add("24", "TPRSx065");
			currentCollection.Add("32", "TPRSx065");
			currentCollection.Add("39", "TPRSx065");
		}
	}
}

/*
 * Returns a reference string for a motor power and current. The constructor fills the inherited
 * power and current tables, and GetReference uses the power only as a gate before resolving the
 * current against the current table.
 */
using System.Globalization;
using System.Linq;

namespace DtmCommonShared.ReferenceFiltering
{
	class ReferenceManger230VPhase1 : ReferenceManager
	{
		internal ReferenceManger230VPhase1()
		{
			// Each power key is paired with a current string that also appears as a key in
			// currentCollection below.
			powerCollection.Add("0.12", "1.7");
			powerCollection.Add("0.18", "2.1");
			powerCollection.Add("0.25", "2.6");
			powerCollection.Add("0.37", "3.6");
			powerCollection.Add("0.75", "6.7");
			powerCollection.Add("1.10", "9");
			powerCollection.Add("1.50", "12");
			powerCollection.Add("2.20", "17");
			powerCollection.Add("3.70", "25");
			powerCollection.Add("4.00", "27");
			powerCollection.Add("5.50", "39");
			powerCollection.Add("7.50", "50");

			currentCollection.Add("1.7", "TPRSx009");
			currentCollection.Add("2.1", "TPRSx009");
			currentCollection.Add("2.6", "TPRSx009");
			currentCollection.Add("3.6", "TPRSx009");
			currentCollection.Add("6.7", "TPRSx009");
			currentCollection.Add("9", "TPRSx009");
			currentCollection.Add("12", "TPRSx025");
			currentCollection.Add("17", "TPRSx025");
			currentCollection.Add("25", "TPRSx038");
			currentCollection.Add("27", "TPRSx038");
			currentCollection.Add("39", "TPRSx065");
			currentCollection.Add("50", "TPRSx065");
		}

		internal string GetReference(string power, string current)
		{
			string motorReferenceNumber = string.Empty;
			// The power's paired current is never read. An unknown power, or a null or empty
			// current, leaves the result empty.
			if (powerCollection.ContainsKey(power) && (!string.IsNullOrEmpty(current)))
			{
				if (currentCollection.ContainsKey(current))
				{
					motorReferenceNumber = currentCollection[current];
				}
				else
				{
					double currentValue = 0;
					if (double.TryParse(current, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out currentValue))
					{
						// Takes the first key in enumeration order whose value exceeds the input.
						// If keys enumerate as added, 10 picks "12" (TPRSx025), while 60 finds
						// none and the result stays empty.
						var currentMatchingValue = currentCollection.Keys.ToList().FirstOrDefault(cValue => double.Parse(cValue, CultureInfo.InvariantCulture) > currentValue);
						if (currentMatchingValue != null)
						{
							motorReferenceNumber = currentCollection[currentMatchingValue];
						}
					}
				}
			}
			return motorReferenceNumber;
		}
	}
}

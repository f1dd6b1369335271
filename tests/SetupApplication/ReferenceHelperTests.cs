using System.Globalization;
using System.Threading;
using DtmCommonShared.ReferenceFiltering;
using Xunit;

namespace DriveDtm.Tests.SetupApplication
{
    /// <summary>
    /// The motor current and the starter reference of an avatar's power rating, as the avatar info presenter (016) asks them.
    /// </summary>
    public class ReferenceHelperTests
    {
        [Fact]
        public void ADeratedCurrentGetsTheNextReferenceUnderACommaDecimalCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string productCode;
                // A 0.75 kW single-phase 230 V motor (6.7 A), derated by 1.5: 10.05 A, beyond TPRSx009's 9 A.
                string current = new ReferenceHelper { DeratingMultiplier = 1.5 }.GetReferenceandCurrent("Coordination Type 1", "Single Phase", "230", "0.75", "kW", out productCode);

                Assert.Equal("6.7", current);
                Assert.Equal("TPRSx025", productCode);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

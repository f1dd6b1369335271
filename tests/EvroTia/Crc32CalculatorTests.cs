/*
 * Checks the CRC-32 helper against the standard check value of the ASCII digits one to nine, and
 * checks that empty and null input give zero.
 */
using System.Text;
using EvroTia;
using Xunit;

namespace DriveDtm.Tests.EvroTia
{
    public class Crc32CalculatorTests
    {
        [Fact]
        public void CheckValueOfTheStandardBufferIsTheCrc32OfIt()
        {
            Assert.Equal(0xCBF43926u, Crc32Calculator.GetCrc32(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void EmptyOrMissingDataGivesZero()
        {
            Assert.Equal(0u, Crc32Calculator.GetCrc32(new byte[0]));
            Assert.Equal(0u, Crc32Calculator.GetCrc32(null));
        }
    }
}

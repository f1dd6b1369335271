/*
 * Tests for null or whitespace-only text by trimming it.
 */
namespace EthernetIpEdsManager.EdsModel.Helpers
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(string value)
        {
            return value == null || value.Trim().Length == 0;
        }
    }
}

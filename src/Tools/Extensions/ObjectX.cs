using System;

namespace Tools.Extensions
{
    /// <summary>
    /// Parsing of loosely typed values: a missing value (null or DBNull) reads as an empty string (NaE)
    /// or as zero (NaZ)
    /// </summary>
    public static class ObjectX
    {
        public static string ParseNaE(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        public static int ParseNaZ(object value)
        {
            int result;
            if (value == null || value == DBNull.Value || !int.TryParse(value.ToString(), out result))
            {
                return 0;
            }
            return result;
        }
    }
}

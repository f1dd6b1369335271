/*
 * Parses text as a double with the invariant culture and number styles, giving 0 when parsing
 * fails.
 */
namespace ScopeGUI
{
    using System.Globalization;

    public static class ExtensionMethods
    {

        public static double ToDouble(this string value)
        {
            double i;
            double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out i);
            return i;
        }
    }
}

/*
 * Adds a string extension that parses HTML color notation into a Color.
 */
using System.Drawing;

namespace DeviceView.TabsPanel
{
    public static class ExtentionMethods
    {
        public static Color HexToColor(this string color)
        {
            return ColorTranslator.FromHtml(color);
        }
    }
}

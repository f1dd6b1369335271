using System;
using System.Drawing;

namespace GUILibrary.Controls.Common
{
    /// <summary>
    /// Color helpers of the drawn controls.
    /// </summary>
    public static class ColorUtils
    {
        /// <summary>
        /// Returns the color at the given brightness percent (0 to 200): 100 keeps the color,
        /// below 100 blends it towards black, above 100 towards white. The alpha channel is kept.
        /// </summary>
        public static Color StepColor(Color color, int percent)
        {
            if (percent == 100)
            {
                return color;
            }
            percent = Math.Max(0, Math.Min(200, percent));
            double target = percent < 100 ? 0.0 : 255.0;
            double weight = Math.Abs(percent - 100) / 100.0;
            return Color.FromArgb(
                color.A,
                (int)Math.Round(color.R + (target - color.R) * weight),
                (int)Math.Round(color.G + (target - color.G) * weight),
                (int)Math.Round(color.B + (target - color.B) * weight));
        }
    }
}

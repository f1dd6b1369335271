/*
 * Holds the default look of a tab panel as settable properties: colors as "#RRGGBB" hex strings,
 * pixel-sized fonts, padding, border widths and header shape numbers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.TabsPanel
{
    internal class TabSettings
    {
        public string Design { get; set; } = "V1";
        public string BackColor { get; set; } = "#FFFFFF";
        public string TabBackColor { get; set; } = "#87D300";
        public string TabForeColor { get; set; } = "#FFFFFF";
        public string TabPageBackColor { get; set; } = "#FFFFFF";
        public Padding TabPagePadding { get; set; } = new Padding(0, 0, 0, 0);
        /// <summary>
        /// GraphicsUnit.Pixel makes the size 14 count in pixels, not points.
        /// </summary>
        public Font TabFont { get; set; } = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);
        public Font SelectedTabFont { get; set; } = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
        public string SelectedTabForeColor { get; set; } = "#FFFFFF";
        public string SelectedTabBackColor { get; set; } = "#3DCD58";
        /// <summary>
        /// The disabled font and colors default to the same values as the normal, unselected tab,
        /// so disabled tabs look alike until these are changed.
        /// </summary>
        public Font DisabledTabFont { get; set; } = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);
        public string DisbaledTabForeColor { get; set; } = "#FFFFFF";
        public string DisbaledTabBackColor { get; set; } = "#87D300";
        public string TabBorderColor { get; set; } = "#3DCD58";
        public float TabBorderWidth { get; set; } = 1;
        public float TabHeaderBorderWidth { get; set; } = 1;
        public int TabHeaderCurve { get; set; } = 8;
        public int TabHeaderGap { get; set; } = 5;
    }
}

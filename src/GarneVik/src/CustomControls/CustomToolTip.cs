using System.ComponentModel;
using System.Windows.Forms;

namespace GarneVik.src.CustomControls
{
    /// <summary>
    /// A tool tip that, when owner drawn, draws its own background, border and text.
    /// </summary>
    public class CustomToolTip : ToolTip
    {
        public CustomToolTip(IContainer components)
            : base(components)
        {
            this.Draw += CustomToolTip_Draw;
        }

        private void CustomToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText(TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.WordBreak);
        }
    }
}

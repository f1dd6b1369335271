/*
 * Draws a disabled label's text in its own ForeColor with TextRenderer rather than letting the
 * base Label draw it, and maps TextAlign to text flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarneVik.CustomControls
{
    public class DisabledLabel : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Enabled)
            {
                base.OnPaint(e);
                return;
            }

            // Only text is drawn here; no background or image.
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, GetTextFormatFlags());
        }

        private TextFormatFlags GetTextFormatFlags()
        {
            // Any alignment besides MiddleRight or MiddleCenter, such as TopRight, ends up
            // left-aligned and vertically centred.
            TextFormatFlags flags = TextFormatFlags.VerticalCenter; 
            if (this.TextAlign == ContentAlignment.MiddleRight)
            {
                flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
            }else if(this.TextAlign == ContentAlignment.MiddleCenter)
            {
                flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            }

            return flags;
        }
    }
}

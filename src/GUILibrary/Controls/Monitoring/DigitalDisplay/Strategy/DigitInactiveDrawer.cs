/*
 * Produces a bitmap with no segments listed as active, through the same inherited DrawCustom that
 * the other drawers use.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitInactiveDrawer : DefaultDigitDrawer
    {
        public DigitInactiveDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawInactiveState();
        }

        public Bitmap DrawInactiveState()
        {
            // Passes null, not an empty list, in place of the active segments.
            return this.DrawCustom(null);
        }
    }
}

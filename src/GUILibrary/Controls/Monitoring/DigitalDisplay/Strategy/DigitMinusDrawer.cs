/*
 * Produces the bitmap for a minus sign by handing a one-element segment list to the inherited
 * DrawCustom; all settings go straight to DefaultDigitDrawer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitMinusDrawer : DefaultDigitDrawer
    {
        public DigitMinusDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawMinusSign();
        }

        public Bitmap DrawMinusSign()
        {
            // The list holds only the letter G, so every letter from A to F is left out.
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }

    }
}

/*
 * Produces the bitmap for a five by passing segment letters to the inherited DrawCustom; GetBitmap
 * delegates to a private builder, and settings pass through to DefaultDigitDrawer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitFiveDrawer : DefaultDigitDrawer
    {
        public DigitFiveDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }
        public override Bitmap GetBitmap()
        {
            return DrawFIVE();
        }

        private Bitmap DrawFIVE()
        {
            // Five letters go in, A, C, D, F and G, which leaves B and E out of the full set of
            // seven.
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("C");
            activeSegment.Add("D");
            activeSegment.Add("F");
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }
    }
}

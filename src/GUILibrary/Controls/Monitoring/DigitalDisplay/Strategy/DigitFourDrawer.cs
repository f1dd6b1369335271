/*
 * Produces the bitmap for a four through the inherited DrawCustom, with the constructor handing
 * every drawing setting to DefaultDigitDrawer unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitFourDrawer : DefaultDigitDrawer
    {
        public DigitFourDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawFOUR();
        }

        private Bitmap DrawFOUR()
        {
            // Only four letters are listed, B, C, F and G; A, D and E stay out, and a fresh list
            // is built on each call.
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("B");
            activeSegment.Add("C");
            activeSegment.Add("F");
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }
    }
}

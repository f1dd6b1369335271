/*
 * Produces a bitmap for the error state by passing five segment letters to the inherited
 * DrawCustom; every construction setting goes unchanged to DefaultDigitDrawer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitErrorDrawer : DefaultDigitDrawer
    {

        public DigitErrorDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }
        public override Bitmap GetBitmap()
        {
            return DrawERROR();
        }

        public Bitmap DrawERROR()
        {
            // Lists A, D, E, F and G; leaving out B and C is what separates this set from the
            // eight drawer's full list of seven.
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("D");
            activeSegment.Add("E");
            activeSegment.Add("F");
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }
    }
}

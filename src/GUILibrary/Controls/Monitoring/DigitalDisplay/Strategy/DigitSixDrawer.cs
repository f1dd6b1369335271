using System;
using System.Collections.Generic;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitSixDrawer : DefaultDigitDrawer
    {
        public DigitSixDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawSIX();
        }

        private Bitmap DrawSIX()
        {
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("C");
            activeSegment.Add("D");
            activeSegment.Add("E");
            activeSegment.Add("F");
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }
    }
}

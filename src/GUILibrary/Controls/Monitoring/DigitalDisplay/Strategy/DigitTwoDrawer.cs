using System;
using System.Collections.Generic;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitTwoDrawer : DefaultDigitDrawer
    {
        public DigitTwoDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawTWO();
        }

        private Bitmap DrawTWO()
        {
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("B");
            activeSegment.Add("D");
            activeSegment.Add("E");
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitThreeDrawer : DefaultDigitDrawer
    {
        public DigitThreeDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawTHREE();
        }

        private Bitmap DrawTHREE()
        {
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("B");
            activeSegment.Add("C");
            activeSegment.Add("D");
            activeSegment.Add("G");
            return this.DrawCustom(activeSegment);
        }
    }
}

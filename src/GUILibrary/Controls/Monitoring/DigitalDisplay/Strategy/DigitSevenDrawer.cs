using System;
using System.Collections.Generic;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitSevenDrawer : DefaultDigitDrawer
    {
        public DigitSevenDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawSEVEN();
        }

        private Bitmap DrawSEVEN()
        {
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("B");
            activeSegment.Add("C");
            return this.DrawCustom(activeSegment);
        }
    }
}

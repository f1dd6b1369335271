using System;
using System.Collections.Generic;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitZeroDrawer : DefaultDigitDrawer
    {
        public DigitZeroDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawZERO();
        }

        private Bitmap DrawZERO()
        {
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("A");
            activeSegment.Add("B");
            activeSegment.Add("C");
            activeSegment.Add("D");
            activeSegment.Add("E");
            activeSegment.Add("F");
            return this.DrawCustom(activeSegment);
        }
    }
}

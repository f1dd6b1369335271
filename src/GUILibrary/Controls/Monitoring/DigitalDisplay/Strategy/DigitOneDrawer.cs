using System;
using System.Collections.Generic;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    public class DigitOneDrawer : DefaultDigitDrawer
    {
        public DigitOneDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
            : base(segmentThickness, segmentInactiveAlpha, segmentSpaceWidth, drawMode, segmentColor)
        {
        }

        public override Bitmap GetBitmap()
        {
            return DrawONE();
        }

        private Bitmap DrawONE()
        {
            IList<String> activeSegment = new List<String>();
            activeSegment.Add("B");
            activeSegment.Add("C");
            return this.DrawCustom(activeSegment);
        }
    }
}

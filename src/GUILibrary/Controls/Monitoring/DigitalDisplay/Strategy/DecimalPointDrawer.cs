using System;
using System.Drawing;

namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    /// <summary>
    /// Draws the zone between two digits: a decimal point, lit or not.
    /// </summary>
    public class DecimalPointDrawer : Drawer
    {
        private readonly bool drawActiveDecimalPoint;
        private readonly int segmentThickness;
        private readonly int alpha;
        private readonly int spaceWidth;
        private readonly DrawDigitMode drawMode;

        public DecimalPointDrawer(bool drawActiveDecimalPoint, int segmentThickness, int alpha, int spaceWidth, DrawDigitMode drawMode, Color color)
        {
            this.drawActiveDecimalPoint = drawActiveDecimalPoint;
            this.segmentThickness = segmentThickness;
            this.alpha = alpha;
            this.spaceWidth = spaceWidth;
            this.drawMode = drawMode;
            this.foreColor = color;
        }

        public override Bitmap GetBitmap()
        {
            if (this.drawingZone.Width <= 0 || this.drawingZone.Height <= 0)
            {
                return new Bitmap(10, 10);
            }
            Bitmap bitmap = new Bitmap(this.drawingZone.Width, this.drawingZone.Height);
            int side = Math.Max(1, Math.Min(this.segmentThickness, this.drawingZone.Width) - 1);
            Rectangle point = new Rectangle((this.drawingZone.Width - side) / 2, this.drawingZone.Height - side - 1, side, side);
            Color color = this.drawActiveDecimalPoint ? this.foreColor : Color.FromArgb(this.alpha, this.foreColor);
            using (Graphics gr = Graphics.FromImage(bitmap))
            {
                switch (drawMode)
                {
                    case DrawDigitMode.DrawOnlyBorder:
                        using (Pen pen = new Pen(color))
                        {
                            gr.DrawRectangle(pen, point);
                        }
                        break;
                    case DrawDigitMode.FillOnlyBackground:
                        using (Brush brush = new SolidBrush(color))
                        {
                            gr.FillRectangle(brush, point);
                        }
                        break;
                }
            }
            return bitmap;
        }
    }
}

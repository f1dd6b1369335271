using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// A vertical bar filled from the bottom up to its value, green below the warning threshold,
    /// orange from it and red from the error threshold, with captions for the minimum, middle and maximum.
    /// </summary>
    public class CustomVerticalProgressBarPanel : Panel
    {
        private int value;
        private int minValue;
        private int maxValue = 100;
        private int thresholdWarningValue = 100;
        private int thresholdErrorValue = 100;
        private string minValueText = string.Empty;
        private string midValueText = string.Empty;
        private string maxValueText = string.Empty;

        public CustomVerticalProgressBarPanel()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public int Value { get { return value; } set { this.value = value; Invalidate(); } }
        public int MinValue { get { return minValue; } set { minValue = value; Invalidate(); } }
        public int MaxValue { get { return maxValue; } set { maxValue = value; Invalidate(); } }
        public int ThresholdWarningValue { get { return thresholdWarningValue; } set { thresholdWarningValue = value; Invalidate(); } }
        public int ThresholdErrorValue { get { return thresholdErrorValue; } set { thresholdErrorValue = value; Invalidate(); } }
        public string MinValueText { get { return minValueText; } set { minValueText = value; Invalidate(); } }
        public string MidValueText { get { return midValueText; } set { midValueText = value; Invalidate(); } }
        public string MaxValueText { get { return maxValueText; } set { maxValueText = value; Invalidate(); } }

        /// <summary>
        /// The colour of the bar at the current value.
        /// </summary>
        private Color BarColor
        {
            get
            {
                if (value >= thresholdErrorValue)
                {
                    return Color.Red;
                }
                return value >= thresholdWarningValue ? Color.Orange : Color.LimeGreen;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int textWidth = this.ClientSize.Width / 2;
            Rectangle bar = new Rectangle(0, this.Font.Height / 2, this.ClientSize.Width - textWidth - 4, this.ClientSize.Height - this.Font.Height - 1);
            if (bar.Width <= 0 || bar.Height <= 0)
            {
                return;
            }
            double range = maxValue - minValue;
            double ratio = range <= 0 ? 0 : Math.Max(0, Math.Min(1, (value - minValue) / range));
            int filled = (int)(bar.Height * ratio);
            using (Brush brush = new SolidBrush(BarColor))
            {
                e.Graphics.FillRectangle(brush, bar.X, bar.Bottom - filled, bar.Width, filled);
            }
            e.Graphics.DrawRectangle(Pens.Gray, bar);
            int x = bar.Right + 4;
            TextRenderer.DrawText(e.Graphics, maxValueText, this.Font, new Point(x, bar.Top - this.Font.Height / 2), this.ForeColor);
            TextRenderer.DrawText(e.Graphics, midValueText, this.Font, new Point(x, bar.Top + bar.Height / 2 - this.Font.Height / 2), this.ForeColor);
            TextRenderer.DrawText(e.Graphics, minValueText, this.Font, new Point(x, bar.Bottom - this.Font.Height / 2), this.ForeColor);
        }
    }
}

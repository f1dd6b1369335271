using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// A bar chart under a header: one bar for each named value.
    /// </summary>
    public class BarChartControl : UserControl
    {
        private static readonly Color[] BarColors = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick };
        private string chartheader = string.Empty;
        private List<KeyValuePair<string, double>> values = new List<KeyValuePair<string, double>>();

        public BarChartControl()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public string Chartheader
        {
            get { return chartheader; }
            set { chartheader = value; Invalidate(); }
        }

        /// <summary>
        /// Shows the given values as bars.
        /// </summary>
        public void UpdateBarChart(IEnumerable<KeyValuePair<string, double>> barValues)
        {
            values = barValues == null ? new List<KeyValuePair<string, double>>() : barValues.ToList();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int top = this.Font.Height + 4;
            TextRenderer.DrawText(e.Graphics, chartheader, this.Font, new Rectangle(0, 0, this.ClientSize.Width, top), this.ForeColor, TextFormatFlags.HorizontalCenter);
            if (values.Count == 0)
            {
                return;
            }
            int bottom = this.ClientSize.Height - 2 * this.Font.Height - 4;
            double max = values.Max(v => Math.Abs(v.Value));
            int slot = this.ClientSize.Width / values.Count;
            for (int i = 0; i < values.Count; i++)
            {
                int height = max <= 0 ? 0 : (int)((bottom - top - this.Font.Height) * Math.Abs(values[i].Value) / max);
                Rectangle bar = new Rectangle(i * slot + slot / 4, bottom - height, slot / 2, height);
                using (Brush brush = new SolidBrush(BarColors[i % BarColors.Length]))
                {
                    e.Graphics.FillRectangle(brush, bar);
                }
                Rectangle valueText = new Rectangle(i * slot, bar.Top - this.Font.Height, slot, this.Font.Height);
                TextRenderer.DrawText(e.Graphics, values[i].Value.ToString(), this.Font, valueText, this.ForeColor, TextFormatFlags.HorizontalCenter);
                Rectangle label = new Rectangle(i * slot, bottom + 2, slot, 2 * this.Font.Height);
                TextRenderer.DrawText(e.Graphics, values[i].Key, this.Font, label, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak);
            }
        }
    }
}

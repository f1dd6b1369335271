/*
 * A tab control whose strip this class paints itself instead of using the system look. Painting
 * starts in OnPaint: it fills the page area below the strip, then for each tab it fills a
 * rectangle and draws the caption text. Selected and unselected tabs use separate colour and font
 * properties, compared against SelectedIndex on each paint. The public colours and fonts are read
 * only at paint time.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace GarneVik.CustomControls {
    public enum LinearGradientMode
    {
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
        None
    }

	public class TabControlEx : TabControl{
        [System.ComponentModel.Browsable(true)]
	    public Color TabHeaderBackColor { get; set; } = Color.White;

        [System.ComponentModel.Browsable(true)]
        public Font TabFont { get; set; } = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);

        [System.ComponentModel.Browsable(true)]
        public Font SelectedTabFont { get; set; } = new Font("Arial", 14, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Pixel);

        [System.ComponentModel.Browsable(true)]
        public Color SelectedTabBackColor { get; set; } = Color.White;

        [System.ComponentModel.Browsable(true)]
        public Color TabForeColor { get; set; } = Color.White;

        [System.ComponentModel.Browsable(true)]
        public Color SelectedTabForeColor { get; set; } = Color.DarkGreen;
            
        public TabControlEx () {
			// UserPaint makes the control call OnPaint for its own drawing, and ResizeRedraw
			// repaints the whole control after a size change.
			SetStyle (ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			DoubleBuffered = ResizeRedraw = true;
		}
		
		/// <summary>
		/// The getter returns TabHeaderBackColor, and the setter passes TabHeaderBackColor to the
		/// base, so an assigned value is not kept.
		/// </summary>
		public override Color BackColor { get => TabHeaderBackColor; set { base.BackColor = TabHeaderBackColor; } }

		protected override void OnPaint (PaintEventArgs e)
		{
			if (TabCount <= 0)
				return;

			var clientRect = this.ClientRectangle;
			// The first tab's bottom edge marks where the strip ends; with that bottom at 24 and a
			// height of 200, the fill covers y 24 to 200.
			var tabsBottom = GetTabRect (0).Bottom;
			using (var b = new SolidBrush (Color.FromKnownColor (KnownColor.Window))) {
				e.Graphics.FillRectangle (b, new Rectangle (clientRect.Left, tabsBottom, clientRect.Width, clientRect.Height - tabsBottom));
			}

			for (var k = 0; k < TabCount; k++) {
				var r = GetTabRect (k);
				DrawTabRectangle (e.Graphics, k, r);
				DrawTab (e.Graphics, k, r);
			}
		}
		protected virtual void DrawTabRectangle (Graphics g, int index, Rectangle r) {
			using (var p = GetPath (index)) {
				if (index == SelectedIndex) {
					using (var b = new SolidBrush (SelectedTabBackColor)) {
						g.FillPath (b, p);
					}
				} else {
					using (var b = new SolidBrush (TabHeaderBackColor)) {
						g.FillPath (b, p);
					}
				}
			}
			
		}

        protected virtual void DrawTab (Graphics g, int index, Rectangle r) {
			// Shrinks the text box by one pixel per side, so an 80x24 tab draws text within 78x22.
			r.Inflate (-1, -1);

            if (index == SelectedIndex)
            {
                TextRenderer.DrawText(g, TabPages[index].Text, SelectedTabFont, r, SelectedTabForeColor);
            } else
            {
                TextRenderer.DrawText(g, TabPages[index].Text, TabFont, r, TabForeColor);
            }
        }

		GraphicsPath GetPath (int index) {
            GraphicsPath p = new GraphicsPath();
            p.Reset();
            // A negative or failing index gives an empty rectangle, so the path encloses no area
            // and the fill draws nothing.
            Rectangle r = this.GetTabHeaderRect(index);

            p.AddLine (r.X, r.Bottom, r.X, r.Y);
            p.AddLine(r.X, r.Y, r.Right, r.Y);
            p.AddLine(r.Right, r.Y, r.Right, r.Bottom);
            p.AddLine(r.Right, r.Bottom, r.X, r.Bottom);
            
			return p;
		}

        private Rectangle GetTabHeaderRect(int index)
        {
            if (index < 0)
                return new Rectangle();

            try
            {
                return GetTabRect(index);
            }
            catch (Exception)
            {
                return new Rectangle();
            }

        }
    }
}

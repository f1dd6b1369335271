/*
 * A panel that can paint a one-pixel solid border in a chosen color on any mix of its four edges.
 * The three appearance properties store a value and invalidate the panel. The border is drawn
 * right after the base background in OnPaintBackground, so it is redrawn on every repaint,
 * including those after a scroll or resize. Only the FixedSingle appearance draws anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// This panel lets you draw a border around yourself. Great for making sunken panels, etc.
    /// </summary>
    public class PanelWithBorder : Panel
    {
        private Color m_borderColor;
        /// <summary>
        /// Starts at zero, so no side flag is set and no edge is drawn until BorderSides is
        /// assigned.
        /// </summary>
        private Border3DSide border3dSideValue;

        // Public methods/properties
        public PanelWithBorder()
        {
            // With this style enabled, BackColor can be given an alpha below 255 without the
            // control rejecting it.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        [Category("Appearance")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set
            {
                // Repaints only on a real change, so assigning the same color again does no extra
                // drawing.
                if (m_borderColor != value)
                {
                    m_borderColor = value;
                    this.Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderAppearance
        {
            get { return m_borderAppearance; }
            set
            {
                if (m_borderAppearance != value)
                {
                    m_borderAppearance = value;
                    this.Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Border3DSide BorderSides
        {
            get { return border3dSideValue; }
            set
            {
                // Unlike the other two setters, this one invalidates even when the value has not
                // changed.
                border3dSideValue = value;
                this.Invalidate();
            }
        }

        // Protected methods/properties
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            base.OnPaintBackground(pe);
            DrawBorder(pe.Graphics);
        }

        protected virtual void DrawBorder(Graphics g)
        {
            // The rectangle starts at the paint origin and takes the control's full width and
            // height.
            Rectangle rect = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);
            if (this.BorderAppearance == BorderStyle.FixedSingle)
            {
                int topW, leftW, rightW, bottomW;
                topW = leftW = rightW = bottomW = 0;
                // All is tested first as a shortcut. Otherwise each edge gets width 1 only if its
                // flag is set: Left|Top gives left=1, top=1, right=0, bottom=0, so just two edges
                // appear.
                if (this.BorderSides == Border3DSide.All)
                {
                    leftW = topW = rightW = bottomW = 1;
                }
                else
                {
                    if (((this.BorderSides & Border3DSide.Left) > 0))
                    {
                        leftW = 1;
                    }
                    if (((this.BorderSides & Border3DSide.Right) > 0))
                    {
                        rightW = 1;
                    }
                    if (((this.BorderSides & Border3DSide.Top) > 0))
                    {
                        topW = 1;
                    }
                    if (((this.BorderSides & Border3DSide.Bottom) > 0))
                    {
                        bottomW = 1;
                    }
                }
                // A side whose width is zero is left undrawn.
                ControlPaint.DrawBorder(g, rect, 
                    this.BorderColor, leftW, 
                    ButtonBorderStyle.Solid, 
                    this.BorderColor,topW, 
                    ButtonBorderStyle.Solid, 
                    this.BorderColor,rightW, 
                    ButtonBorderStyle.Solid, 
                    this.BorderColor, bottomW, 
                    ButtonBorderStyle.Solid);
            }
        }


        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // Scrolling shifts the painted content, so the whole panel is redrawn to keep the
            // border at its edges.
            this.Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A size change moves the right and bottom edges, so a full repaint keeps old border
            // lines from staying behind.
            this.Invalidate();
        }

        // Private methods and static data
        private BorderStyle m_borderAppearance = BorderStyle.FixedSingle;

    }
}

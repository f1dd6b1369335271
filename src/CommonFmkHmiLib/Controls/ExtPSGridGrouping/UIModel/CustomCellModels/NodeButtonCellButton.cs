/*
 * Paints a grid cell button whose look comes from a NodeButtonStaticInfo in the cell style's Tag,
 * or from NodeButtonStaticInfo._Default() when the Tag holds something else. Draw works out a
 * ButtonState from hover, press and the Enabled flag, paints either a translucent flat-hover
 * outline or a standard button, and then calls DrawButtonFace. DrawButtonFace passes a
 * GridDrawButtonFaceEventArgs to OnDrawButtonFace, which copies the Tag's image into ButtonImage.
 * Unless Handled is set, DrawDefaultButtonFace then paints either that image alone, or a
 * background fill with frame and text drawn by _DrawText. _DrawText deals with alignment,
 * right-to-left text, rotated fonts and a right-aligned text workaround that relies on
 * _MeasureDisplayStringWidth.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Syncfusion.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using UIMessagesLibrary;
using CommonFmkMessages;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    /// <summary>
    /// Provides button handling for the NodeButtonStaticCellModel.
    /// You should derive from GridCellButton yourself to implement your own button. 
    /// </summary>
    internal sealed class NodeButtonStaticCellButton : GridCellButton
    {
        /// <summary>
        /// Holds the image from the most recent draw whose style Tag was a NodeButtonStaticInfo;
        /// OnDrawButtonFace sets it just before DrawDefaultButtonFace reads it.
        /// </summary>
        private Image                       m_ButtonImage;

        public NodeButtonStaticCellButton(GridStaticCellRenderer control)
            : base(control)
        {
        }

        public Image ButtonImage
        {
            set
            {
                m_ButtonImage           = value;
            }

            get
            {
                return m_ButtonImage;
            }
        }

        /// <summary>
        /// Called after the GridCellButton's location has been determined. Perform drawing of the element at the specified bounds.
        /// </summary>
        /// <param name="g">Graphics adapter</param>
        /// <param name="rowIndex">The row number. </param>
        /// <param name="colIndex">The column number. </param>
        /// <param name="bActive">If true current cell is activated</param>
        /// <param name="style">The style of the cell</param>
        public override void Draw(System.Drawing.Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {            
            // Falls back to default settings when the Tag is absent or of another type, so drawing
            // always has an info object.
            NodeButtonStaticInfo nodeButtonInfo             = NodeButtonStaticInfo._Default();
            
            if(style.Tag is NodeButtonStaticInfo)
            {
                nodeButtonInfo                              = style.Tag as NodeButtonStaticInfo;
            }

            bool isMouseHovering        = IsHovering(rowIndex, colIndex);
            bool isMouseDown            = IsMouseDown(rowIndex, colIndex);
            bool isDisabled             = !nodeButtonInfo.Enabled;

            // Disabled gives Flat|Inactive. Enabled and idle gives Flat. Enabled and hovered stays
            // Normal. Mouse down adds Pushed in every case, so a pressed disabled button is
            // Flat|Inactive|Pushed.
            ButtonState buttonState     = ButtonState.Normal;

            if (isDisabled)
            {
                buttonState             |= ButtonState.Flat | ButtonState.Inactive;
            }
            else if (!isMouseHovering && !isMouseDown)
            {
                buttonState             |= ButtonState.Flat;
            }

            if (isMouseDown)
            {
                buttonState             |= ButtonState.Pushed;
            }

            // With FlatStyle set on an enabled button, no standard button is drawn. Only while
            // hovered, an octagon with 2 px cut corners is painted inside bounds inset by 1 px.
            // Disabled or non-flat buttons use DrawButton.
            if (nodeButtonInfo.FlatStyle && !isDisabled)
            {
                int alpha               = 128;
                Color backgroundColor   = Color.FromArgb(alpha, SystemColors.ButtonHighlight);
                Color shadowColor       = Color.FromArgb(alpha, SystemColors.ButtonShadow);

                Brush brush             = new SolidBrush(backgroundColor);
                Pen pen                 = new Pen(shadowColor);

                Rectangle rect          = Rectangle.FromLTRB(Bounds.Left + 1, Bounds.Top + 1, Bounds.Right - 1, Bounds.Bottom - 1);
                Point[] points          = new Point[] {  
                                                new Point(rect.Left,     rect.Top + 2),
                                                new Point(rect.Left + 2, rect.Top),
                                                new Point(rect.Right -2, rect.Top),
                                                new Point(rect.Right,    rect.Top+2),
                                                new Point(rect.Right,    rect.Bottom-2),
                                                new Point(rect.Right -2, rect.Bottom),
                                                new Point(rect.Left + 2, rect.Bottom),
                                                new Point(rect.Left,     rect.Bottom - 2)
                                            };

                if (isMouseHovering)
                {
                    g.FillPolygon(brush, points);
                    g.DrawPolygon(pen, points);
                }
            }
            else
            {                
                DrawButton(g, Bounds, buttonState, style);
            }

            // The face is drawn after either background path, so images and text sit on top.
            DrawButtonFace(g, buttonState, style);
        }

        private void DrawButtonFace(System.Drawing.Graphics g, ButtonState buttonState, GridStyleInfo style)
        {           
            // The row and column come from the style's CellIdentity rather than from Draw's
            // parameters.
            GridDrawButtonFaceEventArgs e_paint = new GridDrawButtonFaceEventArgs(this, g, style, style.CellIdentity.RowIndex, style.CellIdentity.ColIndex);
            OnDrawButtonFace(e_paint);

            // The default face is skipped only when a handler has set Handled on the args.
            if (!e_paint.Handled)
                DrawDefaultButtonFace(g, buttonState, style);       
        }

        private void OnDrawButtonFace(GridDrawButtonFaceEventArgs e)
        {
            // This step only refreshes ButtonImage from the Tag; it paints nothing.
            if (e.Style.Tag is NodeButtonStaticInfo)
            {
                ButtonImage             = ((NodeButtonStaticInfo)e.Style.Tag).ButtonImage;
            }
        }


        /// <summary>
        /// Draws the default button face of the grid cell button.
        /// </summary>
        /// <param name="g">Graphics adapter</param>
        /// <param name="buttonState">State of the button.</param>
        /// <param name="style">The style of the cell</param>
        public void DrawDefaultButtonFace(System.Drawing.Graphics g, ButtonState buttonState, GridStyleInfo style)
        {
            NodeButtonStaticInfo nodeButtonInfo             = NodeButtonStaticInfo._Default();
            
            if(style.Tag is NodeButtonStaticInfo)
            {
                nodeButtonInfo                              = style.Tag as NodeButtonStaticInfo;
            }

            Rectangle bounds                                = Bounds;
            // The text area is inset 1 px on the left and top and 2 px on the right and bottom.
            Rectangle faceRect                              = Rectangle.FromLTRB(bounds.Left + 1, bounds.Top + 1, bounds.Right - 2, bounds.Bottom - 2);
            bool isDisabled                                 = !nodeButtonInfo.Enabled;
            bool isPushed                                   = (buttonState & ButtonState.Pushed) != 0;
            Point textOffset                                = Point.Empty;

            // A pushed button moves its image one pixel right and down to look pressed.
            if (isPushed)
            {
                textOffset                                  = new Point(1, 1);
            }

            // When an image is present, it replaces everything else: no background fill, frame or
            // text is drawn.
            if (m_ButtonImage != null)
            {
                // Centres the image in the bounds. A 24x20 cell with a 16x16 image gets the offset
                // (4, 2).
                Point imageTopLeft                          = new Point((Bounds.Width - m_ButtonImage.Width) / 2, (Bounds.Height - m_ButtonImage.Height) / 2);
                // A disabled button keeps its image unshifted even when pushed.
                if (!isPushed || isDisabled)
                {
                    DrawingUtils.DrawImage(g, m_ButtonImage, Bounds.X + imageTopLeft.X, Bounds.Y + imageTopLeft.Y, m_ButtonImage.Width, m_ButtonImage.Height);
                }
                else
                {
                    DrawingUtils.DrawImage(g, m_ButtonImage, Bounds.X + imageTopLeft.X + textOffset.X, Bounds.Y + imageTopLeft.Y + textOffset.Y, m_ButtonImage.Width, m_ButtonImage.Height);
                }

                return;
            }

            
            // These two colours are the edge colours passed to Draw3dFrame for both the raised and
            // pushed frames.
            Color faceDarkColor                 = SystemColors.ControlLightLight;
            Color faceLightColor                = SystemColors.ControlDarkDark;

            Brush backBrush                     = new System.Drawing.SolidBrush(nodeButtonInfo.BackColor);

            // The background fill and frame are drawn only when ForceBackColor is set and the
            // button is enabled.
            if (nodeButtonInfo.ForceBackColor && !isDisabled)
            {
                if (!isPushed)
                {
                    g.FillRectangle(backBrush, Bounds);
                    // A state of exactly Flat occurs only for an enabled, idle button, which gets
                    // a thin solid border. A hovered button gets a 3D frame instead.
                    if (buttonState == ButtonState.Flat)
                    {
                        ControlPaint.DrawBorder(g, Bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                    }
                    else
                    {
                        GridUtil.Draw3dFrame(g, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Bottom - 1, 1, faceDarkColor, faceLightColor);
                    }
                }
                else
                {
                    // A pushed button's fill moves by one pixel, and its frame grows one pixel on
                    // every side.
                    g.FillRectangle(backBrush, new Rectangle(Bounds.X + textOffset.X, Bounds.Y + textOffset.Y, Bounds.Width, Bounds.Height));
                    GridUtil.Draw3dFrame(g, bounds.Left - 1, bounds.Top - 1, bounds.Right, bounds.Bottom, 1, faceDarkColor, faceLightColor);
                    backBrush.Dispose();
                }
            }

            string text                         = nodeButtonInfo.Text;

            // Null or empty text skips all text drawing.
            if (text != null && text.Length > 0)
            {
                Font font                       = style.GdipFont;
                StringFormat format             = new StringFormat();

                bool rightToLeft                = false;
                // Text runs right to left when the grid inherits direction and is itself
                // right-to-left, or when the style asks for it explicitly.
                if (
                      (Grid.RightToLeft == RightToLeft.Inherit && Grid.IsRightToLeft())
                   || style.RightToLeft == RightToLeft.Yes
                )
                {
                    rightToLeft                 = true;
                }

                if (rightToLeft)
                {
                    format.FormatFlags          |= StringFormatFlags.DirectionRightToLeft;
                }

                format.Alignment                = StringAlignment.Center;
                format.LineAlignment            = StringAlignment.Center;
                format.HotkeyPrefix             = style.HotkeyPrefix;
                format.Trimming                 = style.Trimming;

                if (!style.WrapText)
                {
                    format.FormatFlags          = StringFormatFlags.NoWrap;
                }

                // Black-and-white printing forces black text; otherwise the info's TextColor is
                // used.
                Color textColor                 = (Grid.PrintingMode) && Grid.Model.Properties.BlackWhite ? Color.Black : nodeButtonInfo.TextColor;

                // Disabled text uses the disabled rendering at faceRect. Idle text uses faceRect.
                // Hovered text moves by (1, 1). Pushed text returns to faceRect.
                if (isDisabled)
                {
                    _DrawText(g, nodeButtonInfo.Text, font, faceRect, style, textColor, true, rightToLeft, nodeButtonInfo.HorizontalAlignment, nodeButtonInfo.VerticalAlignment);
                }
                else if (!isPushed)
                {
                    if (buttonState == ButtonState.Flat)
                    {
                        _DrawText(g, nodeButtonInfo.Text, font, new Rectangle(faceRect.Left, faceRect.Top, faceRect.Width, faceRect.Height), style, textColor, false, rightToLeft, nodeButtonInfo.HorizontalAlignment, nodeButtonInfo.VerticalAlignment);
                    }
                    else
                    {
                        _DrawText(g, nodeButtonInfo.Text, font, new Rectangle(faceRect.Left + 1, faceRect.Top + 1, faceRect.Width, faceRect.Height), style, textColor, false, rightToLeft, nodeButtonInfo.HorizontalAlignment, nodeButtonInfo.VerticalAlignment);
                    }
                }
                else
                {
                    _DrawText(g, nodeButtonInfo.Text, font, faceRect, style, textColor, false, rightToLeft, nodeButtonInfo.HorizontalAlignment, nodeButtonInfo.VerticalAlignment);
                }

                format.Dispose();
            }
        }

        /// <summary>
        /// Draws the display text.
        /// </summary>
        /// <param name="g">Graphics adapter</param>
        /// <param name="displayText">The display text to draw</param>
        /// <param name="font">The font to draw with</param>
        /// <param name="textRectangle">The bounds of the text</param>
        /// <param name="style">The style of the cell</param>
        /// <param name="textColor">The text color</param>
        /// <param name="drawDisabled">If true draws using the system disabled mechanism</param>
        /// <param name="isRightToLeft">If true draw text in right to left orientation</param>
        /// <param name="horizontalAlignment">The horizontal text alignment</param>
        /// <param name="verticalAlignment">The vertical text alignment</param>
        public static void _DrawText(Graphics g, string displayText, Font font, Rectangle textRectangle, GridStyleInfo style, Color textColor, bool drawDisabled, bool isRightToLeft, GridHorizontalAlignment horizontalAlignment, GridVerticalAlignment verticalAlignment)
        {
            Brush brush                 = new SolidBrush(textColor);
            StringFormat format         = new StringFormat();

            // Alignment comes from the NodeButtonStaticInfo values passed in, not from the style.
            format.LineAlignment        = GridUtil.ConvertToStringAlignment(verticalAlignment);
            format.Alignment            = GridUtil.ConvertToStringAlignment(horizontalAlignment);

            if (isRightToLeft)
            {
                format.FormatFlags      |= StringFormatFlags.DirectionRightToLeft;
            }

            format.HotkeyPrefix         = style.HotkeyPrefix;
            format.Trimming             = style.Trimming;

            // Tab characters advance in 50-unit steps from the start of the line.
            format.SetTabStops(0.0f, new float[] { 50.0f });

            if (!style.WrapText)
            {
                format.FormatFlags      |= StringFormatFlags.NoWrap;
            }

            int textOrientation         = style.ReadOnlyFont.Orientation;
            
            // A non-zero font orientation draws rotated text. That path skips both the
            // right-aligned workaround and the disabled rendering.
            if (textOrientation != 0)
            {
                float textAngle         = textOrientation;
                RotatePaint.DrawRotatedString(g, displayText, font, brush, textRectangle, format, textAngle);
            }

            else
            {
                /*
                 * Workaround for a problem in Graphics.DrawString() where right-aligned text is displayed
                 * correctly when displayed with the text renderer but is bolded and clipped when displayed with
                 * the generic renderer.  See GridControlBase.UseGdiPlusRightAlignedTextWorkaround for more
                 * information.
                 */
                if (format.Alignment == StringAlignment.Far && GridControlBase.UseGdiPlusRightAlignedTextWorkaround && g.TextRenderingHint == System.Drawing.Text.TextRenderingHint.SystemDefault)
                {
                    // Replaces right alignment with a rectangle as wide as the text at the right
                    // edge, drawn left-aligned. For example, a rectangle at X 10 and width 100
                    // with 40 px of text becomes X 70 and width 40.
                    int displayStringWidth  = _MeasureDisplayStringWidth(g, displayText, font);

                    // Clamps the width so text wider than the rectangle does not start left of it.
                    displayStringWidth      = Math.Min(displayStringWidth, textRectangle.Width);

                    textRectangle           = new Rectangle(
                                                  textRectangle.Right - displayStringWidth,
                                                  textRectangle.Y,
                                                  displayStringWidth,
                                                  textRectangle.Height);

                    // Drawing near-aligned without wrapping or trimming keeps the text inside the
                    // narrowed rectangle.
                    format.Alignment        = StringAlignment.Near;
                    format.Trimming         = StringTrimming.None;
                    format.FormatFlags      = StringFormatFlags.NoWrap;
                }

                if (!drawDisabled)
                {
                    g.DrawString(displayText, font, brush, textRectangle, format);
                }
                else
                {
                    // The disabled path ignores the brush and lets ControlPaint derive the
                    // disabled look from textColor.
                    ControlPaint.DrawStringDisabled(g, displayText, font, textColor, textRectangle, format);
                }
            }

            brush.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Measures the exact bounds of the whole string with MeasureCharacterRanges and returns
        /// the right edge truncated plus one. A right edge of 37.6 gives 38.
        /// </summary>
        internal static int _MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
        {
            RectangleF rectangleF       = RectangleF.Empty;

            using (StringFormat stringFormat = new StringFormat())
            {
                // The 1000x1000 layout box limits the measurement, and the default format wraps
                // lines in it, so the result never exceeds 1001.
                rectangleF              = new RectangleF(0.0f, 0.0f, 1000.0f, 1000.0f);
                CharacterRange[] ranges = new CharacterRange[] { new CharacterRange(0, text.Length) };

                stringFormat.SetMeasurableCharacterRanges(ranges);
                rectangleF              = graphics.MeasureCharacterRanges(text, font, rectangleF, stringFormat)[0].GetBounds(graphics);
            }

            return (((int)rectangleF.Right) + 1);
        }
    }



    /// <summary>
    /// Contains event data for the GridCellButton::DrawButtonFace event.
    /// </summary>
    internal sealed class GridDrawButtonFaceEventArgs : SyncfusionHandledEventArgs
    {
        /// <summary>
        /// Each field is set once by the constructor and exposed read-only through the matching
        /// property.
        /// </summary>
        private Graphics                    m_graphics;
        private GridStyleInfo               m_style;
        private int                         m_rowIndex;
        private int                         m_colIndex;
        private NodeButtonStaticCellButton  m_button;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDrawButtonFaceEventArgs "/> class.
        /// </summary>
        /// <param name="Button">Grid button to use.</param>
        /// <param name="Graphics">Graphics to use</param>
        /// <param name="Style">The cell style to use.</param>
        /// <param name="RowIndex">The row number.</param>
        /// <param name="ColIndex">The column number.</param>
        public GridDrawButtonFaceEventArgs(NodeButtonStaticCellButton Button, Graphics Graphics, GridStyleInfo Style, int RowIndex, int ColIndex)
        {
            // Stores the arguments as given, without validation; RowIndex and ColIndex come from
            // the caller, which reads them from the style's CellIdentity.
            m_graphics              = Graphics;
            m_style                 = Style;
            m_rowIndex              = RowIndex;
            m_colIndex              = ColIndex;
            m_button                = Button;
        }

        /// <summary>
        /// Gets the grid button that is being drawn.
        /// </summary>
        [TracePropertyAttribute(true)]
        public NodeButtonStaticCellButton Button
        {
            get
            {
                return m_button;
            }
        }

        /// <summary>
        /// Gets the graphics structure to use.
        /// </summary>
        [TracePropertyAttribute(true)]
        public Graphics Graphics
        {
            get
            {
                return m_graphics;
            }
        }

        /// <summary>
        /// Gets the styleinfo structure.
        /// </summary>
        [TracePropertyAttribute(true)]
        public GridStyleInfo Style
        {
            get
            {
                return m_style;
            }
        }

        /// <summary>
        /// Gets the row number.
        /// </summary>
        [TracePropertyAttribute(true)]
        public int RowIndex
        {
            get
            {
                return m_rowIndex;
            }
        }

        /// <summary>
        /// Gets the column number.
        /// </summary>
        [TracePropertyAttribute(true)]
        public int ColIndex
        {
            get
            {
                return m_colIndex;
            }
        }
    }
}

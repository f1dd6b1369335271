/*
 * Draws a node button inside a Syncfusion static grid cell, with the cell's NodeButtonStaticInfo
 * tag driving size, indentation, colors, text and image. The renderer registers one
 * NodeButtonStaticCellButton. In OnLayout it reserves the button's rectangle on the left or right,
 * shifted by the indent, and returns the space left for the cell text. The button's Draw picks a
 * ButtonState from hover, press and enabled state, paints either a flat hover highlight or a
 * standard button frame, and then paints the face. The face pass builds a
 * GridDrawButtonFaceEventArgs, copies the tag's image into the button, then draws that image, or a
 * filled background and text when there is no image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
	#region NodeButtonStaticCellRenderer

	/// <summary>
	/// Summary description for NodeButtonStaticCellRenderer.
	/// </summary>
	internal sealed class NodeButtonStaticCellRenderer : GridStaticCellRenderer
	{
		#region Public Constructors

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="grid">Grid Control.</param>
		/// <param name="cellModel">Grid Static Cell Model.</param>
		public NodeButtonStaticCellRenderer(GridControlBase grid, GridStaticCellModel cellModel) : base(grid, cellModel)
		{
			//register default button
			AddButton(new NodeButtonStaticCellButton(this));
		}

		#endregion

		#region Protected Methods Overriden

		/// <summary>
		/// Function OnLayout(int, int, GridStyleInfo, Rectangle, Rectangle[]).
		/// </summary>
		/// <param name="rowIndex">Row identifier.</param>
		/// <param name="colIndex">Column identifier.</param>
		/// <param name="style">Style informations.</param>
		/// <param name="innerBounds">Boundingbox.</param>
		/// <param name="buttonsBounds">Rectangle array, buttons bounding boxes.</param>
		/// <returns>Rectangle return value.</returns>
		protected override Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
		{
			// Falls back to defaults when the tag holds something else; Draw and
			// DrawDefaultButtonFace follow the same rule, so layout and painting read the same
			// settings.
			NodeButtonStaticInfo cellInfo = NodeButtonStaticInfo._Default();

			if(style.Tag is NodeButtonStaticInfo)
			{
				cellInfo = style.Tag as NodeButtonStaticInfo;
			}
			
			bool	isRightToLeft		 = false;

			// Indent is measured in cell heights: with Indent 2 and an inner height of 18, the
			// button is pushed 36 pixels in from its edge.
			int		levelReturn			 = cellInfo.Indent * innerBounds.Height;
			
			// && binds tighter than ||, so the cell counts as right-to-left when the grid inherits
			// and is itself right-to-left, or when the style asks for it explicitly.
			if(this.Grid.RightToLeft == RightToLeft.Inherit && this.Grid.IsRightToLeft() == true || style.RightToLeft == RightToLeft.Yes)
			{
				isRightToLeft	= true;	
			}

			// The XOR mirrors placement: a left button moves to the right side in right-to-left
			// mode, and a right button moves to the left.
			if(cellInfo.IsLeft ^ isRightToLeft)
			{
				Rectangle r = Rectangle.FromLTRB(innerBounds.Left, innerBounds.Top, innerBounds.Left + cellInfo.Width, innerBounds.Bottom);
				r.Offset(levelReturn, 0);
				// The button is centered in the reserved strip at the tag's Width and the fixed
				// default height; buttonsBounds[0] is the single button the constructor added.
				buttonsBounds[0] = GridUtil.CenterInRect(r, new Size(cellInfo.Width, NodeButtonStaticInfo._BUTTON_DEFAULT_SIZE));
				// Example: inner bounds at x 0, width 100, with Width 16 and an indent offset of
				// 20 put the button strip at x 20 to 36, and the returned text area starts at 36
				// with width 64.
				innerBounds.Width  -= cellInfo.Width + levelReturn;
				innerBounds.Offset(cellInfo.Width + levelReturn, 0);
			}
			else
			{
				Rectangle r = Rectangle.FromLTRB(innerBounds.Right - cellInfo.Width, innerBounds.Top, innerBounds.Right, innerBounds.Bottom);
				r.Offset(-levelReturn, 0);
				buttonsBounds[0] = GridUtil.CenterInRect(r, new Size(cellInfo.Width, NodeButtonStaticInfo._BUTTON_DEFAULT_SIZE));
				// On the right side only the width shrinks, since the text area keeps its left
				// edge; the strip is moved inward by the indent.
				innerBounds.Width -= cellInfo.Width + levelReturn;
			}
			
			return innerBounds;
		}

		#endregion		
	}

	#endregion
	
	#region NodeButtonStaticCellButton

	/// <summary>
	/// Summary description for NodeButtonStaticCellButton.
	/// </summary>
	internal sealed class NodeButtonStaticCellButton : GridCellButton
	{
        #region Private Members

        /// <summary>
        /// Image drawn as the face; it is refreshed from the tag on each face pass, and when it is
        /// null the face shows background and text instead.
        /// </summary>
        private System.Drawing.Image m_ButtonImage;

        #endregion // of Private Members

		#region Public Contructors

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="control">GridStaticCellRenderer informations.</param>
		public NodeButtonStaticCellButton(GridStaticCellRenderer control) : base(control)
		{

		}

		#endregion

		#region Public Properties

        public System.Drawing.Image ButtonImage
        {
            get
            {
                return this.m_ButtonImage;
            }

            set
            {
                this.m_ButtonImage = value;
            }
        }

        #endregion // of Public Properties

        #region Public Methods Overriden

		/// <summary>
		/// Function Draw(Graphics, int, int, bool, GridStyleInfo).
		/// </summary>
		/// <param name="g">Graphics informations.</param>
		/// <param name="rowIndex">Row identifier.</param>
		/// <param name="colIndex">Column identifier.</param>
		/// <param name="bActive">Row activation graphismes.</param>
		/// <param name="style">Style informations.</param>
		public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
		{
			NodeButtonStaticInfo cellInfo = NodeButtonStaticInfo._Default();

			if(style.Tag is NodeButtonStaticInfo)
			{
				cellInfo = style.Tag as NodeButtonStaticInfo;
			}

			// get the state	
			bool isHovering   = base.IsHovering   (rowIndex, colIndex);
			bool isMouseDown  = base.IsMouseDown  (rowIndex, colIndex);
			bool isNotEnabled = (!cellInfo.Enabled);

			// Normal is zero, so OR-ing builds the state. Disabled gives Flat|Inactive, idle gives
			// Flat, hovering without a press stays Normal (raised), and a press adds Pushed.
			ButtonState buttonState = ButtonState.Normal;
		
			if(isNotEnabled) 
				buttonState |= ButtonState.Flat | ButtonState.Inactive;
			else if(!isHovering && !isMouseDown) 
				buttonState |= ButtonState.Flat;

			// draw up/down		
			if(isMouseDown)
				buttonState |= ButtonState.Pushed;

			// Flat style on an enabled button skips the standard frame. Only while hovering does
			// it paint a half-transparent octagon, inset one pixel with 2-pixel cut corners,
			// filled with the highlight color and outlined with the shadow color.
			if(cellInfo.FlatStyle && !isNotEnabled)
			{
				Color hover = Color.FromArgb(128, SystemColors.ButtonHighlight);
				Color button = Color.FromArgb(128, SystemColors.ButtonShadow);
				Brush brush = new SolidBrush(hover);
				Pen pen = new Pen(button);
				Rectangle rect = Rectangle.FromLTRB(this.Bounds.Left + 1, this.Bounds.Top + 1, this.Bounds.Right - 1, this.Bounds.Bottom - 1);

				if(isHovering)
				{
					// Draw in the select color.
					Point[] pts = {
									  new Point(rect.Left, rect.Top + 2),
									  new Point(rect.Left + 2, rect.Top),
									  new Point(rect.Right - 2, rect.Top),
									  new Point(rect.Right, rect.Top + 2),
									  new Point(rect.Right, rect.Bottom - 2),
									  new Point(rect.Right - 2, rect.Bottom),
									  new Point(rect.Left + 2, rect.Bottom),
									  new Point(rect.Left, rect.Bottom - 2)
								  };
					
					g.FillPolygon(brush, pts);
					g.DrawPolygon(pen, pts);
				}
			}
			else
				DrawButton(g, this.Bounds, buttonState, style);
			// The face is drawn last in every branch, so text or image sits on top of the frame or
			// highlight.
			DrawButtonFace(g, buttonState, style);
		}

		#endregion // of Public Methods Overriden

        #region Private Methods

        private void DrawButtonFace(Graphics g, ButtonState buttonState, GridStyleInfo style) 
		{
			// Row and column come from the style's cell identity, not from Draw's own arguments.
			GridDrawButtonFaceEventArgs e = new GridDrawButtonFaceEventArgs(this, g, style, style.CellIdentity.RowIndex, style.CellIdentity.ColIndex);
			OnDrawButtonFace(e);
			
			// The default face is drawn only while Handled is false; OnDrawButtonFace here only
			// copies the image and leaves Handled as it was.
			if(!e.Handled)
			{
				DrawDefaultButtonFace(g, buttonState, style);
			}
		}

        private void OnDrawButtonFace(GridDrawButtonFaceEventArgs e)
        {
            // The image is replaced only for a NodeButtonStaticInfo tag; for any other tag, the
            // image set by an earlier call stays on this button.
            if (e.Style.Tag is NodeButtonStaticInfo)
            {
                this.ButtonImage = ((NodeButtonStaticInfo)e.Style.Tag).ButtonImage;
            }
        }

        #endregion // of Private Methods

        #region Public Methods

        public void DrawDefaultButtonFace(Graphics g, ButtonState buttonState, GridStyleInfo style) 
		{
			NodeButtonStaticInfo cellInfo = NodeButtonStaticInfo._Default();

			if(style.Tag is NodeButtonStaticInfo)
			{
				cellInfo = style.Tag as NodeButtonStaticInfo;
			}

			// The text area is inset one pixel at top-left and two at bottom-right, so bounds 0,0
			// to 20,20 give a text rectangle of 1,1 to 18,18.
			Rectangle baseBounds   = this.Bounds;

            // Create interior rectangle.
            Rectangle textRectangle = Rectangle.FromLTRB(baseBounds.Left + 1, baseBounds.Top + 1, baseBounds.Right - 2, baseBounds.Bottom - 2); 

            bool isNotEnabled = (!cellInfo.Enabled);
			// A press shifts the image, and the filled background, one pixel down and to the right
			// so the button looks pushed in.
			bool isPushed = (buttonState & ButtonState.Pushed) != 0;
			Point offset = Point.Empty;
			if(isPushed)
				offset = new Point(1, 1);

            Point offsetImage;

            if(this.m_ButtonImage != null)
            {
                // The image is centered at its natural size: a 20x20 button with a 16x16 image
                // gets a 2,2 offset, and integer division drops the half pixel when the difference
                // is odd.
                offsetImage = new Point((Bounds.Width - this.m_ButtonImage.Width)/2, (Bounds.Height - this.m_ButtonImage.Height)/2);

                if(!isPushed || isNotEnabled)
                    global::Syncfusion.Drawing.DrawingUtils.DrawImage(g, this.m_ButtonImage, this.Bounds.X + offsetImage.X, 
                                                                                     this.Bounds.Y + offsetImage.Y, 
                                                                                     this.m_ButtonImage.Width, 
                                                                                     this.m_ButtonImage.Height);
                else
                    global::Syncfusion.Drawing.DrawingUtils.DrawImage(g, this.m_ButtonImage, this.Bounds.X + offsetImage.X + offset.X, 
                                                                                     this.Bounds.Y + offsetImage.Y + offset.Y, 
                                                                                     this.m_ButtonImage.Width, 
                                                                                     this.m_ButtonImage.Height);
            }
            else
            {
                Color   lightLight = SystemColors.ControlLightLight,
                        darkDark = SystemColors.ControlDarkDark;

                Brush brush = new SolidBrush(cellInfo.BackColor);				

                // The forced back color is painted only for enabled buttons; otherwise nothing is
                // filled beneath the text here.
                if(cellInfo.ForceBackColor && !isNotEnabled)
                {
                    if(!isPushed)
                    {
                        g.FillRectangle(brush, this.Bounds);						

                        // The idle Flat state gets a single dark border, and any other unpressed
                        // state gets a raised 3-D frame with light top-left and dark bottom-right
                        // edges.
                        if(buttonState == ButtonState.Flat)
                            ControlPaint.DrawBorder(g, this.Bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                        else
                            GridUtil.Draw3dFrame(g, baseBounds.Left, baseBounds.Top, baseBounds.Right - 1, baseBounds.Bottom - 1, 1, lightLight, darkDark);
                    }
                    else
                    {
                        // When pushed, the fill moves one pixel down-right and the frame grows by
                        // one pixel on each side.
                        g.FillRectangle(brush, new Rectangle(this.Bounds.X + offset.X, this.Bounds.Y + offset.Y, this.Bounds.Width, this.Bounds.Height));
                        GridUtil.Draw3dFrame(g, baseBounds.Left - 1, baseBounds.Top - 1, baseBounds.Right, baseBounds.Bottom, 1, lightLight, darkDark);						
                        brush.Dispose();
                    }
                }

                // Text is drawn only when Text is non-empty; a null or empty Text leaves just the
                // background.
                string displayText = cellInfo.Text;

                if(displayText != null && displayText.Length > 0)
                {
                    Font font = style.GdipFont;				
					
					StringFormat format = new StringFormat();
					bool isRightToLeft = false;

					if(this.Grid.RightToLeft == RightToLeft.Inherit && this.Grid.IsRightToLeft() == true || style.RightToLeft == RightToLeft.Yes)
					{
						isRightToLeft = true;
						format.FormatFlags				 |= StringFormatFlags.DirectionRightToLeft;
					}

					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;

                    format.HotkeyPrefix = style.HotkeyPrefix;
                    format.Trimming = style.Trimming;
                    
                    // Disable wrapping when the style does not wrap text.
                    if(!style.WrapText)
                        format.FormatFlags = StringFormatFlags.NoWrap;

                    // When printing in black-and-white mode the text is forced to black; otherwise
                    // the tag's TextColor is used.
                    Color textColor = (this.Grid.PrintingMode && this.Grid.Model.Properties.BlackWhite) ? Color.Black : cellInfo.TextColor;

					// Disabled text uses the etched disabled look. Enabled, unpressed text in a
					// raised state moves one pixel down-right, while the flat and pushed states
					// draw at the text rectangle as is.
					if(isNotEnabled)
					{
						_DrawText(g, cellInfo.Text, font, textRectangle, style, textColor, true, isRightToLeft, cellInfo.HorizontalAlignment, cellInfo.VerticalAlignment);
					}
					else if(!isPushed)
					{
						if(buttonState == ButtonState.Flat)
							_DrawText(g, cellInfo.Text, font, new Rectangle(textRectangle.Left, textRectangle.Top, textRectangle.Width, textRectangle.Height), style, textColor, false, isRightToLeft, cellInfo.HorizontalAlignment, cellInfo.VerticalAlignment);
						else 
							_DrawText(g, cellInfo.Text, font, new Rectangle(textRectangle.Left + 1, textRectangle.Top + 1, textRectangle.Width, textRectangle.Height), style, textColor, false, isRightToLeft, cellInfo.HorizontalAlignment, cellInfo.VerticalAlignment);
					}
					else
					{
						_DrawText(g, cellInfo.Text, font, textRectangle, style, textColor, false, isRightToLeft, cellInfo.HorizontalAlignment, cellInfo.VerticalAlignment);
					}

					format.Dispose();
                }
            }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Builds its own brush and format from the given alignments rather than from the caller's
		/// format, and disposes both before returning.
		/// </summary>
		public static void _DrawText(Graphics g, string displayText, Font font, Rectangle textRectangle, GridStyleInfo style, Color textColor, bool drawDisabled, bool isRightToLeft, GridHorizontalAlignment horizontalAlignment, GridVerticalAlignment verticalAlignment)
		{
			Brush brush = new SolidBrush(textColor);			
			StringFormat format = new StringFormat();
			format.LineAlignment = GridUtil.ConvertToStringAlignment(verticalAlignment);		
			format.Alignment = GridUtil.ConvertToStringAlignment(horizontalAlignment);

			if(isRightToLeft == true)
			{
				format.FormatFlags				 |= StringFormatFlags.DirectionRightToLeft;
			}

			format.HotkeyPrefix = style.HotkeyPrefix;
			format.Trimming = style.Trimming;
			// One tab stop every 50 units expands any tab characters in the text.
			format.SetTabStops(0.0f, new float[] {50.0f});
								
			if(!style.WrapText)
				format.FormatFlags |= StringFormatFlags.NoWrap;

			// A non-zero font orientation draws the string rotated by that angle; the
			// right-alignment adjustment below applies only to unrotated text.
			int orientation = style.ReadOnlyFont.Orientation;

			// Check whether orientation has been set.
			if(orientation != 0)
			{
				float angle = orientation;
				global::Syncfusion.Drawing.RotatePaint.DrawRotatedString(g, displayText, font, brush, textRectangle, format, angle);
			}
			else
			{
				// Applies when right-aligned text uses the default rendering hint and the
				// grid-wide workaround flag is set. The rectangle is narrowed to the measured text
				// width at its right edge and drawn near-aligned, so a rectangle with right edge
				// 100 and text 30 wide becomes x 70, width 30. The width is capped at the
				// rectangle's width, so long text starts at the left edge.
				if (format.Alignment == StringAlignment.Far && GridControlBase.UseGdiPlusRightAlignedTextWorkaround && 
					(g.TextRenderingHint == System.Drawing.Text.TextRenderingHint.SystemDefault))
				{
					// Find real text's width.
					int width = _MeasureDisplayStringWidth(g, displayText, font);
					// Adjust width in case it is wider than the cell's width
					width = Math.Min(width, textRectangle.Width);
					// Adjust the rectangle, so it is exactly as wide as text is. Thus GDI+ shouldn't have troubles now!
					textRectangle = new Rectangle(textRectangle.Right - width, textRectangle.Y, width, textRectangle.Height);
					// Adjust string format accordingly
					format.Alignment = StringAlignment.Near;
					format.Trimming = StringTrimming.None;
					format.FormatFlags = StringFormatFlags.NoWrap;
				}

				// Disabled text goes through ControlPaint's etched disabled style in the same
				// color.
				if(!drawDisabled)
					g.DrawString(displayText, font, brush, textRectangle, format);
				else
					ControlPaint.DrawStringDisabled(g, displayText, font, textColor, textRectangle, format);
			}

			brush.Dispose();
			format.Dispose();			
		}

		/// <summary>
		/// Measures the whole string as one character range inside a 1000x1000 layout box and
		/// returns the right edge, truncated, plus one; a right edge of 29.6 gives 30.
		/// </summary>
		internal static int _MeasureDisplayStringWidth(Graphics graphics, string text, Font font) 
		{
			RectangleF textRectangle = RectangleF.Empty;
			using(StringFormat stringFormat = new StringFormat()) 
			{
				textRectangle = new RectangleF(0,0,1000,1000);
				CharacterRange[] ranges = { new CharacterRange(0, text.Length)};
				
				stringFormat.SetMeasurableCharacterRanges(ranges);
				textRectangle = graphics.MeasureCharacterRanges(text, font, textRectangle, stringFormat)[0].GetBounds(graphics);
			}
			return (int)textRectangle.Right+1;
		}	

		#endregion
	}

	#endregion

	#region GridDrawButtonFaceEventArgs

	/// <summary>
	/// Represents the event arguments provided by GridCellButtonRenderer. DrawButtonFace event.
	/// </summary>
	internal sealed class GridDrawButtonFaceEventArgs : global::Syncfusion.ComponentModel.SyncfusionHandledEventArgs
	{
		#region private data members

		/// <summary>
		/// Carries the drawing context of one face pass. The values are fixed at construction and
		/// exposed read-only, and Handled is inherited from the base args.
		/// </summary>
		private Graphics m_graphics;
		private GridStyleInfo m_style;
		private int m_rowIndex;
		private int m_colIndex;
		private NodeButtonStaticCellButton m_button;
		#endregion

		#region Constructor

		public GridDrawButtonFaceEventArgs(NodeButtonStaticCellButton Button, Graphics Graphics, GridStyleInfo Style, int RowIndex, int ColIndex)
		{
			m_graphics = Graphics;
			m_style = Style;
			m_rowIndex = RowIndex;
			m_colIndex = ColIndex;
			m_button = Button;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the GridCellButtonRenderer instance that generated this event.
		/// </summary>
		[global::Syncfusion.ComponentModel.TraceProperty(true)]
		public NodeButtonStaticCellButton Button
		{
			get{return m_button;}
		}

		/// <summary>
		/// Gets the Graphics object used to draw.
		/// </summary>
		[global::Syncfusion.ComponentModel.TraceProperty(true)]
		public Graphics Graphics
		{
			get{return m_graphics;}
		}

		/// <summary>
		/// Gets the current cell GridStyleInfo.
		/// </summary>
		[global::Syncfusion.ComponentModel.TraceProperty(true)]
		public GridStyleInfo Style
		{
			get{return m_style;}
		}

		/// <summary>
		/// Gets the current cell's row index.
		/// </summary>
		[global::Syncfusion.ComponentModel.TraceProperty(true)]
		public int RowIndex
		{
			get{return m_rowIndex;}
		}

		/// <summary>
		/// Gets the current cell's column index.
		/// </summary>
		[global::Syncfusion.ComponentModel.TraceProperty(true)]
		public int ColIndex
		{
			get{return m_colIndex;}
		}

		#endregion
	}

	#endregion
}

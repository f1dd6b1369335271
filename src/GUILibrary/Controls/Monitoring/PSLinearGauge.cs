/*
 * Draws a horizontal or vertical bar gauge as a WinForms control: an optional gradient background
 * and frame, a track rectangle, tick marks with numeric labels, a gradient bar running from a zero
 * line to the current value, and, when horizontal, a caption under the track. OnPaint runs the
 * drawing steps in a fixed order, and DrawInnerRect stores the track rectangle in innerRect for
 * the steps after it. Values come in as objects through SetPropertyValue, which moves to the UI
 * thread and parses a number, optionally followed by a unit. The results are kept in local fields,
 * and UpdateValueMinMax pushes them through the guarded Value, MinValue and MaxValue setters. Each
 * appearance setter stores its field and calls Refresh, so every change repaints at once.
 */
namespace GUILibrary.Controls.Monitoring {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;

	using GUILibrary.Controls.Common;

	using GUILibraryInterfaces.LinkerWidgetToPM;
	using GUILibraryInterfaces.Architecture;
	using GUILibraryInterfaces.Common;
	using GUILibraryInterfaces.Common.PropertyModel;

	public class PSLinearGauge : Control, IWidgetControl {
		#region Constant
		/// <summary>
		/// These keys are shared by propertiesList, SetPropertyValue and GetPropertyValue. Any
		/// other name is ignored by SetPropertyValue, and GetPropertyValue returns null for it.
		/// </summary>
		private const string _PSVALUE_PROPERTY_NAME = "PSValue";
		private const string _PSMINVALUE_PROPERTY_NAME = "PSMinValue";
		private const string _PSMAXVALUE_PROPERTY_NAME = "PSMaxValue";
		private const string _PSUNIT_CAPTION_PROPERTY_NAME = "PSUnitCaption";
		#endregion

		#region FIELDS
		/// <summary>
		/// Filled once in InitializeComponent2 with one entry per key. GetAttributesPropertiesList
		/// and the PS* properties hand out this same instance.
		/// </summary>
		private readonly Dictionary<string, PropertyModel> propertiesList = new Dictionary<string, PropertyModel>();

		private Type propertyObjectType;

		private IUIHandler uiHandler = null;

		private IContainer components;

		/// <summary>
		/// Written by DrawInnerRect on every paint and read by the later paint steps and by
		/// InnerRect. It stays empty until the first paint.
		/// </summary>
		private Rectangle innerRect;

		private Color interiorColor = Color.LightSalmon;

		private Orientation orientation = Orientation.Horizontal;

		private bool borderVisible = true;
		private Color borderColor = Color.Gray;
		private bool isBackColorGradient = false;

		/// <summary>
		/// The displayed value and range; the setters keep minValue &lt; maxValue and minValue
		/// &lt;= value &lt;= maxValue.
		/// </summary>
		private double value = 60.0;
		private double minValue = 0.0;
		/// <summary>
		/// The local* fields hold the last numbers received through SetPropertyValue, before the
		/// setters check them. This lets UpdateValueMinMax widen the range around an out-of-range
		/// value. localMaxValue starts at 0, not at maxValue's 100.
		/// </summary>
		private double localMinValue = 0.0;
		private double maxValue = 100;
		private double localMaxValue = 0.0;
		private double localValue = 0.0;

		private int innerRectMargin = 10;
		private int innerRectThickness = 10;
		private Color innerRectFillColor = Color.DimGray;

		/// <summary>
		/// Distance between the track edge and the base of the tick marks.
		/// </summary>
		private int scaleLinesGap = 3;
		private bool scaleLinesVisible = true;

		private int majorScaleLinesNumber = 11;
		private int majorScaleLinesLength = 5;
		private int majorScaleLinesWidth = 2;
		private Color majorScaleLinesColor = Color.Red;

		private int minorScaleLinesNumber = 9;
		private int minorScaleLinesLength = 2;
		private int minorScaleLinesWidth = 1;
		private Color minorScaleLinesColor = Color.White;

		/// <summary>
		/// Distance from the track edge to the near side of each tick label.
		/// </summary>
		private int numbersGap = 10;
		private Color numbersColor = Color.White;
		private Font numbersFont = new Font(new FontFamily("Arial"), 8f);

		private string caption = string.Empty;
		private int captionGap = 10;
		private Color captionColor = Color.White;
		private Font captionFont = new Font(new FontFamily("Arial"), 10f);
		#endregion

		public PSLinearGauge() {
			this.InitializeComponent();
			this.InitializeComponent2();
		}

		private void InitializeComponent2() {
			// The whole gauge is painted in OnPaint, double buffered, and repainted on resize,
			// because every position is derived from ClientRectangle.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			Size = new Size(330, 62);

			// Each key gets its own PropertyModel, built with a distinct integer from 0 to 3.
			this.propertiesList.Add(PSLinearGauge._PSVALUE_PROPERTY_NAME, new PropertyModel(0));
			this.propertiesList.Add(PSLinearGauge._PSMINVALUE_PROPERTY_NAME, new PropertyModel(1));
			this.propertiesList.Add(PSLinearGauge._PSMAXVALUE_PROPERTY_NAME, new PropertyModel(2));
			this.propertiesList.Add(PSLinearGauge._PSUNIT_CAPTION_PROPERTY_NAME, new PropertyModel(3));
		}

		#region PAINT METHODS
		/// <summary>
		/// The order matters. The border fill in DrawBackground must come first, and DrawInnerRect
		/// must come before the scale and bar steps because it writes innerRect through its out
		/// parameter. DrawCaption sets no transform or clip of its own; it draws with the identity
		/// transform that DrawInterior left.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe) {
			Graphics g = pe.Graphics;

			DrawBackground(g);

			this.DrawInnerRect(g, out this.innerRect);

			this.DrawScaleLinesAndNumbers(g, this.innerRect);

			this.DrawInterior(g, this.innerRect);

			this.DrawCaption(g, innerRect);
		}

		/// <summary>
		/// Clears the translations left by DrawScaleLinesAndNumbers and the frame-shaped clip left
		/// by DrawBackground. Without this, later steps would draw shifted or clipped.
		/// </summary>
		private void ResetGraphicsObject(Graphics g) {
			g.ResetTransform();
			g.ResetClip();
		}

		/// <summary>
		/// Builds the text from the value, formatted in the invariant culture, followed by the
		/// caption (e.g. 60 and "rpm" give "60 rpm"). The text is centred under the track,
		/// captionGap below it. Nothing is drawn in vertical orientation.
		/// </summary>
		private void DrawCaption(Graphics g, Rectangle innerRect) {
			string text = string.Format("{0} {1}", this.value.ToString(CultureInfo.InvariantCulture), this.caption);
			
			SizeF textSize = g.MeasureString(text, this.captionFont);

			if(orientation == Orientation.Horizontal) {
				float x = innerRect.X + innerRect.Width / 2f - textSize.Width / 2f;
				float y = innerRect.Y + innerRect.Height + this.captionGap;

				using(Brush brush = new SolidBrush(this.captionColor)) {
					// The first paint with a non-bold font replaces captionFont with a bold copy,
					// so CaptionFont returns the bold font from then on.
					if(!captionFont.Bold)
						this.captionFont = new Font(this.captionFont, FontStyle.Bold);

					g.DrawString(text, captionFont, brush, x, y);
				}
			}
		}

		/// <summary>
		/// Works out yZero, the zero line's offset from the track start, and barWidth, the signed
		/// bar length in pixels. Both scale by track length divided by (maxValue - minValue), which
		/// the setters keep nonzero. The bar then runs from the zero line toward the value.
		/// </summary>
		private void DrawInterior(Graphics g, Rectangle innRect) {
			this.ResetGraphicsObject(g);
			g.SetClip(this.ClientRectangle);

			Color interiorColor1 = this.interiorColor;
			Color interiorColor2 = ColorUtils.StepColor(this.interiorColor, 20);

			if(orientation == Orientation.Horizontal) {
				int yZero = 0;
				// The default for a non-negative range. For example, range 0..100, width 310 and
				// value 60 give 60*310/100 = 186 pixels from the left end.
				int barWidth = (int)((value - this.minValue) * innRect.Width / (this.maxValue - this.minValue));
				
				Rectangle rbar = Rectangle.Empty;

				// For an all-negative range the zero line is at the right end. For example, range
				// -100..0, width 200 and value -25 give yZero 200 and barWidth -50, a bar from
				// X+150 that is 50 wide.
				if(this.minValue < 0 && this.maxValue <= 0) {
					yZero = innRect.Width;
					barWidth = (int)((value - this.maxValue) * innRect.Width / (this.maxValue - this.minValue));
				} else if(this.minValue >= 0 && this.maxValue > 0) {
					yZero = 0;
				} else {
					// For a range that spans zero, e.g. -50..50 with width 300, yZero = 150. A
					// value of 20 gives barWidth 60, drawn rightward from X+150; a value of -20
					// gives -60, drawn leftward from X+90.
					yZero = (int)((-this.minValue) * innRect.Width / (this.maxValue - this.minValue));
					barWidth = (int)(value * innRect.Width / (this.maxValue - this.minValue));
				}

				// A negative length is turned into a rectangle with positive width that starts
				// barWidth pixels before the zero line.
				if(barWidth < 0) {
					rbar = new Rectangle(innRect.X + yZero + barWidth, innRect.Y, -barWidth, innRect.Height);
				} else if(barWidth > 0) {
					rbar = new Rectangle(this.innerRect.X + yZero, innRect.Y, barWidth, innRect.Height);
				}

				// For a zero length rbar is still Rectangle.Empty, so no brush is built from it
				// and no bar is drawn.
				if(barWidth != 0) {
					using(LinearGradientBrush brush = new LinearGradientBrush(rbar, interiorColor1, interiorColor2, 270.0f)) {
						using(Pen pen = new Pen(brush)) {
							g.DrawRectangle(pen, rbar);
						}

						// The colours go base, shifted, base across the brush's gradient
						// direction. At 270 degrees here, and at 180 degrees in the vertical
						// branch, the shading runs across the bar's thickness rather than along
						// its length.
						ColorBlend blend = new ColorBlend();
						blend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
						blend.Colors = new Color[] { interiorColor1, interiorColor2, interiorColor1 };
						brush.InterpolationColors = blend;

						g.FillRectangle(brush, rbar);
					}
				}

				// Marks the zero position with a black line that reaches one pixel past each side
				// of the track.
				g.DrawLine(new Pen(Color.Black), innerRect.X + yZero, innRect.Y - 1, innerRect.X + yZero, innRect.Y + innRect.Height + 1);
			} else {
				int yZero = 0;
				// In the vertical case y grows downward, so a positive bar is drawn upward from
				// the zero line.
				int barWidth = (int)((value - this.minValue) * innRect.Height / (this.maxValue - this.minValue));
				Rectangle rbar = Rectangle.Empty;

				// For an all-negative range the zero line is the top edge, and the negative
				// barWidth extends the bar downward from it.
				if(this.minValue < 0 && this.maxValue <= 0) {
					yZero = 0;
					barWidth = (int)((value - this.maxValue) * innRect.Height / (this.maxValue - this.minValue));
				} else if(this.minValue >= 0 && this.maxValue > 0) {
					// For a non-negative range the zero line is the bottom edge of the track.
					yZero = innRect.Height;
				} else {
					yZero = (int)((-this.minValue) * innRect.Height / (this.maxValue - this.minValue));
					barWidth = (int)(value * innRect.Height / (this.maxValue - this.minValue));
				}

				if(barWidth < 0) {
					rbar = new Rectangle(innRect.X, innRect.Y + yZero, innRect.Width, -barWidth);
				} else if(barWidth > 0) {
					// The rectangle's top is barWidth above the zero line, so it ends exactly at
					// yZero.
					rbar = new Rectangle(this.innerRect.X, innRect.Y + yZero - barWidth, innRect.Width, barWidth);
				}

				if(barWidth != 0) {
					using(LinearGradientBrush brush = new LinearGradientBrush(rbar, interiorColor1, interiorColor2, 180.0f)) {
						using(Pen pen = new Pen(brush)) {
							g.DrawRectangle(pen, rbar);
						}

						ColorBlend blend = new ColorBlend();
						blend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
						blend.Colors = new Color[] { interiorColor1, interiorColor2, interiorColor1 };
						brush.InterpolationColors = blend;

						g.FillRectangle(brush, rbar);
					}
				}

				g.DrawLine(new Pen(Color.Black), innerRect.X - 1, innRect.Y + yZero, innerRect.X + innRect.Width + 1, innRect.Y + yZero);
			}
		}

		/// <summary>
		/// Draws majorScaleLinesNumber major ticks with labels, and minorScaleLinesNumber minor
		/// ticks between each pair of them. With fewer than two majors nothing is drawn, labels
		/// included, because both spacings divide by majorScaleLinesNumber - 1.
		/// </summary>
		private void DrawScaleLinesAndNumbers(Graphics g, Rectangle innRect) {
			if(this.majorScaleLinesNumber < 2)
				return;

			this.ResetGraphicsObject(g);
			g.SetClip(this.ClientRectangle);

			using(Pen pen = new Pen(this.majorScaleLinesColor, this.majorScaleLinesWidth)) {
				using(Pen pen2 = new Pen(this.minorScaleLinesColor, this.minorScaleLinesWidth)) {
					// Total tick count. The defaults give 11 + 9*10 = 101 ticks, spaced track
					// length / 100 apart, with majors every 10 units on a 0..100 range.
					int nbelements = this.majorScaleLinesNumber + this.minorScaleLinesNumber * (this.majorScaleLinesNumber - 1);
					float majorIncremental = (float)(this.maxValue - this.minValue) / (this.majorScaleLinesNumber - 1);

					// Labels get fewer decimals as the bounds get larger. The larger absolute
					// bound is truncated to a whole number and its digits counted: 0..100 gives 3
					// digits and "F0", 0..5 gives 1 digit and "F1", and 0..0.5 gives 0 digits and
					// "F2". The labels use the current culture, while the caption uses the
					// invariant culture.
					long maxabsvalue = Math.Max(Math.Abs((long)this.minValue), Math.Abs((long)this.maxValue));
					int maxpartsnb = 0;

					if(maxabsvalue > 0) {
						maxpartsnb = maxabsvalue.ToString(CultureInfo.InvariantCulture).Length;
					}

					int numberprecision = Math.Max(0, 2 - maxpartsnb);

					if(orientation == Orientation.Horizontal) {
						int majorCounter = 0;
						float incremental = innRect.Width / (nbelements - 1f);

						// The origin moves to each tick's base in turn, scaleLinesGap above the
						// track, and is then shifted by incremental after every tick. Ticks and
						// labels are drawn in coordinates relative to that point, with negative y
						// going upward.
						g.TranslateTransform(innRect.X, innRect.Y - this.scaleLinesGap);

						for(int i = 0; i < nbelements; i++) {
							// Selects the majors: with 9 minors, ticks 0, 10, 20 … 100 are major
							// and the rest are minor.
							if(i % (this.minorScaleLinesNumber + 1) == 0) {
								if(scaleLinesVisible)
									g.DrawLine(pen, new Point(0, 0), new Point(0, -this.majorScaleLinesLength));

								// This local value hides the gauge's value field inside the loop.
								// Labels run from minValue on the left to maxValue on the right.
								double value = this.minValue + majorCounter * majorIncremental;
								string numberformat = value.ToString("F" + numberprecision.ToString(CultureInfo.InvariantCulture));
								
								// An exact zero is printed as "0" whatever the precision. Only the
								// horizontal branch does this.
								if(value == 0) {
									numberformat = "0";
								}

								SizeF sizeOfString = g.MeasureString(numberformat, this.numbersFont);

								float x1 = -(sizeOfString.Width / 2);
								// The label is placed so that its bottom edge sits numbersGap
								// above the track: origin Y - scaleLinesGap, plus y1, plus the
								// label height equals Y - numbersGap.
								float y1 = -(this.numbersGap - this.scaleLinesGap + sizeOfString.Height);

								using(Brush brush = new SolidBrush(this.numbersColor)) {
									g.DrawString(numberformat, this.numbersFont, brush, x1, y1);
								}

								majorCounter += 1;
							} else if(scaleLinesVisible) {
								g.DrawLine(pen2, new Point(0, 0), new Point(0, -this.minorScaleLinesLength));
							}

							g.TranslateTransform(incremental, 0);
						}
					} else {
						int majorCounter = 0;
						float incremental = innRect.Height / (nbelements - 1f);

						// Vertical ticks sit to the left of the track and run from the top down.
						// Each label is right-aligned to end numbersGap left of the track and is
						// centred on its tick.
						g.TranslateTransform(innRect.X - this.scaleLinesGap, innRect.Y);

						for(int i = 0; i < nbelements; i++) {
							if(i % (this.minorScaleLinesNumber + 1) == 0) {
								if(this.scaleLinesVisible)
									g.DrawLine(pen, new Point(0, 0), new Point(-this.majorScaleLinesLength, 0));

								// Labels start at maxValue at the top and fall toward minValue at
								// the bottom.
								double value = this.maxValue - majorCounter * majorIncremental;
								string numberformat = value.ToString("F" + numberprecision.ToString(CultureInfo.InvariantCulture));
								SizeF sizeOfString = g.MeasureString(numberformat, this.numbersFont);
								float x1 = -(this.numbersGap - this.scaleLinesGap + sizeOfString.Width);
								float y1 = -(sizeOfString.Height / 2);

								using(Brush brush = new SolidBrush(this.numbersColor)) {
									g.DrawString(numberformat, this.numbersFont, brush, x1, y1);
								}

								majorCounter += 1;
							} else if(scaleLinesVisible) {
								g.DrawLine(pen2, new Point(0, 0), new Point(-this.minorScaleLinesLength, 0));
							}

							g.TranslateTransform(0, incremental);
						}
					}
				}
			}
		}

		/// <summary>
		/// Centres the track across the control and insets it by innerRectMargin at both ends. The
		/// default 330x62 horizontal control gives X 10, Y 26, width 310 and height 10.
		/// </summary>
		private void DrawInnerRect(Graphics g, out Rectangle innRect) {
			this.ResetGraphicsObject(g);
			g.SetClip(this.ClientRectangle);

			using(Brush brush = new SolidBrush(this.innerRectFillColor)) {
				innRect = new Rectangle();

				if(orientation == Orientation.Horizontal) {
					innRect.X = this.innerRectMargin;
					innRect.Y = this.ClientRectangle.Height / 2 - this.innerRectThickness / 2;
					innRect.Width = this.ClientRectangle.Width - 2 * this.innerRectMargin;
					innRect.Height = this.innerRectThickness;
				} else {
					innRect.X = this.ClientRectangle.Width / 2 - this.innerRectThickness / 2;
					innRect.Y = this.innerRectMargin;
					innRect.Width = this.innerRectThickness;
					innRect.Height = this.ClientRectangle.Height - 2 * this.innerRectMargin;
				}

				g.FillRectangle(brush, innRect);

				// The outline uses the same colour as the fill, so it only adds the extra pixel
				// row and column that DrawRectangle covers past the width and height.
				using(Pen pen = new Pen(brush)) {
					g.DrawRectangle(pen, innRect);
				}
			}
		}

		private void DrawBackground(Graphics g) {
			Color color1 = this.BackColor;
			Color color2 = ColorUtils.StepColor(this.BackColor, 20);

			this.ResetGraphicsObject(g);
			g.SetClip(this.ClientRectangle);

			// The gradient runs top to bottom at 90 degrees when horizontal, and left to right at
			// 0 degrees when vertical. Without IsBackColorGradient nothing is filled here.
			if(orientation == Orientation.Horizontal) {
				if(this.isBackColorGradient) {
					using(Brush brush = new LinearGradientBrush(this.ClientRectangle, color1, color2, 90.0f)) {
						g.FillRectangle(brush, this.ClientRectangle);
					}
				}
			} else {
				if(this.isBackColorGradient) {
					using(Brush brush = new LinearGradientBrush(this.ClientRectangle, color1, color2, 0.0f)) {
						g.FillRectangle(brush, this.ClientRectangle);
					}
				}
			}

			if(this.borderVisible) {
				Rectangle rint = new Rectangle();
				{
					rint.X = 2;
					rint.Y = 2;
					rint.Width = this.ClientRectangle.Width - 4;
					rint.Height = this.ClientRectangle.Height - 4;
				}

				// A GraphicsPath defaults to alternate fill mode, so the clip becomes only the
				// 2-pixel band between the outer and inner rectangles. Filling the whole client
				// area then paints just that frame.
				GraphicsPath gp = new GraphicsPath();
				gp.AddRectangle(this.ClientRectangle);
				gp.AddRectangle(rint);

				g.SetClip(gp);

				using(Brush brush = new SolidBrush(this.borderColor)) {
					g.FillRectangle(brush, this.ClientRectangle);
				}
			}
		}
		#endregion

		#region	IWidgetControl methods
		/// <summary>
		/// propertyValue must not be null, since each branch calls ToString on it. Calls from other
		/// threads are reposted with BeginInvoke and return before the value is applied.
		/// </summary>
		public void SetPropertyValue(string propertyName, object propertyValue) {
			if(this.InvokeRequired) {
				this.BeginInvoke((MethodInvoker)delegate() { this.SetPropertyValue(propertyName, propertyValue); });

				return;
			}

			switch(propertyName) {
				case _PSVALUE_PROPERTY_NAME:
					double currentValue;

					// There are three parsing tiers: a plain invariant-culture number; then a
					// number followed by one of the listed units; then "number rest", split at the
					// first space. Text matching none of them leaves every value unchanged. For
					// the value key, the unit or the rest also becomes Caption.
					if(double.TryParse(propertyValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentValue)) {
						this.localValue = currentValue;

						this.UpdateValueMinMax();
					} else {
						// The match need not cover the whole text, and a comma decimal is turned
						// into a dot. So "12,5 bar" gives 12.5 with caption "bar", and "3 sec"
						// gives 3 with caption "s".
						Match match = Regex.Match(propertyValue.ToString(), "([\\-\\+]?\\d+([.,]\\d+)?) *(ms|s|Hz|%|A|rpm|V|m³/h|bar)");
						if(match.Success) {
							if(double.TryParse(match.Groups[1].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentValue))
								this.localValue = currentValue;

							this.UpdateValueMinMax();

							this.Caption = match.Groups[3].ToString();
						} else {
							// This catches units not in the pattern. "7 widgets" gives 7 and
							// caption "widgets". If the first part is not a number, Caption is
							// still set and the value stays.
							string[] strarray = propertyValue.ToString().Split(new char[] {' '}, 2);

							if(strarray.Length == 2) {
								if(double.TryParse(strarray[0], NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentValue))
									this.localValue = currentValue;

								this.UpdateValueMinMax();

								this.Caption = strarray[1];
							}
						}
					}

					break;
				case _PSMINVALUE_PROPERTY_NAME:
					double currentMinValue;

					// Same parsing tiers as the value key, but the minimum never changes Caption.
					if(double.TryParse(propertyValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentMinValue)) {
						this.localMinValue = currentMinValue;

						this.UpdateValueMinMax();
					} else {
						Match match = Regex.Match(propertyValue.ToString(), "([\\-\\+]?\\d+([.,]\\d+)?) *(ms|s|Hz|%|A|rpm|V|m³/h|bar)");
						if(match.Success) {
							if(double.TryParse(match.Groups[1].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentMinValue))
								this.localMinValue = currentMinValue;

							this.UpdateValueMinMax();
						} else {
							string[] strarray = propertyValue.ToString().Split(new char[] {' '}, 2);

							if(strarray.Length == 2) {
								if(double.TryParse(strarray[0], NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentMinValue))
									this.localMinValue = currentMinValue;

								this.UpdateValueMinMax();
							}
						}
					}

					break;
				case _PSMAXVALUE_PROPERTY_NAME:
					double currentMaxValue;

					if(double.TryParse(propertyValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentMaxValue)) {
						this.localMaxValue = currentMaxValue;

						this.UpdateValueMinMax();
					} else {
						Match match = Regex.Match(propertyValue.ToString(), "([\\-\\+]?\\d+([.,]\\d+)?) *(ms|s|Hz|%|A|rpm|V|m³/h|bar)");
						if(match.Success) {
							if(double.TryParse(match.Groups[1].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentMaxValue))
								this.localMaxValue = currentMaxValue;

							this.UpdateValueMinMax();
						} else {
							string[] strarray = propertyValue.ToString().Split(new char[] {' '}, 2);

							if(strarray.Length == 2) {
								if(double.TryParse(strarray[0], NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out currentMaxValue))
									this.localMaxValue = currentMaxValue;

								this.UpdateValueMinMax();
							}
						}
					}

					break;
				case _PSUNIT_CAPTION_PROPERTY_NAME:
					this.Caption = propertyValue.ToString();
					break;
			}
		}

		/// <summary>
		/// Pushes the local fields through the guarded setters, which silently reject out-of-order
		/// values, so the order of these calls matters.
		/// </summary>
		private void UpdateValueMinMax() {
			double tempValue = this.localValue;

			// The first attempt only succeeds if the new value already fits the current range. The
			// second attempt below retries it after the range has been widened.
			this.Value = this.localValue;

			// A value outside the received bounds becomes the new bound. For example, with a range
			// of 0..100 and value 60, receiving 150 sets MaxValue to 150 (it is above 0 and at
			// least 60), and then Value to 150. Until a maximum is received, localMaxValue is 0,
			// so the first positive value becomes the maximum.
			if(this.localValue < this.localMinValue) {
				this.MinValue = this.localValue;
				this.MaxValue = this.localMaxValue;
			} else if(this.localValue > this.localMaxValue) {
				this.MinValue = this.localMinValue;
				this.MaxValue = this.localValue;
			} else {
				this.MinValue = this.localMinValue;
				this.MaxValue = this.localMaxValue;
			}

			this.Value = tempValue;
		}

		/// <summary>
		/// Returns a boxed double for the three numeric keys, the caption string for the unit key,
		/// and null for any other name.
		/// </summary>
		public object GetPropertyValue(string propertyName) {
			object propertyValue = null;

			switch(propertyName) {
				case _PSVALUE_PROPERTY_NAME:
					propertyValue = Value;
					break;
				case _PSMINVALUE_PROPERTY_NAME:
					propertyValue = MinValue;
					break;
				case _PSMAXVALUE_PROPERTY_NAME:
					propertyValue = MaxValue;
					break;
				case _PSUNIT_CAPTION_PROPERTY_NAME:
					propertyValue = Caption;
					break;
			}

			return propertyValue;
		}

		/// <summary>
		/// Assigning null is ignored, so once set the type can only be replaced, never cleared.
		/// </summary>
		public Type PropertyObjectType {
			get {
				return this.propertyObjectType;
			}
			set {
				if(value != null)
					this.propertyObjectType = value;
			}
		}
		/// <summary>
		/// Returns the live dictionary, so changes made by callers affect this control.
		/// </summary>
		public Dictionary<string, PropertyModel> GetAttributesPropertiesList() {
			return this.propertiesList;
		}

		public void SetPropertiesSubscriber(IUIHandler guiHandler) {
			this.uiHandler = guiHandler;
		}
		#endregion

		#region POSITIONING METHODS
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// The track rectangle from the most recent paint, or empty before the first one.
		/// </summary>
		protected Rectangle InnerRect {
			get {
				return this.innerRect;
			}
		}
		#endregion

		#region SETTING PROPERTIES
		[Category("Linear gauge General")]
		[Browsable(true)]
		public Orientation Orientation {
			get {
				return this.orientation;
			}

			set {
				this.orientation = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge General")]
		[Browsable(true)]
		public Color InteriorColor {
			get {
				return this.interiorColor;
			}

			set {
				this.interiorColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Border")]
		[Browsable(true)]
		public Color BorderColor {
			get {
				return this.borderColor;
			}

			set {
				this.borderColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Border")]
		[Browsable(true)]
		public bool BorderVisible {
			get {
				return this.borderVisible;
			}

			set {
				this.borderVisible = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Border")]
		[Browsable(true)]
		public bool IsBackColorGradient {
			get {
				return this.isBackColorGradient;
			}

			set {
				this.isBackColorGradient = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Value,Min,Max")]
		[Browsable(true)]
		public double Value {
			get {
				return this.value;
			}

			set {
				if(this.value != value && value >= this.minValue && value <= this.maxValue) {
					this.value = value;
					this.Refresh();
				}
			}
		}

		[Category("Linear gauge Value,Min,Max")]
		[Browsable(true)]
		public double MaxValue {
			get {
				return this.maxValue;
			}

			set {
				if(this.maxValue != value && value > this.minValue && value >= this.value) {
					this.maxValue = value;
					this.Refresh();
				}
			}
		}

		[Category("Linear gauge Value,Min,Max")]
		[Browsable(true)]
		public double MinValue {
			get {
				return this.minValue;
			}

			set {
				if(this.minValue != value && value < this.maxValue && value <= this.value) {
					this.minValue = value;
					this.Refresh();
				}
			}
		}

		[Category("Linear gauge Inner rectangle")]
		[Browsable(true)]
		public int InnerRectMargin {
			get {
				return this.innerRectMargin;
			}

			set {
				this.innerRectMargin = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Inner rectangle")]
		[Browsable(true)]
		public int InnerRectThickness {
			get {
				return this.innerRectThickness;
			}

			set {
				this.innerRectThickness = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Inner rectangle")]
		[Browsable(true)]
		public Color InnerRectFillColor {
			get {
				return this.innerRectFillColor;
			}

			set {
				this.innerRectFillColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Scale lines")]
		[Browsable(true)]
		public int ScaleLinesGap {
			get {
				return this.scaleLinesGap;
			}

			set {
				this.scaleLinesGap = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Scale lines")]
		[Browsable(true)]
		public bool ScaleLinesVisible {
			get {
				return this.scaleLinesVisible;
			}

			set {
				this.scaleLinesVisible = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Major scale")]
		[Browsable(true)]
		public int MajorScaleLinesNumber {
			get {
				return this.majorScaleLinesNumber;
			}

			set {
				this.majorScaleLinesNumber = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Major scale")]
		[Browsable(true)]
		public int MajorScaleLinesLength {
			get {
				return this.majorScaleLinesLength;
			}

			set {
				this.majorScaleLinesLength = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Major scale")]
		[Browsable(true)]
		public int MajorScaleLinesWidth {
			get {
				return this.majorScaleLinesWidth;
			}

			set {
				this.majorScaleLinesWidth = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Major scale")]
		[Browsable(true)]
		public Color MajorScaleLinesColor {
			get {
				return this.majorScaleLinesColor;
			}

			set {
				this.majorScaleLinesColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Minor scale")]
		[Browsable(true)]
		public int MinorScaleLinesNumber {
			get {
				return this.minorScaleLinesNumber;
			}

			set {
				this.minorScaleLinesNumber = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Minor scale")]
		[Browsable(true)]
		public int MinorScaleLinesLength {
			get {
				return this.minorScaleLinesLength;
			}

			set {
				this.minorScaleLinesLength = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Minor scale")]
		[Browsable(true)]
		public int MinorScaleLinesWidth {
			get {
				return this.minorScaleLinesWidth;
			}

			set {
				this.minorScaleLinesWidth = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Minor scale")]
		[Browsable(true)]
		public Color MinorScaleLinesColor {
			get {
				return this.minorScaleLinesColor;
			}

			set {
				this.minorScaleLinesColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Numbers")]
		[Browsable(true)]
		public int NumbersGap {
			get {
				return this.numbersGap;
			}

			set {
				this.numbersGap = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Numbers")]
		[Browsable(true)]
		public Color NumbersColor {
			get {
				return this.numbersColor;
			}

			set {
				this.numbersColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Numbers")]
		[Browsable(true)]
		public Font NumbersFont {
			get {
				return this.numbersFont;
			}

			set {
				this.numbersFont = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Captions")]
		[Browsable(true)]
		public string Caption {
			get {
				return this.caption;
			}

			set {
				this.caption = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Captions")]
		[Browsable(true)]
		public int CaptionGap {
			get {
				return this.captionGap;
			}

			set {
				this.captionGap = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Captions")]
		[Browsable(true)]
		public Color CaptionColor {
			get {
				return this.captionColor;
			}

			set {
				this.captionColor = value;
				this.Refresh();
			}
		}

		[Category("Linear gauge Captions")]
		[Browsable(true)]
		public Font CaptionFont {
			get {
				return this.captionFont;
			}

			set {
				this.captionFont = value;
				this.Refresh();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Description("The gauge current value.")]
		public PropertyModel PSValue {
			get {
				return this.propertiesList[PSLinearGauge._PSVALUE_PROPERTY_NAME];
			}
			set {
				this.propertiesList[PSLinearGauge._PSVALUE_PROPERTY_NAME] = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Description("The gauge minimum value.")]
		public PropertyModel PSMinValue {
			get {
				return this.propertiesList[PSLinearGauge._PSMINVALUE_PROPERTY_NAME];
			}
			set {
				this.propertiesList[PSLinearGauge._PSMINVALUE_PROPERTY_NAME] = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Description("The gauge maximum value.")]
		public PropertyModel PSMaxValue {
			get {
				return this.propertiesList[PSLinearGauge._PSMAXVALUE_PROPERTY_NAME];
			}
			set {
				this.propertiesList[PSLinearGauge._PSMAXVALUE_PROPERTY_NAME] = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Description("The gauge unit caption for the displayed value.")]
		public PropertyModel PSUnitCaption {
			get {
				return this.propertiesList[PSLinearGauge._PSUNIT_CAPTION_PROPERTY_NAME];
			}
			set {
				this.propertiesList[PSLinearGauge._PSUNIT_CAPTION_PROPERTY_NAME] = value;
			}
		}
		#endregion
	}
}

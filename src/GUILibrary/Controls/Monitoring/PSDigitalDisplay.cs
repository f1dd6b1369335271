/*
 * Shows a text value as a row of segment-style digit cells, with one strip above and a
 * unit-caption strip below, and exchanges the value and unit with an external data link through
 * IWidgetControl. The constructor builds two nested DBLayoutPanel grids: an outer one with three
 * rows, and an inner one whose column count follows NbDigit. Value, CaptionUnit and the appearance
 * properties store into fields and call RefreshAll. RefreshAll's repaint fires the panels' Paint
 * handlers, which hand each DrawingZone cell a fresh Drawer that GetDrawerObject builds from the
 * current fields. SetPropertyValue moves the call to the UI thread and parses incoming data into
 * Value and CaptionUnit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using GUILibrary.Controls.Monitoring.DigitalDisplay;
using GUILibrary.Controls.Monitoring.DigitalDisplay.Context;
using GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace GUILibrary.Controls.Monitoring
{
    /// <summary>
    /// A widget usable in the GUI MetaDesigner to display any value in an OCD format.
    /// </summary>
    public class PSDigitalDisplay : Control, IWidgetControl
    {
        #region Members

        /// <summary>
        /// Keeps the model for the type of the external datasource binded to this widget.
        /// </summary>
        private Type propertyObjectType;

        /// <summary>
        /// The name of the PSValue property.
        /// </summary>
        private const String _PSVALUE_PROPERTY_NAME ="PSValue";

        /// <summary>
        /// The name of the PSUnitCaption property.
        /// </summary>
        private const String _PSUNIT_CAPTION_PROPERTY_NAME = "PSUnitCaption";

        /// <summary>
        /// Keeps the height of the zone drawn on the top of the widget.
        /// </summary>
        private int topZoneHeight = 20;

        /// <summary>
        /// Keeps the height of the zone drawn on the bottom of the widget.
        /// </summary>
        private int bottomZoneHeight = 20;

        /// <summary>
        /// Keeps the width of the zone drawn between two successive digits.
        /// </summary>
        private int interZoneWidth = 5;

        /// <summary>
        /// Keeps the number of digits that can be displayed.
        /// </summary>
        private byte nbDigit = 5;

        /// <summary>
        /// Keeps the transparency value used to drawn inactive segments.
        /// </summary>
        private int segmentInactiveAlpha = 20;

        /// <summary>
        /// Keeps the space width between two segments butt.
        /// </summary>
        private int segmentSpaceWidth = 4;

        /// <summary>
        /// Keeps the thickness of segments.
        /// </summary>
        private int segmentThickness = 5;

        /// <summary>
        /// Keeps the color of the segments.
        /// </summary>
        private Color segmentColor = Color.DarkRed;

        /// <summary>
        /// The manner to draw the segment:
        /// - only the border.
        /// - fill the background.
        /// </summary>
        private DrawDigitMode segmentDrawMode;

        /// <summary>
        /// The value to be displayed.
        /// </summary>
        protected String value;

        /// <summary>
        /// The captiom of the value unit.
        /// </summary>
        protected String captionUnit = String.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// The call order matters. InitializeComponent creates the container that Dispose releases,
        /// InitializeComponent2 registers the two PropertyModel entries that PSValue and
        /// PSUnitCaption read, and InitializeComponent3 builds the panels that every paint and
        /// refresh path uses.
        /// </summary>
        public PSDigitalDisplay()
        {
            InitializeComponent();

            InitializeComponent2();

            InitializeComponent3();
        }

        private void InitializeComponent2()
        {
            // Double buffering, with all painting done in WM_PAINT and by the control itself,
            // keeps the frequent repaints from Value updates from flickering; ResizeRedraw
            // repaints the whole control on each resize so the digit cells scale with it.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint,  true);
            this.SetStyle(ControlStyles.UserPaint,             true);
            this.SetStyle(ControlStyles.ResizeRedraw,          true);

            // With the default 20-pixel top and bottom zones, a 60-pixel height leaves a 20-pixel
            // middle row for the digits.
            Size = new Size(100, 60);
            BackColor = Color.DarkRed;

            // Both keys are added once, in the constructor, so the PSValue and PSUnitCaption
            // getters always find them; adding the same key a second time would throw
            // ArgumentException.
            propertiesList.Add(_PSVALUE_PROPERTY_NAME, new PropertyModel(0));
            propertiesList.Add(_PSUNIT_CAPTION_PROPERTY_NAME, new PropertyModel(0));
        }

        private void InitializeComponent3()
        {
            // Layout of the control stays suspended while both panels are built;
            // ResumeLayout(false) does not run the pending layout pass at once.
            this.SuspendLayout();

                // The digit panel must exist before the global layout is built, because
                // ResetGlobalLayoutZones places dynamicNestedZone in the middle row.
                this.InitializeDynamicNestedLayout  ();
                this.InitializeGlobalLayout         ();

                // Only globalZone is a direct child; the digit panel reaches the control through
                // the middle cell of globalZone.
                this.Controls.Add(globalZone);

            this.ResumeLayout(false);

        }

        /// <summary>
        /// Initialize the global layout (the main zone).
        /// </summary>
        private void InitializeGlobalLayout()
        {
            // Filling the control with zero margin and padding lets the three rows span the whole
            // client area.
            this.globalZone                                         = new DBLayoutPanel();
            this.globalZone.Dock                                    = DockStyle.Fill;
            this.globalZone.Margin = new System.Windows.Forms.Padding(0);
            this.globalZone.Padding = new System.Windows.Forms.Padding(0);

            this.globalZone.ColumnStyles.Clear                      ();
            this.globalZone.ColumnCount                             = 1;
            // A single full-width column; the rows are defined in ResetGlobalLayoutZones.
            this.globalZone.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,100F));

            // Each paint of this panel reassigns the drawers of the top and bottom cells, so a
            // caption change shows up on the next repaint.
            this.globalZone.Paint += globalLayout_Paint;

            ResetGlobalLayoutZones(true);
        }

        /// <summary>
        /// Re-initialize the global layout (the main zone).
        /// </summary>
        private void ReInitializeGlobalLayout(bool suspendLayout)
        {
            this.ResetGlobalLayoutZones(suspendLayout);
        }

        /// <summary>
        /// Reset the dynamic nested zones inside the global layout.
        /// </summary>
        private void ResetGlobalLayoutZones(bool suspendLayout)
        {
            // The flag lets a caller that has already suspended layout skip this nested
            // suspend/resume pair.
            if(suspendLayout)
                this.globalZone.SuspendLayout();

            // Rows are rebuilt from scratch: the top row has an absolute height, the middle row
            // takes all remaining height, and the bottom row has an absolute height. A 60-pixel
            // control with both zones at 20 gives the middle row 20 pixels.
            this.globalZone.RowStyles.Clear();
            this.globalZone.RowCount = 3;
            
            this.globalZone.RowStyles.Add(new RowStyle(SizeType.Absolute, topZoneHeight));
            this.globalZone.RowStyles.Add(new RowStyle(SizeType.Percent,100F));
            this.globalZone.RowStyles.Add(new RowStyle(SizeType.Absolute, bottomZoneHeight));

            // The old cells are discarded and new DrawingZone instances go into rows 0 and 2.
            // PaintGlobalZone finds these cells by position, so the row assignment here must stay
            // in step with it.
            this.globalZone.Controls.Clear();
            this.globalZone.Controls.Add(new DrawingZone(), 0, 0);
            this.globalZone.Controls.Add(this.dynamicNestedZone, 0, 1);
            this.globalZone.Controls.Add(new DrawingZone(), 0, 2);

            if(suspendLayout)
                this.globalZone.ResumeLayout();
        }

        /// <summary>
        /// Update the dynamic nested zones inside the global layout.
        /// </summary>
        private void UpdateGlobalLayoutZones(bool suspendLayout)
        {
            if(suspendLayout)
                this.globalZone.SuspendLayout();

            // Only the heights change, and the cell controls stay in place. This relies on
            // ResetGlobalLayoutZones having created all three row styles.
            this.globalZone.RowStyles[0].Height  = topZoneHeight;
            this.globalZone.RowStyles[2].Height  = bottomZoneHeight;

            if (suspendLayout)
                this.globalZone.ResumeLayout();
        }

        /// <summary>
        /// Initialize the nested layout that is adjusted according to NbDigit property (the main zone).
        /// </summary>
        private void InitializeDynamicNestedLayout()
        {

            this.dynamicNestedZone = new DBLayoutPanel();
            this.dynamicNestedZone.Dock = DockStyle.Fill;
            this.dynamicNestedZone.Margin = new System.Windows.Forms.Padding(0);
            this.dynamicNestedZone.Padding = new System.Windows.Forms.Padding(0);

            this.dynamicNestedZone.RowStyles.Clear();
            this.dynamicNestedZone.RowCount = 1;
            // One row fills the middle cell; the columns depend on nbDigit and are built in
            // ResetDynamicNestedLayoutZones.
            this.dynamicNestedZone.RowStyles.Add(new RowStyle(SizeType.Percent,100F));

            // Each paint of this panel assigns drawers to the interior cells from the current
            // Value.
            this.dynamicNestedZone.Paint += dynamicNestedLayout_Paint;

            ResetDynamicNestedLayoutZones(true);
        }

        /// <summary>
        /// Re-initialize the nested layout that is adjusted according to NbDigit property (the main zone).
        /// </summary>
        private void ReInitializeDynamicNestedLayout(bool suspendLayout)
        {
            this.ResetDynamicNestedLayoutZones(suspendLayout);
        }

        /// <summary>
        /// Reset the dynamic nested zones inside the global dynamic layout.
        /// </summary>
        private void ResetDynamicNestedLayoutZones(bool suspendLayout)
        {
            if (suspendLayout)
                this.dynamicNestedZone.SuspendLayout();

            // Old cells and column styles are dropped so the grid can be rebuilt for a changed
            // digit count.
            this.dynamicNestedZone.Controls.Clear();
            this.dynamicNestedZone.ColumnStyles.Clear();

            // Columns alternate gap, digit, gap, and so on, and end on a gap, giving 2*nbDigit+1
            // columns. With nbDigit 5 there are 11 columns: even indexes 0 to 10 are gaps and odd
            // indexes 1 to 9 are digits. With nbDigit 0 only one gap column remains.
            this.dynamicNestedZone.ColumnCount = nbDigit + (nbDigit+1);
            for (var columnIndex = 0; columnIndex < dynamicNestedZone.ColumnCount; columnIndex++)
            {
                // Gaps get a fixed pixel width. Every digit column has the same 100 percent
                // weight, so the digits share the remaining width equally.
                if(columnIndex % 2 == 0) // inter zone
                    this.dynamicNestedZone.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,interZoneWidth));
                else // data zone
                    this.dynamicNestedZone.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

                // Every column, gap or digit, gets its own DrawingZone, so PaintNestedZone can
                // cast the result of GetControlFromPosition at any index.
                this.dynamicNestedZone.Controls.Add(new DrawingZone(), columnIndex, 0);
            }

            // ResumeLayout(false) defers the layout pass; RefreshAll or the resume of the
            // enclosing panel runs it.
            if (suspendLayout)
                this.dynamicNestedZone.ResumeLayout(false);
        }

        /// <summary>
        /// Update the dynamic nested zones inside the global dynamic layout.
        /// </summary>
        private void UpdateDynamicNestedLayoutZones(bool suspendLayout)
        {
            if (suspendLayout)
                this.dynamicNestedZone.SuspendLayout();

            // Update only the width of the inter-zone; the width of digits is not impacted.
            for (var columnIndex = 0; columnIndex < dynamicNestedZone.ColumnCount; columnIndex++)
            {
                // The column count is left untouched, so this only holds while ColumnStyles still
                // matches the grid built for the current nbDigit; a change to NbDigit goes through
                // the reset path instead.
                if (columnIndex % 2 == 0) // inter zone
                    this.dynamicNestedZone.ColumnStyles[columnIndex].Width = interZoneWidth;
            }
            
            if (suspendLayout)
                this.dynamicNestedZone.ResumeLayout(false);
        }


        /// <summary>
        /// Handle the paint event the of globalZone.
        /// </summary>
        private void globalLayout_Paint(object sender, PaintEventArgs e)
        {
            // Drawers are rebuilt on every paint, so changes to the caption or the segment
            // settings need only a repaint.
            PaintGlobalZone();
        }

        /// <summary>
        /// Handle the paint event the of dynamicNestedZone.
        /// </summary>
        private void dynamicNestedLayout_Paint(object sender, PaintEventArgs e)
        {
            PaintNestedZone();
        }
        #endregion

        #region Draw

        /// <summary>
        /// Paint the global zone.
        /// </summary>
        protected virtual void PaintGlobalZone()
        {
            // Upper zone.

                var drawerObject = (StringDrawer)this.GetDrawerObject("str");
                (globalZone.GetControlFromPosition(0, 0) as DrawingZone).DrawerObject = drawerObject;

            // Down zone.

                drawerObject = (StringDrawer)this.GetDrawerObject("str");
                // Only the bottom drawer receives the unit caption; the top drawer keeps the text
                // its StringDrawer was created with.
                drawerObject.StringValue = this.captionUnit;
                (globalZone.GetControlFromPosition(0, 2) as DrawingZone).DrawerObject = drawerObject;
        }

        /// <summary>
        /// Paint the dynamic nested zone.
        /// </summary>
        protected virtual void PaintNestedZone()
        {
            // Select string to be drawn.
            string selectedString = value ?? string.Empty;

            // Error if there are not enough digits.
            if (selectedString.Replace(".", string.Empty).Length > nbDigit)
            {
                // Draw the error.
                for (int columnIndex = dynamicNestedZone.ColumnCount - 1; columnIndex >= 0; columnIndex--)
                {
                    var drawingZoneObj = ((DrawingZone)dynamicNestedZone.GetControlFromPosition(columnIndex, 0));

                    // This branch runs when the value has too many characters. Decimal points do
                    // not count, because they sit in gaps: "123456" with nbDigit 5 counts 6 and
                    // lands here, while "1234.5" counts 5 and fits. A minus sign counts as one
                    // digit.
                    if (columnIndex % 2 != 0)
                    { // Data zone.
                        // Every digit cell shows the error glyph, whatever the value's characters
                        // are.
                        drawingZoneObj.DrawerObject = GetDrawerObject("E");
                    }
                    else
                    {
                        // Inter zone.
                        if (columnIndex > 0 && columnIndex < dynamicNestedZone.ColumnCount - 1)
                        {
                            // Interior gaps are cleared to an unlit point; the two outer gap
                            // columns, 0 and ColumnCount-1, never receive a drawer here or in the
                            // normal path.
                            drawingZoneObj.DrawerObject = GetDrawerObject(string.Empty);
                        }
                    }
                }
                // The return skips the normal path, so no character of the overflowing value is
                // drawn.
                return;
            }

            // Draw.
            for (int columnIndex = dynamicNestedZone.ColumnCount - 1, charIndex = selectedString.Length-1; columnIndex >= 0; columnIndex--)
            {
                // Columns are walked from right to left while charIndex walks the string from its
                // end. The value is therefore right-aligned, and the unused leading digit cells
                // stay unlit.
                var drawingZoneObj = ((DrawingZone)dynamicNestedZone.GetControlFromPosition(columnIndex, 0));

                // Trace for "12.5" with nbDigit 5 (11 columns). Column 10 is skipped and column 9
                // draws "5". Gap 8 takes "." as a lit point, and column 7 draws "2". Gap 6 sees
                // "1", draws an unlit point and leaves the "1" for column 5, which draws it. Gap 4
                // and digit cells 3 and 1 stay unlit.
                if (columnIndex % 2 != 0)
                { // Data zone.
                    // Draw the associated character.
                    if(charIndex >= 0)
                    {
                        // Each character is passed through as is. GetDrawerObject shows any
                        // character it does not recognise, such as a letter from a raw non-numeric
                        // value, as an unlit digit.
                        string stringToDraw = selectedString.Substring(charIndex, 1);

                        drawingZoneObj.DrawerObject = GetDrawerObject(stringToDraw);
                        charIndex--; 
                    }

                    // Draw the prefix character.
                    else
                    {
                        // null selects the unlit digit drawer for the leading cells once the
                        // string is used up.
                        drawingZoneObj.DrawerObject = GetDrawerObject(null);
                    }
                }
                else
                {// Inter zone.
                    // The outer gaps at both ends are never drawn; only a gap between two digit
                    // cells can hold a decimal point.
                    if (columnIndex > 0 && columnIndex < dynamicNestedZone.ColumnCount - 1)
                    {
                        // Draw eventually a decimal point.
                        if (charIndex >= 0)
                        {// There are digits left.
                            string stringToDraw = selectedString.Substring(charIndex, 1);
                            
                            // A gap consumes the character only if it is a point. Any other
                            // character is left for the digit cell to the left, and the gap gets
                            // an unlit point.
                            if(stringToDraw != ".")
                                stringToDraw = string.Empty;

                            drawingZoneObj.DrawerObject = GetDrawerObject(stringToDraw);

                            // charIndex moves on only after a lit point, which keeps each
                            // remaining character lined up with a digit cell.
                            if(stringToDraw.Length > 0)
                                charIndex--;
                        }
                        else
                        {// No more remaining digits.
                            drawingZoneObj.DrawerObject = GetDrawerObject(string.Empty);
                        }

                    }
                }
            }
        }
        #endregion

        #region Drawers

        /// <summary>
        /// Dictionary to retrieve a Drawer implementation.
        /// </summary>
        protected IDictionary<String, Drawer> drawerPalette;

        /// <summary>
        /// Returns the appropriate drawer object according to the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected virtual Drawer GetDrawerObject(String id)
        {
            // Null character.
            if (id == null)
                return new DigitInactiveDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            // Error character.
            if(id == "E")
                return new DigitErrorDrawer(segmentThickness, segmentInactiveAlpha,
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            // Each call builds a new drawer from the current segment fields, with no caching, so
            // changes to thickness, alpha, spacing, mode or color apply on the next paint. null
            // and any unrecognised id fall back to an unlit digit. "E" gives the error glyph,
            // "str" a text drawer, "." a lit point and the empty string an unlit point.
            if (id == "-")
                return new DigitMinusDrawer(segmentThickness, segmentInactiveAlpha,
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "0")
                return new DigitZeroDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "1")
                return new DigitOneDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "2")
                return new DigitTwoDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "3")
                return new DigitThreeDrawer(segmentThickness, segmentInactiveAlpha,
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "4")
                return new DigitFourDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "5")
                return new DigitFiveDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "6")
                return new DigitSixDrawer(segmentThickness, segmentInactiveAlpha, 
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "7")
                return new DigitSevenDrawer(segmentThickness, segmentInactiveAlpha,
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "8")
                return new DigitEightDrawer(segmentThickness, segmentInactiveAlpha,
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);
            if (id == "9")
                return new DigitNineDrawer( segmentThickness, segmentInactiveAlpha,
                                              segmentSpaceWidth, segmentDrawMode, segmentColor);

            // String display.
            if(id == "str")
                return new StringDrawer("", segmentColor);
        
            // Decimal point character.
            if (id == ".")
                return new DecimalPointDrawer(drawActiveDecimalPoint: true, 
                        segmentThickness: segmentThickness, alpha: segmentInactiveAlpha, 
                        spaceWidth: segmentSpaceWidth, drawMode: segmentDrawMode, 
                        color: segmentColor);

            // Inter zone.
            if (id == string.Empty)
                return new DecimalPointDrawer(drawActiveDecimalPoint: false,
                        segmentThickness: segmentThickness, alpha: segmentInactiveAlpha,
                        spaceWidth: segmentSpaceWidth, drawMode: segmentDrawMode,
                        color: segmentColor);

            // Inactive.
            return new DigitInactiveDrawer(segmentThickness, segmentInactiveAlpha, 
                                            segmentSpaceWidth, segmentDrawMode, segmentColor);
        }
        #endregion

        #region Refresh

        /// <summary>
        /// Refresh the widget.
        /// </summary>
        private void RefreshAll()
        {
            // Both panels are laid out before the synchronous Refresh, so the repaint, which
            // assigns the drawers in the Paint handlers, sees the current cell sizes.
            this.globalZone.PerformLayout();
            this.dynamicNestedZone.PerformLayout();
            Refresh();
        }
        #endregion

        #region IWidgetControl implementation

        public System.Type PropertyObjectType
        {
            get { return propertyObjectType; }
            // A null assignment is ignored and the previous type is kept.
            set { if (value != null) propertyObjectType = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; a change made through it also changes what
        /// PSValue and PSUnitCaption return.
        /// </summary>
        public Dictionary<string, PropertyModel> GetAttributesPropertiesList()
        {
            return propertiesList;
        }

        /// <summary>
        /// The body is empty, so the handler is not kept and nothing is reported back through it.
        /// </summary>
        public void SetPropertiesSubscriber(IUIHandler handlerIUIChanged)
        {
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            // A call from a non-UI thread is re-posted to the UI thread with BeginInvoke and
            // returns at once, before the value is applied.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.SetPropertyValue(propertyName, propertyValue)));
                return;
            }
            if (propertyName != null)
            {
                double d;
                switch (propertyName)
                {
                    case _PSVALUE_PROPERTY_NAME:
                        {
                            // A plain number is parsed with the invariant culture and formatted
                            // back with it, so "12.50" becomes "12.5". NumberStyles.Float rejects
                            // group separators, so "1,234" fails here.
                            if (double.TryParse(propertyValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                            {
                                this.Value = d.ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                            // Otherwise the text is searched anywhere, case-sensitively, for a
                            // number followed by one of the listed units. For "3,5 Hz", group 1 is
                            // "3,5", which becomes 3.5 once the comma is changed to a point, and
                            // group 3 is "Hz".
                            var match = System.Text.RegularExpressions.Regex.Match(propertyValue.ToString(), @"([\-\+]?\d+([.,]\d+)?) *(ms|s|Hz|%|A|rpm|V)");
                            if (match.Success)
                            {
                                if (double.TryParse(match.Groups[1].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                                {
                                    this.Value = d.ToString(CultureInfo.InvariantCulture);
                                }
                                // Value and CaptionUnit are assigned separately, so each one
                                // triggers its own RefreshAll.
                                this.CaptionUnit = match.Groups[3].ToString();
                                break;
                            }
                            // Text that is neither a number nor a number with a known unit is
                            // shown as is, and each character then goes through GetDrawerObject.
                            this.Value = propertyValue.ToString();
                            break;
                        }
                    case _PSUNIT_CAPTION_PROPERTY_NAME:
                        {
                            this.CaptionUnit = propertyValue.ToString();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// An unknown or null name returns null.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            object returnValue = null;
            if (propertyName != null)
            {
                switch (propertyName)
                {
                    case _PSVALUE_PROPERTY_NAME:
                        {
                            returnValue = Value;
                            break;
                        }
                    case _PSUNIT_CAPTION_PROPERTY_NAME:
                        {
                            returnValue = CaptionUnit;
                            break;
                        }
                }
            }
            return returnValue;
        }
        #endregion

        #region Clean-up code

        /// <summary>
        /// Only the components container is released here; the layout panels are child controls,
        /// and base.Dispose disposes them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Returns the global zone.
        /// </summary>
        protected TableLayoutPanel GlobalZone { get { return globalZone; } }

        /// <summary>
        /// Returns the nested zone.
        /// </summary>
        protected TableLayoutPanel DyamicNestedZone { get { return dynamicNestedZone; } }

        /// <summary>
        /// Keeps the widget that contains two DrawingZone:
        /// - The first on the top of the widget.
        /// - The second on the bottom of the widget.
        /// In the center, there is the dynamicNestedZone.
        /// </summary>
        private DBLayoutPanel globalZone;

        /// <summary>
        /// Keeps the widget that draw numbers in the globalZone.
        /// This nested zone will arrange the number of DrawingZone widgets
        /// to draw lateral information (prefix, postfix) and numbers. 
        /// </summary>
        private DBLayoutPanel dynamicNestedZone;

        #endregion
        private IContainer components;

        [Browsable(true)]
        [Category("Digital display")] 
        [Description("The number of digit that can be displayed.")]
        public byte NbDigit
        {
            get { return nbDigit; } 
            set
            {
                   nbDigit = value;
                   // A new digit count rebuilds the inner grid with new DrawingZone cells, unlike
                   // InterZoneWidth, which only resizes the gaps.
                   this.ReInitializeDynamicNestedLayout(true);
                   RefreshAll(); ;
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The value to be displayed.")]
        public String Value
        {
            get { return value; }
            set
            {
                // Any string is stored without checks. null shows as all-unlit cells, and a string
                // with more non-point characters than nbDigit shows the error glyphs.
                this.value = value; 
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The unit of the value.")]
        public String CaptionUnit
        {
            get { return captionUnit; }
            set
            { 
                this.captionUnit = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The transparency value used to display inactive segments.")]
        public int SegmentInactiveAlpha
        { 
            get { return segmentInactiveAlpha; } 
            set 
            { 
                // GetDrawerObject reads the segment fields on every paint, so storing the field
                // and repainting is enough.
                segmentInactiveAlpha = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The space width between two segments butt.")]
        public int SegmentSpaceWidth
        { 
            get { return segmentSpaceWidth; } 
            set 
            { 
                segmentSpaceWidth = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The thickness of segments.")]
        public int SegmentThickness 
        { 
            get { return segmentThickness; } 
            set 
            { 
                segmentThickness = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The color of the segments.")]
        public Color SegmentColor 
        { 
            get { return segmentColor; } 
            set 
            { 
                segmentColor = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The manner to draw the segment (only border or fill the background).")]
        public DrawDigitMode SegmentDrawMode
        { 
            get { return segmentDrawMode; } 
            set 
            {
                segmentDrawMode = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The width between two successive digits.")]
        public int InterZoneWidth
        { 
            get { return interZoneWidth; } 
            set 
            { 
                interZoneWidth = value;
                // Only the gap column widths change; the cells stay where they are.
                this.UpdateDynamicNestedLayoutZones(true);
                RefreshAll(); 
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The height of the zone on the top of the widget.")]
        public int TopZoneHeight
        { 
            get { return topZoneHeight; } 
            set 
            { 
                topZoneHeight = value;
                // The top row height changes in place, and the middle digit row absorbs the
                // difference.
                this.UpdateGlobalLayoutZones(true);
                RefreshAll(); 
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The height of the zone on the bottom of the widget.")]
        public int BottomZoneHeight
        { 
            get { return bottomZoneHeight; } 
            set 
            { 
                bottomZoneHeight = value;
                this.UpdateGlobalLayoutZones(true);
                RefreshAll();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The value to display.")]
        [Browsable(true)]
        public PropertyModel PSValue
        {
            // The key is registered in InitializeComponent2, so this lookup always finds it. The
            // setter replaces the PropertyModel in the same dictionary that
            // GetAttributesPropertiesList returns.
            get { return propertiesList[_PSVALUE_PROPERTY_NAME]; }
            set { propertiesList[_PSVALUE_PROPERTY_NAME] = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The caption corresponding to the data unit.")]
        [Browsable(true)]
        public PropertyModel PSUnitCaption
        {
            get { return propertiesList[_PSUNIT_CAPTION_PROPERTY_NAME]; }
            set { propertiesList[_PSUNIT_CAPTION_PROPERTY_NAME] = value; }
        }

        /// <summary>
        /// Keeps the external datasource properties.
        /// </summary>
        private readonly Dictionary<string, PropertyModel> propertiesList = new Dictionary<string, PropertyModel>();
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using System.Drawing;
using System.Drawing.Drawing2D;

using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace GUILibrary.Controls.Monitoring
{
    /// <summary>
    /// Labeled Led control. It is used to show current state in ON/OFF mode.
    /// </summary>
    public class PSLed : Control, IWidgetControl
    {        
        #region Fields
        #region Property name fields
        /// <summary>
        /// Name of the PSLogicalValue property.
        /// </summary>
        private const string _PSLOGICALVALUE_PROPERTY_NAME = "PSLogicalValue";
        #endregion
                                                                
        #region Property container fields

        /// <summary>
        /// Container of all properties of the control.
        /// </summary>
        private readonly Dictionary<string, PropertyModel> propertiesList =
                                                            new Dictionary<string, PropertyModel>();
        #endregion
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Bitmap of led.
        /// </summary>
        private Bitmap ledBitmap = null;
        
        /// <summary>
        /// Center coordinates.
        /// </summary>
        private Point center = new System.Drawing.Point(100, 15);

        /// <summary>
        /// Value of the led.
        /// </summary>
        private LedLogicalValue logicalValue = LedLogicalValue.Off;

        /// <summary>
        /// Caption of the led.
        /// </summary>
        private string ledCaption = "Led caption";

        /// <summary>
        /// Caption color of the led.
        /// </summary>
        private Color ledCaptionColor = Color.Blue;

        /// <summary>
        /// Gap between the caption and the led.
        /// </summary>
        private short ledCaptionGap = 2;

        /// <summary>
        /// Rotation angle of the led caption.
        /// </summary>
        private float ledCaptionAngle = 0;

        /// <summary>
        /// Position of the led caption relative to the led position.
        /// </summary>
        private LedCaptionPosition ledCapPosition = LedCaptionPosition.OnLeft;


        /// <summary>
        /// Radius of inner arc.
        /// </summary>
        private float innerArcRadius = 5;

        /// <summary>
        /// Color of inner arc.
        /// </summary>
        private Color innerArcColor = Color.White;

        /// <summary>
        /// Width of inner arc.
        /// </summary>
        private short innerArcWidth = 2;


        /// <summary>
        /// Radius of outer arc.
        /// </summary>
        private float outerArcRadius = 7;

        /// <summary>
        /// Color of outer arc.
        /// </summary>
        private Color outerArcColor = Color.DarkGray;

        /// <summary>
        /// Width of outer arc.
        /// </summary>
        private short outerArcWidth = 1;


        /// <summary>
        /// Gradient base color of the led when turned off.
        /// </summary>
        private Color ledOffModeGradientColor1 = Color.White;

        /// <summary>
        /// Gradient secondary color of the led when turned off.
        /// </summary>
        private Color ledOffModeGradientColor2 = Color.Red;

        /// <summary>
        /// Gradient filling angle when the led is off.
        /// </summary>
        private float ledOffModeGradientAngle = 45;


        /// <summary>
        /// Gradient base color of the led when turned on.
        /// </summary>
        private Color ledOnModeGradientColor1 = Color.White;

        /// <summary>
        /// Gradient secondary color of the led when turned on.
        /// </summary>
        private Color ledOnModeGradientColor2 = Color.Green;

        /// <summary>
        /// Gradient filling angle when the led is on.
        /// </summary>
        private float ledOnModeGradientAngle = 45;

        /// <summary>
        /// opacity value of the control.
        /// </summary>
        private byte opacity = 100;

        /// <summary>
        /// Property object type.
        /// </summary>
        private Type propertyObjectType;

        /// <summary>
        /// GUI devices in charge of the control properties updating.
        /// </summary>
        private IUIHandler uiHandler;

        #endregion

        #region Construction methods.
        /// <summary>
        /// Default constructor.
        /// </summary>
        public PSLed()
            : base()
        {
            InitializeComponent();
            InitializeComponent2();
        }

        /// <summary>
        /// Specific part of the component created by the designer.
        /// </summary>
        private void InitializeComponent2()
        {
            // Use the WM_PAINT message.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            Size = new Size(140,30);

            // Initialize the property list
            propertiesList.Add(_PSLOGICALVALUE_PROPERTY_NAME, new PropertyModel(0)); 
        }
        #endregion

        #region UI Methods
        /// <summary>
        /// Paints the background of the control.
        /// </summary>
        /// <param name="pevent">Event object associated to OnPaintBackground event.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// In case of resizing refresh the whole display.  
        /// </summary>
        /// <param name="e">Event object associated to OnResize event.</param>
        protected override void OnResize(EventArgs e)
        {            
            Refresh();
        }

        /// <summary>
        /// Draw the control.
        /// </summary>
        /// <param name="pe">Event object associated to OnPaint event.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Set the alpha component to reflect the opacity value: aAlpha = opacity * 255 / 100;
            int aAlpha = opacity * 255 / 100;

            if (ledBitmap != null)
            {
                ledBitmap.Dispose();
            }
            ledBitmap = new Bitmap(Width, Height, pe.Graphics);

            Graphics ledGraph = Graphics.FromImage(ledBitmap);
            ledGraph.SmoothingMode = SmoothingMode.HighQuality;
            ledGraph.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // Declare the ellipse rendering frame.
            RectangleF rect;
            rect = new RectangleF(center.X - innerArcRadius, center.Y - innerArcRadius, 2 * innerArcRadius, 2 * innerArcRadius);

            // Color of inner arc (with the opacity applied).
            Color arcColor = Color.FromArgb(aAlpha, innerArcColor);
            if (innerArcWidth > 0)
            {                
                ledGraph.DrawArc(new Pen(arcColor, innerArcWidth), rect, 0, 360);
            }

            // First color of the gradient mode OFF (with the opacity applied).
            Color offColor = Color.FromArgb(aAlpha, ledOffModeGradientColor1);
            // Second color of the gradient mode OFF (with the opacity applied).
            Color onColor = Color.FromArgb(aAlpha, ledOffModeGradientColor2);

            // Gradient mode OFF.
            if (logicalValue == LedLogicalValue.Off)
            {
                using (LinearGradientBrush lGB = new LinearGradientBrush(rect,
                                                                         offColor,
                                                                         onColor,
                                                                         ledOffModeGradientAngle))
                {
                    ledGraph.FillEllipse(lGB, rect);
                }

            }
            // Gradient mode ON 
            else
            {
                offColor = Color.FromArgb(aAlpha, ledOnModeGradientColor1);
                onColor = Color.FromArgb(aAlpha, ledOnModeGradientColor2);
                using (LinearGradientBrush lGB = new LinearGradientBrush(rect,
                                                                         offColor,
                                                                         onColor,
                                                                         ledOnModeGradientAngle))
                {
                    ledGraph.FillEllipse(lGB, rect);
                }
            }

            arcColor = Color.FromArgb(aAlpha, outerArcColor);

            // Outer arc.
            rect = new RectangleF(center.X - outerArcRadius, center.Y - outerArcRadius, 2 * outerArcRadius, 2 * outerArcRadius);
            
            if (outerArcWidth > 0)
            {
                ledGraph.DrawArc(new Pen(arcColor, outerArcWidth), rect, 0, 360);
            }


            // Draw the caption
            SizeF cSize = ledGraph.MeasureString(ledCaption, Font);

            float cx = 0;
            float cy = 0;

            switch (ledCapPosition)
            {
                case LedCaptionPosition.OnLeft:
                    cx = center.X - (outerArcRadius + cSize.Width + ledCaptionGap);
                    cy = center.Y - cSize.Height / 2;
                    break;

                case LedCaptionPosition.OnRight:
                    cx = center.X + outerArcRadius + ledCaptionGap;
                    cy = center.Y - cSize.Height / 2;
                    break;
            }

            if (ledCaption.Trim().Length > 0)
            {
                arcColor = Color.FromArgb(aAlpha, ledCaptionColor);
                ledGraph.DrawString(ledCaption,
                                    Font,
                                    new SolidBrush(arcColor),
                                    cx, cy,
                                    StringFormat.GenericTypographic);
            }

            pe.Graphics.DrawImageUnscaled(ledBitmap, 0, 0);
            ledGraph.Dispose();
        }
        #endregion
        
        #region Public methods.
        
        /// <summary>
        /// Sets properties of the control.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">Value of the property.</param>
        /// <remarks>The method doesn't return anything.
        /// This delegate has a different thread context than the 
        /// UI thread context.
        /// </remarks>
        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) delegate 
                {
                    SetPropertyValue(propertyName, propertyValue);
                });
                return;
            }           

            // Switch according to the property to be set.
            switch (propertyName)
            {
                case _PSLOGICALVALUE_PROPERTY_NAME:
                    LogicalValue = (LedLogicalValue)Convert.ToInt16(propertyValue, CultureInfo.InvariantCulture);
                    break;                

                default:
                    break;
            }
        }


        /// <summary>
        /// Gets properties of the control.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The value of the control.</returns>
        public object GetPropertyValue(string propertyName)
        {
            object obj = null;
            // Switch according to the property to be read.
            switch (propertyName)
            {
                case _PSLOGICALVALUE_PROPERTY_NAME:
                    obj = Convert.ToBoolean(LogicalValue);
                    break;

                default:
                    break;
            }

            return obj;
        }
        #endregion

        #region IWidgetControl Members

        /// <summary>
        /// Gets and sets the Data type of the associated 
        /// PM object property.
        /// </summary>
        public Type PropertyObjectType
        {
            get
            {
                return propertyObjectType;
            }

            set
            {
                if (value != null)
                {
                    propertyObjectType = value;
                }
                    
            }
        }

        /// <summary>
        /// Gets the properties dictionary.
        /// </summary>
        /// <returns>List of attributes and their properties.</returns>
        public Dictionary<string, PropertyModel> GetAttributesPropertiesList()
        {
            return propertiesList;
        }

        /// <summary>
        /// Sets the GUI device that will observe this control.
        /// </summary>
        /// <param name="guiHandler">The GUI handler.</param>
        public void SetPropertiesSubscriber(IUIHandler guiHandler)
        {
            uiHandler = guiHandler;
        }

        #endregion // IWidgetControl

        #region Clean Up methods.
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
         
        /// <summary>
        /// Gets and sets the logical value of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The logical value of the Led (Off=0, On=1).")]
        public LedLogicalValue LogicalValue
        {
            get
            {
                return logicalValue;                
            }

            set
            {
                logicalValue = value;
                Refresh();
            }
        }        

        /// <summary>
        /// Gets and sets the center position of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The center location (according to the client area).")]
        public Point Center
        {
            get
            {
                return center;
            }

            set
            {
                center = value;
                Refresh();
            }
        }
        

        /// <summary>
        /// Gets and sets the caption of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The caption of the Led.")]
        public string LedCaption
        {
            get
            {
                return ledCaption;
            }

            set
            {
                ledCaption = value;
                Refresh();
            }
        }
        

        /// <summary>
        /// Gets and sets the caption color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The caption color of the Led.")]
        public Color LedCaptionColor
        {
            get
            {
                return ledCaptionColor;
            }

            set
            {
                ledCaptionColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets and sets the gap between the caption and the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The gap between the caption and the led.")]
        public short LedCaptionGap
        {
            get
            {
                return ledCaptionGap;
            }

            set
            {
                ledCaptionGap = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets and sets the angle of the caption text.
        /// </summary>
        [Browsable(false),
        Category("LabeledLed"),
        Description("The rotation angle of the caption text.")]
        private float LedCaptionAngle
        {
            get
            {
                return ledCaptionAngle;
            }

            set
            {
                ledCaptionAngle = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets and sets the caption position of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The position of the caption relative to the Led position.")]
        public LedCaptionPosition LedCaptionPosition
        {
            get
            {
                return ledCapPosition;
            }

            set
            {
                ledCapPosition = value;
                Refresh();
            }
        }

        
        /// <summary>
        /// Gets and sets the inner arc radius of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The radius of the inner arc.")]
        public float InnerArcRadius
        {
            get
            {
                return innerArcRadius;
            }

            set
            {
                innerArcRadius = value;
                Refresh();
            }
        }


        /// <summary>
        /// Gets and sets the inner arc color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The color of the inner arc.")]
        public Color InnerArcColor
        {
            get
            {
                return innerArcColor;
            }

            set
            {
                innerArcColor = value;                
            }
        }
        
        /// <summary>
        /// Gets and sets the inner arc width of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The width of the inner arc.")]
        public short InnerArcWidth
        {
            get
            {
                return innerArcWidth;
            }

            set
            {
                innerArcWidth = value;                
            }
        }


        /// <summary>
        /// Gets and sets the led mode OFF color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The first element composing the filling gradient colors when the led is in OFF mode.")]
        public Color LedOffModeGradientColor1
        {
            get
            {
                return ledOffModeGradientColor1;
            }

            set
            {
                ledOffModeGradientColor1 = value;
            }
        }

        /// <summary>
        /// Gets and sets the led mode OFF color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The second element composing the filling gradient colors when the led is in OFF mode.")]
        public Color LedOffModeGradientColor2
        {
            get
            {
                return ledOffModeGradientColor2;
            }

            set
            {
                ledOffModeGradientColor2 = value;
            }
        }

        /// <summary>
        /// Gets and sets the led mode OFF gradient angle of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The angle orientation of the the filling gradient colors when the led is in OFF mode.")]
        public float LedOffModeGradientAngle
        {
            get
            {
                return ledOffModeGradientAngle;
            }

            set
            {
                ledOffModeGradientAngle = value;
            }
        }
        
        /// <summary>
        /// Gets and sets the led mode ON color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The first element composing the filling gradient colors when the led is in ON mode.")]
        public Color LedOnModeGradientColor1
        {
            get
            {
                return ledOnModeGradientColor1;
            }

            set
            {
                ledOnModeGradientColor1 = value;
            }
        }

        /// <summary>
        /// Gets and sets the led mode ON color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The second element composing the filling gradient colors when the led is in ON mode.")]
        public Color LedOnModeGradientColor2
        {
            get
            {
                return ledOnModeGradientColor2;
            }

            set
            {
                ledOnModeGradientColor2 = value;
            }
        }

        /// <summary>
        /// Gets and sets the led mode ON gradient angle of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The angle orientation of the the filling gradient colors when the led is in ON mode.")]
        public float LedOnModeGradientAngle
        {
            get
            {
                return ledOnModeGradientAngle;
            }

            set
            {
                ledOnModeGradientAngle = value;
            }
        }

        /// <summary>
        /// Gets and sets the outer arc radius of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The radius of the outer arc.")]
        public float OuterArcRadius
        {
            get
            {
                return outerArcRadius;
            }

            set
            {
                outerArcRadius = value;
                Refresh();
            }
        }


        /// <summary>
        /// Gets and sets the outer arc color of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The color of the outer arc.")]
        public Color OuterArcColor
        {
            get
            {
                return outerArcColor;
            }

            set
            {
                outerArcColor = value;                
            }
        }

        /// <summary>
        /// Gets and sets the outer arc width of the led.
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The width of the outer arc.")]
        public short OuterArcWidth
        {
            get
            {
                return outerArcWidth;
            }

            set
            {
                outerArcWidth = value;
            }
        }

        /// <summary>
        /// Gets and sets the property model bound to the logical value of the led.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("The gauge value."),
        Browsable(true)]
        public PropertyModel PSLogicalValue
        {
            get
            {
                return propertiesList[_PSLOGICALVALUE_PROPERTY_NAME];
            }

            set
            {
                propertiesList[_PSLOGICALVALUE_PROPERTY_NAME] = value;
            }
        }

        /// <summary>
        /// Gets and sets the global opacity of the control (0 <= opacity <= 100).
        /// </summary>
        [Browsable(true),
        Category("LabeledLed"),
        Description("The opacity of the control (in percent).")]
        public byte Opacity
        {
            get
            {
                return opacity;
            }

            set
            {
                if (value > 100)
                {
                    opacity = 100;
                }
                else if (value < 0)
                {
                    opacity = 0;
                }
                else
                {
                    opacity = value;
                }

                Refresh();
            }
        }

        #endregion
    }
}

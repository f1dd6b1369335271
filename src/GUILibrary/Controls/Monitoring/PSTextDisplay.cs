/*
 * Shows a value as large centred text in a fill-docked label, with its unit in a smaller label
 * docked at the bottom, and exchanges both with an external data link through IWidgetControl. The
 * Value and CaptionUnit setters store the string and call RefreshAll. RefreshAll picks a font size
 * from the value's length and uses Arial Rounded MT Bold when IsValidFont finds it, otherwise
 * Arial, then copies both strings to the labels. SetPropertyValue moves the call to the UI thread
 * and splits incoming text into number and unit before assigning those properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace GUILibrary.Controls.Monitoring
{
    /// <summary>
    /// A widget usable in the GUI MetaDesigner to display any value in an OCD format.
    /// </summary>
    public class PSTextDisplay : Control, IWidgetControl
    {

        /// <summary>
        /// The name of the PSValue property.
        /// </summary>
        private const String _PSVALUE_PROPERTY_NAME ="PSValue";

        /// <summary>
        /// The name of the PSUnitCaption property.
        /// </summary>
        private const String _PSUNIT_CAPTION_PROPERTY_NAME = "PSUnitCaption";


        /// <summary>
        /// The value to be displayed.
        /// </summary>
        protected String value;

        /// <summary>
        /// The captiom of the value unit.
        /// </summary>
        protected String captionUnit = String.Empty;

        #region Members
        /// <summary>
        /// Keeps the external datasource properties.
        /// </summary>
        private readonly Dictionary<string, PropertyModel> propertiesList = new Dictionary<string, PropertyModel>();

        private Label displayedLabel;
        private Label displayedUnitLabel;
        #endregion
        private IContainer components;
        #region Constructor

        public PSTextDisplay()
        {
            InitializeComponent();

            // Check if font is valid.
            bool isvalidfont = IsValidFont(56);

            // The single 56-point font check decides the initial font family of both labels; the
            // first RefreshAll replaces the 56-point value font with a size based on length.
            displayedUnitLabel = new Label
            {
                Dock = DockStyle.Bottom,
                AutoSize = false,
                ForeColor = Color.FromArgb(79, 166, 0),
                TextAlign = ContentAlignment.MiddleCenter,
            };
            if (isvalidfont)
            {
                displayedUnitLabel.Font = new Font("Arial Rounded MT Bold", 12, FontStyle.Bold, GraphicsUnit.Point, 0);
            }
            else
            {
                displayedUnitLabel.Font = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Point, 0);
            }

            displayedLabel = new Label
            {
                Dock = DockStyle.Fill,
                AutoSize = false,
                ForeColor = Color.FromArgb(79, 166, 0),
                TextAlign = ContentAlignment.MiddleCenter,
            };
            if (isvalidfont)
            {
                displayedLabel.Font = new Font("Arial Rounded MT Bold", 56, FontStyle.Bold, GraphicsUnit.Point, 0);
            }
            else
            {
                displayedLabel.Font = new Font("Arial", 56, FontStyle.Bold, GraphicsUnit.Point, 0);
            }

            // Add both label on the user control.
            this.Controls.Add(displayedUnitLabel);
            this.Controls.Add(displayedLabel);

            // Auto size control : control size will be set by anchor settings.
            this.AutoSize = true;

            this.Dock = DockStyle.Fill;

            // Both keys are added once, in the constructor, so the PSValue and PSUnitCaption
            // indexers always find them.
            propertiesList.Add(_PSVALUE_PROPERTY_NAME, new PropertyModel(0));
            propertiesList.Add(_PSUNIT_CAPTION_PROPERTY_NAME, new PropertyModel(0));
        }


        /// <summary>
        /// Check whether the calling user-control's font is valid.
        /// e.g: If "Arial Rounded MT Bold" does not exist then Arial is used.
        /// </summary>
        /// <param name="fontsize">Font size.</param>
        /// <returns>true if font is valid, else false.</returns>
        private bool IsValidFont(float fontsize)
        {
            // GDI+ substitutes another family when the requested one is not installed, so
            // comparing Font.Name with the requested name shows whether it exists. The using block
            // disposes the probe font, and any exception during construction counts as not
            // installed.
            try
            {
                // Get font size in pixel unit.
                using (Font arialrounded = new Font("Arial Rounded MT Bold", fontsize, FontStyle.Regular, GraphicsUnit.Pixel))
                {
                    if (arialrounded.Name == "Arial Rounded MT Bold")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the value's character count to a point size: up to 5 characters give 45, 6 gives
        /// 40, 7 gives 34, 8 gives 30, 9 gives 28, 10 gives 25 and anything longer gives 20. For
        /// example, "123.45" has 6 characters and gets 40.
        /// </summary>
        private float getFontSize(int stringLength)
        {
            float height = 45;
            if (stringLength > 10)
            {
                height = 20;
            }
            switch (stringLength)
            {
                case 6:
                    height = 40;
                    break;
                case 7:
                    height = 34;
                    break;
                case 8:
                    height = 30;
                    break;
                case 9:
                    height = 28;
                    break;
                case 10:
                    height = 25;
                    break;
                default:
                    break;
            }
            return height;
        }

        /// <summary>
        /// Refresh the widget.
        /// </summary>
        private void RefreshAll()
        {
            // The length includes any sign and decimal point; null counts as 0 and gets the
            // 45-point default.
            float fontSize = getFontSize((value ?? string.Empty).Length);
            // The installed-font check is repeated here, and a new Font is created each time Value
            // or CaptionUnit is set.
            if (IsValidFont(fontSize))
            {
                displayedLabel.Font = new Font("Arial Rounded MT Bold", fontSize, FontStyle.Bold, GraphicsUnit.Point, 0);
            }
            else
            {
                displayedLabel.Font = new Font("Arial", fontSize, FontStyle.Bold, GraphicsUnit.Point, 0);
            }
            displayedLabel.Text = Value ?? string.Empty;
            displayedUnitLabel.Text = CaptionUnit;
        }
        #endregion

        #region IWidgetControl implementation

        /// <summary>
        /// Returns the live dictionary, not a copy; a change made through it also changes what
        /// PSValue and PSUnitCaption return.
        /// </summary>
        public Dictionary<string, PropertyModel> GetAttributesPropertiesList()
        {
            return propertiesList;
        }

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
                            // A bare number is parsed with the invariant culture but shown through
                            // d.ToString(), which formats with the current culture, so the decimal
                            // separator follows the thread's settings.
                            if (double.TryParse(propertyValue.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                            {
                                Value = d.ToString();
                                break;
                            }
                            // Otherwise the text is searched anywhere for a number directly
                            // followed by a listed unit; this list also accepts m³/h and bar. For
                            // example, "4,5 bar" gives the number 4.5 and the unit "bar".
                            var match = System.Text.RegularExpressions.Regex.Match(propertyValue.ToString(), @"([\-\+]?\d+([.,]\d+)?) *(ms|s|Hz|%|A|rpm|V|m³/h|bar)");
                            if (match.Success)
                            {
                                if (double.TryParse(match.Groups[1].ToString().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                                {
                                    Value = d.ToString();
                                }
                                CaptionUnit = match.Groups[3].ToString();
                                break;
                            }
                            // As a last step the text is split at its first space. "42 kPa"
                            // becomes the number 42 with the unit "kPa". If the first part is not
                            // a number, the whole text becomes Value and CaptionUnit is left
                            // unchanged.
                            var arrymatch = propertyValue.ToString().Split(new[] { ' ' }, 2);
                            if (arrymatch.Length == 2)
                            {
                                if (double.TryParse(arrymatch[0], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                                {
                                    // Value is set before CaptionUnit, and each assignment
                                    // triggers RefreshAll.
                                    Value = d.ToString();
                                    CaptionUnit = arrymatch[1];
                                }
                                else
                                {
                                    Value = propertyValue.ToString();
                                }
                                break;
                            }
                            break;
                        }
                        
                    case _PSUNIT_CAPTION_PROPERTY_NAME:
                        {
                            CaptionUnit = propertyValue.ToString();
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
        /// Only the components container is released here; the two labels are child controls, and
        /// base.Dispose disposes them.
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

        #endregion

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The value to be displayed.")]
        public String Value
        {
            get => value;
            set
            {
                // The label text and font size update as soon as the value is stored.
                this.value = value;
                RefreshAll();
            }
        }

        [Browsable(true)]
        [Category("Digital display")]
        [Description("The unit of the value.")]
        public String CaptionUnit
        {
            get => captionUnit;
            set
            {
                captionUnit = value;
                RefreshAll();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The value to display.")]
        [Browsable(true)]
        public PropertyModel PSValue
        {
            // The key is registered in the constructor, so this lookup always finds it. The setter
            // replaces the entry in the same dictionary that GetAttributesPropertiesList returns.
            get => propertiesList[_PSVALUE_PROPERTY_NAME];
            set => propertiesList[_PSVALUE_PROPERTY_NAME] = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The caption corresponding to the data unit.")]
        [Browsable(true)]
        public PropertyModel PSUnitCaption
        {
            get => propertiesList[_PSUNIT_CAPTION_PROPERTY_NAME];
            set => propertiesList[_PSUNIT_CAPTION_PROPERTY_NAME] = value;
        }
    }
}

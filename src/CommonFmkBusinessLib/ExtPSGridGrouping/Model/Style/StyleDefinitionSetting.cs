/*
 * Turns one style definition parameter into font, color and bitmap settings for rendering cells.
 * The parameter's template id decides whether font attributes or bitmap attributes are read.
 * Values that are missing or fail to parse keep their field defaults instead of failing
 * construction. The bitmap is not loaded at construction: GetBitmapImage resolves the stored path
 * through a caller-supplied delegate on first use, then caches the image, or a system icon when
 * loading fails. A static helper blends a cell back color with the system highlight color for
 * selected cells.
 */
using System;
using System.Drawing;
using System.IO;
using System.Globalization;
using GUILibraryInterfaces.DataObjects.Common;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Setting of a cell presentation.
    /// </summary>
    public sealed class StyleDefinitionSetting : IComparable
    {
        #region Private members

        private string m_strId = string.Empty;
        private eStyleType m_eStyleType;
        private string m_strFontName;
        private Boolean m_bBold;
        private Boolean m_bItalic;
        /// <summary>
        /// Zero unless FontSize parses within Int16 range; text such as "40000" overflows and is
        /// ignored.
        /// </summary>
        private Int16 m_iFontSize;
        /// <summary>
        /// Both colors keep the default empty Color unless their attribute is present.
        /// </summary>
        private Color m_cFontColor;
        private Color m_cBackColor;
        /// <summary>
        /// Relative path as given in the model; it becomes a file path only through the delegate
        /// passed to GetBitmapImage.
        /// </summary>
        private string m_strBitmapPath = string.Empty;
        /// <summary>
        /// Width of 16 used when BmpDisplayWidth is absent or unparsable.
        /// </summary>
        private Int16 m_iDisplayWidth = 16;
        /// <summary>
        /// Cache filled by GetBitmapImage; null until that method is first called.
        /// </summary>
        private Image m_BitmapImage;
        /// <summary>
        /// Stretch unless BmpDisplayMode names another eBitmapDisplayMode value.
        /// </summary>
        private eBitmapDisplayMode m_eBitmapDisplayMode = eBitmapDisplayMode.Stretch;

        #endregion

        #region Contructors and Destructors

        /// <summary>
        /// Throws ExtGUILibraryException when TemplateId is not an eStyleType name; the name match
        /// is case-sensitive.
        /// </summary>
        public StyleDefinitionSetting(IParameter styleDefinitionParam)
        {
            m_strId = styleDefinitionParam.Id;

            try
            {
                m_eStyleType = (eStyleType)Enum.Parse(typeof(eStyleType), styleDefinitionParam.TemplateId);
            }
            catch (Exception ex)
            {
                throw new ExtGUILibraryException("StyleDefinitionSetting::StyleDefinitionSetting()"
                    , "The '%1' template cannot be parsed! (%2)"
                    , styleDefinitionParam.TemplateId
                    , ex.Message);
            }

            // Font attributes are read only for ValueFontStyle and bitmap attributes only for
            // BitmapIcon; any other type keeps every field default.
            if (m_eStyleType == eStyleType.ValueFontStyle)
            {
                IExtendedAttribute attribute;

                attribute = styleDefinitionParam.GetAttribute("FontName");
                if (attribute != null)
                {
                    m_strFontName = attribute.AsString();
                }

                attribute = styleDefinitionParam.GetAttribute("Bold");
                if (attribute != null)
                {
                    try
                    {
                        m_bBold = Boolean.Parse(attribute.AsString());
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }

                attribute = styleDefinitionParam.GetAttribute("Italic");
                if (attribute != null)
                {
                    try
                    {
                        m_bItalic = Boolean.Parse(attribute.AsString());
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }

                attribute = styleDefinitionParam.GetAttribute("FontSize");
                if (attribute != null)
                {
                    try
                    {
                        // Parsed with the invariant culture, so the text is read the same way
                        // under any current culture.
                        m_iFontSize = Int16.Parse(attribute.AsString(), CultureInfo.InvariantCulture);
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }

                attribute = styleDefinitionParam.GetAttribute("FontColor");
                if (attribute != null)
                {
                    // Color.FromName accepts known names such as "Red"; an unknown name gives a
                    // color whose ARGB components are all zero rather than an exception.
                    m_cFontColor = Color.FromName(attribute.AsString());
                }

                attribute = styleDefinitionParam.GetAttribute("BackColor");
                if (attribute != null)
                {
                    m_cBackColor = Color.FromName(attribute.AsString());
                }
            }
            else if (m_eStyleType == eStyleType.BitmapIcon)
            {
                IExtendedAttribute attribute;

                attribute = styleDefinitionParam.GetAttribute("BmpPath");
                if (attribute != null)
                {
                    m_strBitmapPath = attribute.AsString();
                }

                attribute = styleDefinitionParam.GetAttribute("BmpDisplayWidth");
                if (attribute != null)
                {
                    try
                    {
                        m_iDisplayWidth = Int16.Parse(attribute.AsString(), CultureInfo.InvariantCulture);
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }

                attribute = styleDefinitionParam.GetAttribute("BmpDisplayMode");
                if (attribute != null)
                {
                    try
                    {
                        // Any failure is swallowed here, including an unknown name, so a
                        // misspelled mode keeps Stretch.
                        m_eBitmapDisplayMode = (eBitmapDisplayMode)Enum.Parse(typeof(eBitmapDisplayMode), attribute.AsString());
                    }
                    catch {}
                }               
            }
        }

        #endregion

        #region IComparable 成员

        /// <summary>
        /// Same ordering as StyleApplicationSetting: Id compared ignoring case under invariant
        /// culture rules, with a string argument compared directly and any other type rejected with
        /// ExtGUILibraryException.
        /// </summary>
        public int CompareTo(Object obj)
        {
            int result;
            //Compare to StyleDefinitionSetting
            if (obj is StyleDefinitionSetting)
            {
                result = string.Compare(this.m_strId, (obj as StyleDefinitionSetting).m_strId, true, CultureInfo.InvariantCulture);
            }
            //Compare to String
            else if (obj.GetType() == typeof(String))
            {
                result = string.Compare(this.m_strId, (String)obj, true, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ExtGUILibraryException("StyleDefinitionSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
            }
            return result;
        }

        #endregion

        #region Public properties

        public string Id
        {
            get
            {
                return this.m_strId;
            }
        }

        /// <summary>
        /// The type of the style defintion.
        /// </summary>
        public eStyleType Type
        {
            get
            {
                return this.m_eStyleType;
            }
        }

        /// <summary>
        /// The font name of the text.
        /// </summary>
        public string FontName
        {
            get
            {
                return this.m_strFontName;
            }
            set
            {
                this.m_strFontName = value;
            }
        }

        /// <summary>
        /// True for bold, false otherwise.
        /// </summary>
        public Boolean Bold
        {
            get
            {
                return this.m_bBold;
            }
            set
            {
                this.m_bBold = value;
            }
        }

        /// <summary>
        /// True for italic, false otherwise.
        /// </summary>
        public Boolean Italic
        {
            get
            {
                return this.m_bItalic;
            }
            set
            {
                this.m_bItalic = value;
            }
        }

        /// <summary>
        /// The font size of the text.
        /// </summary>
        public Int16 FontSize
        {
            get
            {
                return this.m_iFontSize;
            }
            set
            {
                this.m_iFontSize = value;
            }
        }

        /// <summary>
        /// The front color of the text.
        /// </summary>
        public Color FontColor
        {
            get
            {
                return this.m_cFontColor;
            }
            set
            {
                this.m_cFontColor = value;
            }
        }

        /// <summary>
        /// The back color of the cell.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return this.m_cBackColor;
            }
            set
            {
                this.m_cBackColor = value;
            }
        }

        /// <summary>
        /// The relative path to the directory containing bitmaps.
        /// </summary>
        public string BitmapPath
        {
            get
            {
                return this.m_strBitmapPath;
            }
            set
            {
                this.m_strBitmapPath = value;
            }
        }

        /// <summary>
        /// The wight in pixel to use for displaying the bitmap.
        /// </summary>
        public Int32 BitmapDisplayWidth
        {
            get
            {
                return this.m_iDisplayWidth;
            }
            set
            {
                this.m_iDisplayWidth = (Int16)value;
            }
        }

        /// <summary>
        /// The display mode of the bitmap.
        /// </summary>
        public eBitmapDisplayMode BitmapDisplayMode
        {
            get
            {
                return this.m_eBitmapDisplayMode;
            }
            set
            {
                this.m_eBitmapDisplayMode = value;
            }
        }

        /// <summary>
        /// The image to use for displaying the bitmap.
        /// </summary>
        public Image BitMapImage
        {
            get
            {
                return this.m_BitmapImage;
            }
            private set
            {
                this.m_BitmapImage = value;
            }
        }

        #endregion

        #region Public methods

        /// <param name="getFullAbsoluteBitmapsPath">The KernelGetFullAbsoluteBitmapsPath.</param>
        /// <returns>The bitmap image</returns>
        public Image GetBitmapImage(KernelGetFullAbsoluteBitmapsPath getFullAbsoluteBitmapsPath)
        {
            // Loads only once: whatever is stored, including a fallback icon, is returned on later
            // calls without retrying the file. The relative BitmapPath is turned into a full path
            // by the caller's delegate before loading. A file that is not a valid image
            // (OutOfMemoryException) or a rejected path (ArgumentException) gives the system error
            // icon. A missing file gives the exclamation icon.
            if (this.m_BitmapImage == null)
            {
                try
                {
                    this.m_BitmapImage = Image.FromFile(getFullAbsoluteBitmapsPath(this.m_strBitmapPath));
                }          
                catch (OutOfMemoryException)
                {
                    //Create a bitmap containing predefined image
                    this.m_BitmapImage = Bitmap.FromHicon(SystemIcons.Error.Handle);
                }
                catch (FileNotFoundException)
                {
                    //Create a bitmap containing predefined image
                    this.m_BitmapImage = Bitmap.FromHicon(SystemIcons.Exclamation.Handle);
                }
                catch (ArgumentException)
                {
                    //Create a bitmap containing predefined image
                    this.m_BitmapImage = Bitmap.FromHicon(SystemIcons.Error.Handle);
                }
            }

            return m_BitmapImage; 
        }

        /// <summary>
        /// Blends two parts cell color with one part system highlight per channel, using integer
        /// division: a cell red of 255 with a highlight red of 0 gives (510 + 0) / 3 = 170. The
        /// result is always fully opaque.
        /// </summary>
        public static Color _GetSelectionBackColor(Color cellBackColor)
        {
            return Color.FromArgb((cellBackColor.R * 2 + SystemColors.Highlight.R) / 3, (cellBackColor.G * 2 + SystemColors.Highlight.G) / 3, (cellBackColor.B * 2 + SystemColors.Highlight.B) / 3);
        }

        #endregion
    }
}

/*
 * Holds the display settings of one grid column, read once from a column parameter's attributes
 * and from the shared table of style applications. The constructor keeps only the ColumnStyle
 * applications whose ColumnId equals this column's Id, then reads each optional attribute. A field
 * keeps its default when its attribute is absent or, inside the try blocks, when the text does not
 * parse. Label, SortOrder, SortDirection and Hidden stay tied to their attributes: their setters
 * write the new value back through ChangeFrom, and an outside change to the Label attribute raises
 * LabelChanged. DefaultWidth stays -1 until CalculateDefaultWidth runs, and CompareTo orders
 * columns by column number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using GUILibraryInterfaces.DataObjects;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Column 'Settings' informations.
    /// </summary>
    public sealed class ColumnSetting : IComparable
    {
        #region Data members
        
        private string m_strId = string.Empty;
        private string m_strLabel = string.Empty;
        private short m_iColumnNumber = 0;
        /// <summary>
        /// The three layout flags start true, so a column is visible, resizeable and moveable
        /// unless an attribute says otherwise.
        /// </summary>
        private bool m_bAlwaysVisible = true;
        private bool m_bResizeable = true;
        private bool m_bMoveable = true;
        private short m_iAutoHideOrder = 0;
        private bool m_bAllowFilter = false;
        private bool m_bAllowSort = true;
        private string m_strEditParamAttribName = string.Empty;
        private string m_strDisplayParamAttribName = string.Empty;
        private string m_strDependentParamAttribName = string.Empty;
        private string m_strStyleElementName = string.Empty;
        /// <summary>
        /// Left at default(eElementType) when the StyleElementType attribute is absent.
        /// </summary>
        private eElementType m_eStyleElementType;
        private string m_strReadOnlyPropertyName = string.Empty;
        private string m_strReadOnlyAttributeName = string.Empty;
        private eElementType m_eHideRowElementType;
        private string m_strHideRowElementName = string.Empty;
        private string m_strHideRowElementValue = string.Empty;

        private eColumnDisplayType m_eColumnDisplayType = eColumnDisplayType.Value;

        private bool m_bReadOnly = false;

        private const int _DEFAULT_WIDTH = -1;
        /// <summary>
        /// -1 means the width has not been calculated yet; CalculateDefaultWidth only ever raises
        /// it through Math.Max, so it never shrinks.
        /// </summary>
        private int m_iDefaultWidth = _DEFAULT_WIDTH;
        /// <summary>
        /// Set by the constructor when any matching column style is a Bitmap, and cleared again
        /// when the display type itself is Bitmap.
        /// </summary>
        private bool m_bFixedWidth = false;

        /// <summary>
        /// Type of the last matching style met while the constructor scans the style table; left at
        /// the enum default when none matches.
        /// </summary>
        private eStyleType m_styleType;

        /// <summary>
        /// Maps each StyleElementValue to the style drawn for that value; built by the constructor
        /// and never null after it.
        /// </summary>
        private Dictionary<string /*StyleElementValue*/, StyleDefinitionSetting> m_ElementValueStyleDict = null;

        public event EventHandler<ReadOnlyChangedEventArgs> ReadOnlyChanged;

        public delegate void LabelChangedEventHandler(object sender, string strColumnId, string strNewLabel);
        public event LabelChangedEventHandler LabelChanged;

        private ListSortDirection m_SortDirection = System.ComponentModel.ListSortDirection.Ascending;
        private int m_SortOrder = 0;

        /// <summary>
        /// Attributes that the sort and label properties write their new values back to; each stays
        /// null when the parameter lacks that attribute, and then the property changes only the
        /// local field.
        /// </summary>
        private IAttribute attribSortOrder = null;
        private IAttribute attribSortDirection = null;
        private IExtendedAttribute m_attribLabel = null;

        /// <summary>
        /// Sort order value of the column.
        /// </summary>
        public int SortOrder
        {
            get { return m_SortOrder; }
            set
            {
                m_SortOrder = value;
                if (attribSortOrder != null)
                    attribSortOrder.ChangeFrom(this, m_SortOrder);
            }
        }

        /// <summary>
        /// Sort direction of the column.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return m_SortDirection; }
            set
            {
                m_SortDirection = value;
                if (attribSortDirection != null)
                    attribSortDirection.ChangeFrom(this, m_SortDirection);
            }
        }

        /// <summary>
        /// Filter value of the column.
        /// </summary>
        public string FilterValue { get; set; }

        private bool m_Hidden = false;
        /// <summary>
        /// Null when the parameter has no Hidden attribute, and then Hidden is purely local.
        /// </summary>
        private IAttribute attribHidden;

        /// <summary>
        /// Column hidden.
        /// </summary>
        public bool Hidden
        {
            get { return m_Hidden; }
            set
            {
                m_Hidden = value;
                if (attribHidden != null)
                    attribHidden.ChangeFrom(this, m_Hidden);
            }
        }

        /// <summary>
        /// Flag that indicates when the component is visualized by the filter or alert button.
        /// </summary>
        public bool Searchable { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are dereferenced without checks, so each must be non-null; the style
        /// table is scanned first so that m_styleType is known by the time the AllowSort rule runs.
        /// </summary>
        public ColumnSetting(IParameter columnParam, Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            m_strId = columnParam.Id;

            m_ElementValueStyleDict = new Dictionary<string, StyleDefinitionSetting>();
            foreach (StyleApplicationSetting elementStyle in styleAppSettingDict.Values)
            {
                if (eStyleApplicationType.ColumnStyle.Equals(elementStyle.Type)
                    && m_strId == elementStyle.ColumnId)
                {
                    // Removing before Add lets a later entry with the same StyleElementValue
                    // replace an earlier one, where Add alone would throw ArgumentException on the
                    // duplicate key.
                    if (m_ElementValueStyleDict.ContainsKey(elementStyle.StyleElementValue))
                    {
                        m_ElementValueStyleDict.Remove(elementStyle.StyleElementValue);
                    }

                    m_ElementValueStyleDict.Add(elementStyle.StyleElementValue, elementStyle.Style);

                    if (eStyleType.Bitmap.Equals(elementStyle.Style.Type))
                    {
                        m_bFixedWidth = true;
                    }

                    m_styleType = elementStyle.Style.Type;
                }
            }

            IExtendedAttribute attrib = null;

            m_attribLabel = columnParam.GetAttribute("Label");
            if (m_attribLabel != null)
            {
                m_strLabel = m_attribLabel.AsString();
                // The handler keeps m_strLabel in step with the attribute and forwards the change
                // through LabelChanged.
                m_attribLabel.ValueChanged += new IAttributeValueChangedHandler(m_attribLabel_ValueChanged);                
            }

            attrib = columnParam.GetAttribute("ColNumber");
            if (attrib != null)
            {
                try
                {
                    // Parsed with the invariant culture into a short, so the range is -32768 to
                    // 32767; text such as "40000" overflows and "abc" fails, and in both cases the
                    // number stays 0.
                    m_iColumnNumber = Int16.Parse(attrib.AsString(), CultureInfo.InvariantCulture);
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("AlwaysVisible");
            if (attrib != null)
            {
                try
                {
                    // bool.Parse accepts "true" or "false" in any letter case; text such as "1" or
                    // "yes" throws FormatException and the field keeps its default.
                    m_bAlwaysVisible = bool.Parse(attrib.AsString());
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("Resizeable");
            if (attrib != null)
            {
                try
                {
                    m_bResizeable = bool.Parse(attrib.AsString());
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("Moveable");
            if (attrib != null)
            {
                try
                {
                    m_bMoveable = bool.Parse(attrib.AsString());
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("AutoHideOrder");
            if (attrib != null)
            {
                try
                {
                    m_iAutoHideOrder = Int16.Parse(attrib.AsString(), CultureInfo.InvariantCulture);
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("AllowFilter");
            if (attrib != null)
            {
                try
                {
                    m_bAllowFilter = bool.Parse(attrib.AsString());
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("AllowSort");
            if (attrib != null)
            {
                try
                {
                    m_bAllowSort = bool.Parse(attrib.AsString());
                }
                catch (FormatException fe)
                {
                    System.Diagnostics.Debug.WriteLine(fe.Message);
                }
                catch (OverflowException oe)
                {
                    System.Diagnostics.Debug.WriteLine(oe.Message);
                }
            }

            attrib = columnParam.GetAttribute("EditParamAttributeName");
            if (attrib != null)
            {
                m_strEditParamAttribName = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("DisplayParamAttributeName");
            if (attrib != null)
            {
                m_strDisplayParamAttribName = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("DependentParamAttributeName");
            if (attrib != null)
            {
                m_strDependentParamAttribName = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("StyleElementType");
            if (attrib != null)
            {
                // ElementType.Parse throws ExtGUILibraryException on text that is not an
                // eElementType name, and nothing here catches it, so a bad value makes the whole
                // constructor fail.
                m_eStyleElementType = ElementType.Parse(attrib);
            }

            // StyleElementName takes priority; StylePropertyName is read only when
            // StyleElementName is absent.
            attrib = columnParam.GetAttribute("StyleElementName");
            if (attrib != null)
            {
                m_strStyleElementName = attrib.AsString();
            }
            else
            {
                attrib = columnParam.GetAttribute("StylePropertyName");
                if (attrib != null)
                {
                    m_strStyleElementName = attrib.AsString();
                }
            }

            attrib = columnParam.GetAttribute("ReadOnlyPropertyName");
            if (attrib != null)
            {
                m_strReadOnlyPropertyName = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("ReadOnlyAttributeName");
            if (attrib != null)
            {
                m_strReadOnlyAttributeName = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("HideRowElementType");
            if (attrib != null)
            {
                m_eHideRowElementType = ElementType.Parse(attrib);
            }

            attrib = columnParam.GetAttribute("HideRowElementName");
            if (attrib != null)
            {
                m_strHideRowElementName = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("HideRowElementValue");
            if (attrib != null)
            {
                m_strHideRowElementValue = attrib.AsString();
            }

            attrib = columnParam.GetAttribute("ColumnDisplayType");
            if (attrib != null)
            {
                try
                {
                    // Enum.Parse here is case-sensitive; any failure is swallowed and the display
                    // type stays Value.
                    m_eColumnDisplayType = (eColumnDisplayType)Enum.Parse(typeof(eColumnDisplayType), attrib.AsString());
                }
                catch
                {
                }
            }

            // A Bitmap display type clears the fixed width even when a Bitmap style set it
            // earlier, so the width then follows the item text.
            if(m_eColumnDisplayType == eColumnDisplayType.Bitmap)
            {
                m_bFixedWidth = false;
            }

            // Sorting is switched off when the column shows plain values but takes a Bitmap style
            // from a named attribute other than the edit attribute.
            if ((!string.IsNullOrEmpty(m_strStyleElementName))
                && m_eColumnDisplayType == eColumnDisplayType.Value
                && m_styleType == eStyleType.Bitmap
                && m_eStyleElementType == eElementType.Attribute
                && m_strStyleElementName != m_strEditParamAttribName)
            {
                m_bAllowSort = false;
            }

            IAttribute searchableAtt = columnParam.GetAttribute("Searchable");
            // A column is searchable unless a Searchable attribute says otherwise.
            Searchable = (searchableAtt != null) ? searchableAtt.AsBoolean() : true;

            attribSortOrder = columnParam.GetAttribute("SortOrder");
            // Goes through the property setter, so a value read from the attribute is written
            // straight back to it; AsObject must box an int here, and a ListSortDirection for the
            // next cast, or the cast throws InvalidCastException.
            SortOrder = attribSortOrder != null ? (int)attribSortOrder.AsObject() : 0;

            attribSortDirection = columnParam.GetAttribute("SortDirection");
            SortDirection = attribSortDirection != null ? (ListSortDirection)attribSortDirection.AsObject() : ListSortDirection.Ascending;

            attribHidden = columnParam.GetAttribute("Hidden");
            if(attribHidden != null)
            {
                // Set through the field rather than the Hidden property, so nothing is written
                // back to the attribute.
                m_Hidden = attribHidden.AsBoolean();
            }
            else
            {
                m_Hidden = false;
            }

            this.FilterValue = String.Empty;
            // Goes through the property, but no handler can be attached before the constructor
            // returns, so ReadOnlyChanged fires to nobody here.
            this.IsReadOnly = false;
        }

        /// <summary>
        /// Detaches the Label handler when the object is finalized.
        /// </summary>
        ~ColumnSetting() 
        { 
            if(m_attribLabel != null)
            {
                m_attribLabel.ValueChanged -= new IAttributeValueChangedHandler(m_attribLabel_ValueChanged);                
            }
        }

        /// <summary>
        /// Raised by the Label attribute; stores its new text and then tells listeners which column
        /// changed.
        /// </summary>
        private void m_attribLabel_ValueChanged(object sender, IAttribute attribute)
        {
            m_strLabel = attribute.AsString();

            if(this.LabelChanged != null)
                this.LabelChanged(this, m_strId, m_strLabel);
        }
        
        #endregion

        #region Public methods
        /// <summary>
        /// Calcula el ancho por defecto de la columna en función del tipo de visualización.
        /// </summary>
        /// <param name="itemTextWidth">El ancho del texto del item que ha de mostrar la columna en el TreeView.</param>
        /// <param name="columnLabelWidth">El ancho del texto de la etiqueta de la columna en el TreeView.</param>
        public void CalculateDefaultWidth(int itemTextWidth, int columnLabelWidth)
        {
            // Example: AllowFilter true, a non-empty label, not fixed, item text 80 and label 50
            // give max(-1, 80) = 80, then max(80, 50 + 16 + 16) = 82.
            int filterWidth = 0;
            if (m_bAllowFilter)
            {
                filterWidth = 16;//The button space to be subtracted from the text.
            }
            int alertWidth = 0;
            // The second 16 is reserved whenever the column has a label, independent of
            // AllowFilter.
            if (!String.IsNullOrEmpty(m_strLabel))
            {
                alertWidth = 16;//The button space to be subtracted from the text.
            }

            if (m_bFixedWidth)
            {
                // With Bitmap styles of display width 24 and 32 this loop gives 32, which the
                // label check below can still raise.
                if (m_ElementValueStyleDict != null)//If it is Bitmap, take the Bitmap width as default width in order to increase the width of the column if the Bitmap width is longer.
                {
                    foreach (StyleDefinitionSetting stDef in m_ElementValueStyleDict.Values)
                    {
                        if (eStyleType.Bitmap.Equals(stDef.Type))
                        {
                            m_iDefaultWidth = Math.Max(m_iDefaultWidth, stDef.BitmapDisplayWidth);
                        }
                    }
                }
            }
            else
            {
                m_iDefaultWidth = Math.Max(m_iDefaultWidth, itemTextWidth);//Use the text of the component shown in the column.
            }
            // The label plus its button space sets a lower bound in both branches, so the header
            // text is never cut by a narrower item or bitmap.
            m_iDefaultWidth = Math.Max(m_iDefaultWidth, columnLabelWidth + alertWidth + filterWidth);
        }
        #endregion
        #region Properties

        public string Id { get { return m_strId; } }
        public string Label
        {
            get { return m_strLabel; }
            // Writes the new text back to the Label attribute when there is one; the setter itself
            // does not raise LabelChanged.
            set
            {
                m_strLabel = value;

                if(m_attribLabel != null)
                {
                    m_attribLabel.ChangeFrom(this, m_strLabel);
                }
            }
        }
        public short ColumnNumber { get { return m_iColumnNumber; } }
        public bool AlwaysVisible { get { return m_bAlwaysVisible; } }
        public bool IsResizeable { get { return m_bResizeable; } }
        public bool IsMoveable { get { return m_bMoveable; } }

        /// <summary>
        /// The setter raises ReadOnlyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_bReadOnly; }
            set
            {
                m_bReadOnly = value;
                if (this.ReadOnlyChanged != null)
                {
                    this.ReadOnlyChanged(this, new ReadOnlyChangedEventArgs(m_bReadOnly));
                }
            }
        }
        /// <summary>
        /// Returns the same flag as IsReadOnly without any setter, so reading it can never raise
        /// ReadOnlyChanged.
        /// </summary>
        public bool ReadOnlyStatus
        {
            get { return m_bReadOnly; }
        }

        public short AutoHideOrder { get { return m_iAutoHideOrder; } }
        public bool AllowFilter { get { return m_bAllowFilter; }}
        public bool AllowSort { get { return m_bAllowSort; } }
        public string EditParamAttribName { get { return m_strEditParamAttribName; } }
        public string DisplayParamAttribName { get { return m_strDisplayParamAttribName; } }
        public string DependentParamAttribName { get { return m_strDependentParamAttribName; } }
        public string StyleElementName { get { return m_strStyleElementName; } }
        public eElementType StyleElementType { get { return m_eStyleElementType; } }
        public string ReadOnlyPropertyName { get { return m_strReadOnlyPropertyName; } }
        public string ReadOnlyAttributeName { get { return m_strReadOnlyAttributeName; } }
        public string HideRowElementName { get { return m_strHideRowElementName; } }
        public eElementType HideRowElementType { get { return m_eHideRowElementType; } }
        public string HideRowElementValue { get { return m_strHideRowElementValue; } }
        /// <summary>
        /// -1 until CalculateDefaultWidth has run.
        /// </summary>
        public int DefaultWidth { get { return m_iDefaultWidth; } }
        public bool IsFixedSize { get { return m_bFixedWidth; } }

        public eStyleType StyleType { get { return m_styleType; } }
        /// <summary>
        /// Obtiene la colección de "Estilos" de la fila que se aplican a cada valor.
        /// </summary>
        public Dictionary<string /*StyleElementValue*/, StyleDefinitionSetting> ElementValueStyleDictionary { get { return m_ElementValueStyleDict; } }

        /// <summary>
        /// Obtiene el tipo de visualización de la columna.
        /// </summary>
        public eColumnDisplayType ColumnDisplayType { get { return m_eColumnDisplayType; } }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders by column number against another ColumnSetting or a boxed Int16 or Int32; column
        /// 3 against the int 5 gives a negative result, and any other type throws
        /// ExtGUILibraryException.
        /// </summary>
        public int CompareTo(object obj)
        {
            int iRes = 0;
            if (obj is ColumnSetting)
            {
                iRes = m_iColumnNumber.CompareTo((obj as ColumnSetting).m_iColumnNumber);
            }
            else
            {
                if (obj.GetType() == typeof(Int16) || obj.GetType() == typeof(Int32))
                {
                    iRes = ((int)m_iColumnNumber).CompareTo(Convert.ToInt32(obj, CultureInfo.InvariantCulture));
                }
                else throw new ExtGUILibraryException("ColumnSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
            }
            return iRes;
        } 
        #endregion

        /// <summary>
        /// Static comparison by AutoHideOrder, usable as a Comparison delegate for sorting; a null
        /// entry sorts before any non-null one, and two nulls compare equal.
        /// </summary>
        public static int _CompareToByAutoHideOrder(ColumnSetting x, ColumnSetting y)
        {
            int iRes = 0;
            if (x == null)
            {
                if (y == null)
                {
                    iRes = 0;
                }
                else
                {
                    // If x is null and y is not null, y
                    // is greater. 
                    iRes = -1;
                }
            }
            else
            // If x is not null...
            //
            {
                if (y == null)
                // ...and y is null, x is greater.
                {
                    iRes = 1;
                }
                else
                {
                    iRes = x.AutoHideOrder.CompareTo(y.AutoHideOrder);
                }
            }
            return iRes;
        }
    }
}

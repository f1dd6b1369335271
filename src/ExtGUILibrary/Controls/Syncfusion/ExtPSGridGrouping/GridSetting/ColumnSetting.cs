using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;

using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ExtGUILibrary.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using StyleDefinitionSetting = CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style.StyleDefinitionSetting;
using eStyleType = GUILibraryInterfaces.DataObjects.Common.eStyleType;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting
{
	/// <summary>
	/// Contains one column properties.
	/// </summary>
	public sealed class ColumnSetting : IComparable
	{
		#region events
		///<summary>Handler called when the label of a column changed.</summary>
		public delegate void LabelChangedEventHandler(object sender, string strColumnId, string strNewLabel);

		/// <summary>Called when the read only property changed</summary>
		public event EventHandler<ReadOnlyChangedEventArgs> ReadOnlyChanged;
		///<summary>This event is raised when the label of this column changed.</summary>
		public event LabelChangedEventHandler LabelChanged;
		#endregion

		public enum eColumnDisplayType
		{
			///<summary>Used to have 2 or more columns in 1 select some columns.</summary>
			Bitmap_XOR_Text = 0,
			/// <summary>Maybe used to have 1 column per column</summary>
			Bitmap_OR_Text,
			/// <summary>Use this type when the value display type is a check box.</summary>
			CheckBox,
			Normal, DataConverter,
			/// <summary>The column shows the edited value of the parameter.</summary>
			Edit,
			/// <summary>The column shows the displayed value of the parameter.</summary>
			Display
		};
		#region constants defining a default value
		private const int _DEFAULT_WIDTH = -1;
		#endregion
		#region public constants used to parse configuration file
		// Basic settings
		private string m_strId = string.Empty;
		private string m_strLabel = string.Empty;
		private short m_iColumnNumber;
		private bool m_bAlwaysVisible = true;
		private bool m_bResizeable = true;
		private bool m_bMoveable = true;
		private short m_iAutoHideOrder;
		private bool m_bAllowFilter;
		private bool m_bAllowSort = true;
		private string m_strEditParamAttribName = string.Empty;
		private string m_strDisplayParamAttribName = string.Empty;
		private string m_strDependentParamAttribName = string.Empty;


		// Style settings
		private string m_strStyleElementName = string.Empty;
		private int m_iDefaultWidth = _DEFAULT_WIDTH;
		private bool m_bFixedWidth;
		private eElementType m_eStyleElementType;
		private String m_strReadOnlyPropertyName = string.Empty;
		private String m_strReadOnlyAttributeName = string.Empty;
		private eElementType m_eHideRowElementType;
		private string m_strHideRowElementName = string.Empty;
		private string m_strHideRowElementValue = string.Empty;
		private eColumnDisplayType m_eColumnDisplayType;
		#endregion

		#region constructor(s) and destruction

		/// <summary>
		/// Creates one column setting. This information is extracted from the given parameters found in a
		/// parameters' template.
		/// </summary>
		/// <param name="columnParam">
		/// The parameter containing all the header information. A column corresponds to a parameter
		/// under the header.
		/// </param>
		/// <param name="styleAppSettingDict">The style setting dictionary.</param>
        public ColumnSetting(IParameter columnParam, Dictionary<string, global::ExtGUILibrary.Common.StyleApplicationSetting> styleAppSettingDict)
		{
			m_strId = columnParam.Id;
            m_ElementValueStyleDict = new Dictionary<string, StyleDefinitionSetting>();

            foreach (StyleApplicationSetting styleAppSetting in styleAppSettingDict.Values)
			{
                if (styleAppSetting.Type == StyleApplicationSetting.eStyleApplicationType.CellStyleApplication && styleAppSetting.ColumnId == m_strId)
				{
                    if (m_ElementValueStyleDict.ContainsKey(styleAppSetting.StyleElementValue))
                        m_ElementValueStyleDict.Remove(styleAppSetting.StyleElementValue);
                    m_ElementValueStyleDict.Add(styleAppSetting.StyleElementValue, styleAppSetting.Style);

                    if (styleAppSetting.Style.Type == eStyleType.BmpStyle)
						m_bFixedWidth = true;
                    m_styleType = styleAppSetting.Style.Type;
				}
			}
            #region ColumnLabel
            m_attribLabel = columnParam.GetAttribute("Label");
            if (null != m_attribLabel)
            {
                m_strLabel = m_attribLabel.AsString();
                m_attribLabel.ValueChanged += new IAttributeValueChangedHandler(m_attribLabel_ValueChanged);
            }
            #endregion
            #region ColumnNumber
            IAttribute attribColumnNumber = columnParam.GetAttribute("ColNumber");
			if (attribColumnNumber != null)
			{
				try
				{
					m_iColumnNumber = Int16.Parse(attribColumnNumber.AsString(), CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region AlwaysVisible
			IAttribute attribAlwaysVisible = columnParam.GetAttribute("AlwaysVisible");
			if (attribAlwaysVisible != null)
			{
				try
				{
					m_bAlwaysVisible = Boolean.Parse(attribAlwaysVisible.AsString());
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region Resizeable
			IAttribute attribResizeable = columnParam.GetAttribute("Resizeable");
			if (attribResizeable != null)
			{
				try
				{
					m_bResizeable = Boolean.Parse(attribResizeable.AsString());
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region Moveable
			IAttribute attribMoveable = columnParam.GetAttribute("Moveable");
			if (attribMoveable != null)
			{
				try
				{
					m_bMoveable = Boolean.Parse(attribMoveable.AsString());
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region AutoHideOrder
			IAttribute attribAutoHideOrder = columnParam.GetAttribute("AutoHideOrder");
			if (attribAutoHideOrder != null)
			{
				try
				{
					m_iAutoHideOrder = Int16.Parse(attribAutoHideOrder.AsString(), CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region AllowFilter
			IAttribute attribAllowFilter = columnParam.GetAttribute("AllowFilter");
			if (attribAllowFilter != null)
			{
				try
				{
					m_bAllowFilter = Boolean.Parse(attribAllowFilter.AsString());
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region AllowSort
			IAttribute attribAllowSort = columnParam.GetAttribute("AllowSort");
			if (attribAllowSort != null)
			{
				try
				{
					m_bAllowSort = Boolean.Parse(attribAllowSort.AsString());
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
			}
			#endregion
			#region EditParamAttributeName
			IAttribute attribEditParamAttributeName = columnParam.GetAttribute("EditParamAttributeName");
			if (attribEditParamAttributeName != null)
			{
				this.m_strEditParamAttribName = attribEditParamAttributeName.AsString();
			}
			#endregion
			#region DisplayParamAttributeName
			IAttribute attribDisplayParamAttributeName = columnParam.GetAttribute("DisplayParamAttributeName");
			if (attribDisplayParamAttributeName != null)
			{
				this.m_strDisplayParamAttribName = attribDisplayParamAttributeName.AsString();
			}
			#endregion
			#region DependentParamAttributeName
			IAttribute attribDependentParamAttributeName = columnParam.GetAttribute("DependentParamAttributeName");
			if (attribDependentParamAttributeName != null)
			{
				this.m_strDependentParamAttribName = attribDependentParamAttributeName.AsString();
			}
			#endregion
			#region StyleElementType
			IAttribute attribLinkedStyleElementType = columnParam.GetAttribute("StyleElementType");
			if (attribLinkedStyleElementType != null)
			{
				this.m_eStyleElementType = ExtGUILibrary.Common.ElementType.Parse(attribLinkedStyleElementType);
			}
			#endregion
			#region StyleElementName
			IAttribute attribStyleElementName = columnParam.GetAttribute("StyleElementName");
			if (attribStyleElementName != null)
			{
				m_strStyleElementName = attribStyleElementName.AsString();
			}
			else
			{
				attribStyleElementName = columnParam.GetAttribute("StylePropertyName");
				if (attribStyleElementName != null)
				{
					m_strStyleElementName = attribStyleElementName.AsString();
				}
			}
			#endregion
			#region ReadOnlyPropertyName
			IAttribute attribReadOnlyFname = columnParam.GetAttribute("ReadOnlyPropertyName");
			if (attribReadOnlyFname != null)
			{
				this.m_strReadOnlyPropertyName = attribReadOnlyFname.AsString();
			}
			#endregion
			#region ReadOnlyAttributeName
			IAttribute attribReadOnlyAttrName = columnParam.GetAttribute("ReadOnlyAttributeName");
			if (attribReadOnlyAttrName != null)
			{
				this.m_strReadOnlyAttributeName = attribReadOnlyAttrName.AsString();
			}
			#endregion
			#region HideRowElementType
			IAttribute attribHideRowElementType = columnParam.GetAttribute("HideRowElementType");
			if (attribHideRowElementType != null)
			{
				this.m_eHideRowElementType = ExtGUILibrary.Common.ElementType.Parse(attribHideRowElementType);
			}
			#endregion
			#region HideRowElementName
			IAttribute attribHideRowElementName = columnParam.GetAttribute("HideRowElementName");
			if (attribHideRowElementName != null)
			{
				m_strHideRowElementName = attribHideRowElementName.AsString();
			}
			#endregion
			#region HideRowElementValue
			IAttribute attribHideRowElementValue = columnParam.GetAttribute("HideRowElementValue");
			if (attribHideRowElementValue != null)
			{
				m_strHideRowElementValue = attribHideRowElementValue.AsString();
			}
			#endregion
			#region m_eColumnDisplayType
			IAttribute attribColumnDisplayType = columnParam.GetAttribute("ColumnDisplayType");
			if (null != attribColumnDisplayType)
			{
				try
				{
					this.m_eColumnDisplayType = (eColumnDisplayType)Enum.Parse(typeof(eColumnDisplayType), attribColumnDisplayType.AsString());
				}
				catch
				{ }
			}
			if (this.m_eColumnDisplayType == eColumnDisplayType.Bitmap_OR_Text)
			{
				this.m_bFixedWidth = false;
			}
			#endregion
            #region Filter & Sort issue
            //83561 - Syncfusion filter limitation: the displayed value is different from the actual parameter value
            //                                      We don't allow users to filter but at least they can sort
            //                                      if m_eStyleElementType == eElementType.Attribute || eStyleElementType.Property
            //                                      then m_strStyleElementName is the name of the element or property... it's a dirty hack but sometimes
            //                                      there is no properties...
            if ((false == string.IsNullOrEmpty(m_strStyleElementName))
                && (eColumnDisplayType.Bitmap_XOR_Text == m_eColumnDisplayType)
                && (eStyleType.BmpStyle == m_styleType)
                && (eElementType.Attribute == m_eStyleElementType)
                && (m_strStyleElementName != m_strEditParamAttribName)
                )
            {
                m_bAllowSort = false;
            }
            #endregion
            #region Searchable
            IAttribute searchableAttrib = columnParam.GetAttribute("Searchable");
            if (searchableAttrib != null)
            {
                Searchable = searchableAttrib.AsBoolean();
            }
            else
            {
                Searchable = true;
            }
            #endregion
            #region SortOrder
            attribSortOrder = columnParam.GetAttribute("SortOrder");
            if (attribSortOrder != null)
            {
                this.SortOrder = (int)attribSortOrder.AsObject();
            }
            else
            {
                this.SortOrder = 0;
            }
            #endregion
            #region SortDirection
            attribSortDirection = columnParam.GetAttribute("SortDirection");
            if (attribSortDirection != null)
            {
                this.SortDirection = (ListSortDirection)attribSortDirection.AsObject();
            }
            else
            {
                this.SortDirection = ListSortDirection.Ascending;
            }
            #endregion
            #region Hidden
            attribHidden = columnParam.GetAttribute("Hidden");
            if (attribHidden != null)
            {
                this.m_Hidden = attribHidden.AsBoolean();
            }
            #endregion
            FilterValue = string.Empty;
			IsReadOnly = false;
		}


		/// <summary>Frees all object links if not yet freeded.</summary>
		~ColumnSetting() //destructor
		{
			//libérer tout ce que vous avez
			if (null != m_attribLabel)
			{
				m_attribLabel.ValueChanged -= new IAttributeValueChangedHandler(m_attribLabel_ValueChanged);
			}
		}
		#endregion
		#region public methods
		private void m_attribLabel_ValueChanged(object sender, IAttribute attribute)
		{
			m_strLabel = attribute.AsString();
			if (null != LabelChanged)
			{
				LabelChanged(this, m_strId, m_strLabel);
			}
		}

		///<summary>Computes the default column width in term of pixels.</summary>
		///<remarks>Computes those values to the member<see cref="m_iDefaultWidth"/></remarks>
		///<param name="itemTextWidth">The width of the widest item text of the column.</param>
		///<param name="columnLabelWidth">The width of the column label.</param>
		public void CalculateDefaultWidth(int itemTextWidth, int columnLabelWidth)
		{
			int iFilterButtonWidth = 0;
			int iSortButtonWidth = 0;


			#region determine the minimum width to display the text column of a column
			if (this.m_bAllowFilter == true)
			{
				iFilterButtonWidth = 16;
			}
			if (string.IsNullOrEmpty(this.m_strLabel) == false)
			{
				iSortButtonWidth = 16;
			}

			if (this.m_bFixedWidth)
			{
                if (null != m_ElementValueStyleDict)
                {
                    foreach (StyleDefinitionSetting styleSetting in m_ElementValueStyleDict.Values)
                    {
                        if (styleSetting.Type == eStyleType.BmpStyle)
                        {
                            m_iDefaultWidth = Math.Max(m_iDefaultWidth, styleSetting.BitmapDisplayWidth);
                        }
                    }
                }
			}
			else
			{
				m_iDefaultWidth = Math.Max(m_iDefaultWidth, itemTextWidth);
			}
			m_iDefaultWidth = Math.Max(m_iDefaultWidth, columnLabelWidth + iFilterButtonWidth + iSortButtonWidth);
			#endregion
		}
		#endregion
		#region properties
		///<summary>Id</summary>
		public string Id
		{
			get
			{
				return m_strId;
			}
		}
		///<summary>Displayed column label.</summary>
		public string Label
		{
			get
			{
				return m_strLabel;
			}
			set
			{
				m_strLabel = value;
				if (m_attribLabel != null)
				{
					m_attribLabel.ChangeFrom(this, m_strLabel);
				}
			}
		}
		///<summary>Specifies the position where to find the column.
		///This allows to modify the graphical order.</summary>
		public Int16 ColumnNumber
		{
			get
			{
				return m_iColumnNumber;
			}
		}
		///<summary>Sets if this column is always displayed, or if it might be hidden.</summary>
		public Boolean AlwaysVisible
		{
			get
			{
				return m_bAlwaysVisible;
			}
		}
		///<summary>The column might be resized</summary>
		public Boolean IsResizeable
		{
			get
			{
				return m_bResizeable;
			}
		}
		///<summary>The column might be moved</summary>
		public Boolean IsMoveable
		{
			get
			{
				return m_bMoveable;
			}
		}
		///<summary>True if the user is not allowed to change the column content.</summary>
		public bool IsReadOnly
		{
			get
			{
				return m_bReadOnly;
			}
			set
			{
				m_bReadOnly = value;
				if (this.ReadOnlyChanged != null)
					this.ReadOnlyChanged(this, new ReadOnlyChangedEventArgs(this.m_bReadOnly));
			}
		}
		///<summary>This number tell where is the column in term of order of hide.
		///If the value is 1 is is the first column to hide, 2 is the second one...</summary>
		public Int16 AutoHideOrder
		{
			get
			{
				return m_iAutoHideOrder;
			}
		}
		///<summary>Sets if the filter button is displayed.</summary>
		public Boolean AllowFilter
		{
			get
			{
				return m_bAllowFilter;
			}
		}
		///<summary>Specifies if the column can be sorted or not.</summary>
		public Boolean AllowSort
		{
			get
			{
				return m_bAllowSort;
			}
		}
		///<summary>Name of the attribute linked to the column.</summary>
		public string EditParamAttribName
		{
			get
			{
				return m_strEditParamAttribName;
			}
		}
		///<summary>
		///Name of the attribute linked to the column.
		///If not defined, then the <b>m_strLinkedAttributeName</b> is used.
		///</summary>
		public string DisplayParamAttribName
		{
			get
			{
				return m_strDisplayParamAttribName;
			}
		}
		///<summary>Name of the attribute linked to the column editor.
		///If not defined, then the <b>m_strLinkedAttributeName</b> is used.
		///</summary>
		public string DependentParamAttribName
		{
			get
			{
				return m_strDependentParamAttribName;
			}
		}
		///<summary>Specifies the modifier (property or attribute) located onto a group/configuration that
		///links directly each cells of one column.</summary>
		public string StyleElementName
		{
			get
			{
				return m_strStyleElementName;
			}
		}
		///<summary>Type of the element which holds the name of the element which dictates the style.</summary>
		public eElementType StyleElementType
		{
			get
			{
				return m_eStyleElementType;
			}
		}
		/// <summary>Property to use to obtain the read only flag of a parameter.</summary>
		public string ReadOnlyPropertyName
		{
			get
			{
				return m_strReadOnlyPropertyName;
			}
		}
		/// <summary>Attribute to use to obtain the read only flag of a parameter.</summary>
		public string ReadOnlyAttributeName
		{
			get
			{
				return m_strReadOnlyAttributeName;
			}
		}
		///<summary>The parent element which hold the element name (attribute or property...)</summary>
		///<remarks>The element is defined by the name present in <see cref="ColumnSetting.HideRowElementName"/></remarks>
		public string HideRowElementName
		{
			get
			{
				return this.m_strHideRowElementName;
			}
		}
		///<summary>Type of the element which holds the name of the row status</summary>
		public eElementType HideRowElementType
		{
			get
			{
				return m_eHideRowElementType;
			}
		}
		///<summary>Specifies the value goal that the <see cref="ColumnSetting.HideRowElementType"/> have to hold so the column selection sequence status became inactive.</summary>
		///<remarks>Always use the <see cref="ColumnSetting.HideRowElementType"/> earlier.</remarks>
		public string HideRowElementValue
		{
			get
			{
				return m_strHideRowElementValue;
			}
		}
		/// <summary>
		/// Gets the Default Column Width.
		/// </summary>
		public int DefaultWidth
		{
			get { return m_iDefaultWidth; }
		}
		///<summary>Tells if the size of a column are fixed or not - Sometimes, we have bitmap with a fixed width.</summary>
		public bool IsFixedSize
		{
			get { return m_bFixedWidth; }
		}
		///<summary>Tells the style type used by this column.</summary>
		public eStyleType StyleType
		{
			get { return m_styleType; }
		}
		public Dictionary<string, StyleDefinitionSetting> ElementValueStyleDictionary
		{
			get { return m_ElementValueStyleDict; }
		}
        public eColumnDisplayType ColumnDisplayType
		{
			get { return m_eColumnDisplayType; }
		}
		///<summary>Sort direction of the column, written back to the linked attribute.</summary>
		public ListSortDirection SortDirection
		{
			get
			{
				return m_SortDirection;
			}
			set
			{
				m_SortDirection = value;
				if (attribSortDirection != null)
				{
					attribSortDirection.ChangeFrom(this, m_SortDirection);
				}
			}
		}
		///<summary>Sort order of the column, written back to the linked attribute.</summary>
		public int SortOrder
		{
			get
			{
				return m_SortOrder;
			}
			set
			{
				m_SortOrder = value;
				if (attribSortOrder != null)
				{
					attribSortOrder.ChangeFrom(this, m_SortOrder);
				}
			}
		}
		private eStyleType m_styleType;
		private ListSortDirection m_SortDirection;
		private int m_SortOrder;
		private IAttribute attribSortOrder;
		private IAttribute attribSortDirection;
		private IExtendedAttribute m_attribLabel;
        private Dictionary<string, StyleDefinitionSetting> m_ElementValueStyleDict;

		private Boolean m_bReadOnly;
        private bool m_Hidden;
        private IAttribute attribHidden;
		#endregion
		/// <summary>Filter value used to search a column.</summary>
		public string FilterValue { get; set; }

        public bool Hidden {
            get
            {
                return m_Hidden;
            }
            set
            {
                this.m_Hidden = value;
                if (attribHidden != null)
                {
                    this.attribHidden.ChangeFrom(this, m_Hidden);
                }
            }
        }

        public bool Searchable { get; private set; }
        #region IComparable Members
        /// <summary>
        /// Compares this instance of ColumnSetting with a specified object and returns an integer
        /// that indicates whether this instance precedes, follows, or appears in the same position
        /// in the sort order as the specified value.
		/// </summary>
		/// <exception cref="ExtGUILibraryException">If parameter <paramref name="obj"/> is of a type other than a ColumnSetting or a Short/Int16</exception>
		public int CompareTo(object obj)
		{
			int iRetVal = 0;
			if (obj is ColumnSetting)
			{
				iRetVal = m_iColumnNumber.CompareTo((obj as ColumnSetting).m_iColumnNumber);
			}
			else if (obj.GetType() == typeof(Int16) || obj.GetType() == typeof(Int32))
			{
				iRetVal = ((int)this.m_iColumnNumber).CompareTo(Convert.ToInt32(obj, CultureInfo.InvariantCulture));
			}
			else
			{
				throw new ExtGUILibraryException("ColumnSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
			}
			return iRetVal;
		}


		///<summary>
		///Custom sort function to sort the AutoHideOrder.
		///</summary>
		public static int _CompareToByAutoHideOrder(ColumnSetting x, ColumnSetting y)
		{
			int iRetVal;
			if (x == null)
			{
				if (y == null)
				{
					// If x is null and y is null, they're
					// equal. 
					iRetVal = 0;
				}
				else
				{
					// If x is null and y is not null, y
					// is greater. 
					iRetVal = -1;
				}
			}
			else
			{
				// If x is not null and y is null, x is greater.
				if (y == null)
				{
					iRetVal = 1;
				}
				else // (x != null && y != null) - Compare the two values
				{
					iRetVal = x.AutoHideOrder.CompareTo(y.AutoHideOrder);
				}
			}
			return iRetVal;
		}

		#endregion
	}
}

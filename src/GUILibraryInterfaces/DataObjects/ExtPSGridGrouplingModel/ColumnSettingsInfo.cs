using System;
using GUILibraryInterfaces.DataObjects.Common;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Column settings data model
    /// </summary>
    [Serializable]
    public class ColumnSettingsInfo
    {
        #region Properties

        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the column label
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Gets or sets the column order
        /// </summary>
        public Int16 Number { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if the column must be displayed at any case, <c><value>false</value></c> otherwise
        /// </summary>
        public bool AlwaysVisible { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if the column is resizeable (value changeable), <c><value>false</value></c> otherwise
        /// </summary>
        public bool IsResizeable { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if the column is moveable, <c><value>false</value></c> otherwise
        /// </summary>
        public bool IsMoveable { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if the column content can be modified, <c><value>false</value></c> otherwise
        /// </summary>
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Gets or sets the column position when a node is selected in decreasing order
        /// </summary>
        public Int16 AutoHideOrder { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if a column can be used as filter, <c><value>false</value></c> otherwise
        /// </summary>
        public bool AllowFilter { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if a column can be used to sort rows, <c><value>false</value></c> otherwise
        /// </summary>
        public bool AllowSort { get; set; }
        /// <summary>
        /// Gets or sets the column attribute name if the column allow user to edit the cell's value
        /// </summary>
        public string EditParamAttributeName { get; set; }
        /// <summary>
        /// Gets or sets the column attribute name to be displayed by the column (or empty to interpret EditParamAttributeName)
        /// </summary>
        public string DisplayParamAttributeName { get; set; }
        /// <summary>
        /// Gets or sets the column attribute name used to set row dependencies
        /// </summary>
        public string DependentParamAttributeName { get; set; }
        /// <summary>
        /// Gets or sets the column style element name (used in style dictionary)
        /// </summary>
        public string StyleElementName { get; set; }
        /// <summary>
        /// Gets or set the column style element type if it has to be specified
        /// </summary>
        public eElementType StyleElementType { get; set; }
        /// <summary>
        /// Gets or sets the path used to change the column cells read only type
        /// </summary>
        public string ReadOnlyPropName { get; set; }
        /// <summary>
        /// Gets or sets the attribute name corresponding to readonly state
        /// </summary>
        public string ReadOnlyAttributeName { get; set; }
        /// <summary>
        /// Gets or sets the element name used to calculate row dependencies
        /// </summary>
        public string HideRowElementName { get; set; }
        /// <summary>
        /// Gets or sets the element type, among EAttFlags enumerator, to filter rows
        /// </summary>
        public eElementType HideRowElementType { get; set; }
        /// <summary>
        /// Gets or sets the element value using to display rows
        /// </summary>
        public string HideRowElementValue { get; set; }
        /// <summary>
        /// Column default width computed from visible column item values
        /// </summary>
        public int DefaultColWidth { get; set; }
        /// <summary>
        /// Fixed size column ?
        /// </summary>
        public bool IsFixedSize { get; set; }
        /// <summary>
        /// Column style type
        /// </summary>
        public eStyleType StyleType { get; set; }
        /// <summary>
        /// Element value style dictionary
        /// </summary>
        public SerializableDictionary<string, StyleDefinitionSetting> ElementValueStyleDictionary { get; set; }

        public event LabelChangedEventHandler LabelChanged;

        public delegate void LabelChangedEventHandler(object sender, string strColumnId, string strNewLabel);
               
        /// <summary>
        /// Type of column
        /// </summary>
        public eColumnDisplayType ColumnDisplayType { get; set; }

        public SortDirection SortDirection { get; set; }
        /// <summary>
        /// Sorting order
        /// </summary>
        public int SortOrder { get; set; }

        /// <summary>
        /// The value that it is being used for filtering
        /// </summary>
        public string FilterValue { get; set; }

        /// <summary>
        /// Gets or sets the <c><value>true</value></c> if the column is hidden, <c><value>false</value></c> otherwise
        /// </summary>
        /// <remarks>TG26.5</remarks>
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets the <c><value>true</value></c> if the parameter is searchable via name or code <c><value>false</value></c> otherwise
        /// </summary>
        public bool Searchable { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Compare 2 column settings info objects from ColumnsAutoHideOrder
        /// </summary>
        /// <param name="x">column settings info object one</param>
        /// <param name="y">column settings info object two</param>
        /// <returns></returns>
        public static int _CompareToByAutoHideOrder(ColumnSettingsInfo x, ColumnSettingsInfo y)
        {
            int iReturnValue = default(int);
            if (x == null)
            {
                if (y == null)
                {
                    iReturnValue = 0;
                }
                else
                {
                    iReturnValue = -1;
                }
            }
            else if (y == null)
            {
                iReturnValue = 1;
            }
            else
            {
                iReturnValue = x.AutoHideOrder.CompareTo(y.AutoHideOrder);
            }
            return iReturnValue;
        }

        /// <summary>
        /// Resets de default column width
        /// </summary>
        public void ResetDefaultColumnWidth()
        {
            DefaultColWidth = 0;
        }

        /// <summary>
        /// Calculate the column width on a pane
        /// </summary>
        /// <param name="itemTextWidth"></param>
        /// <param name="columnLabelWidth"></param>
        public void CalculateDefaultWidth(int itemTextWidth, int columnLabelWidth)
        {
            int filterArrowWidth = 0;
            int sortArrowWidth = 0;

            // filter arrow space
            if (this.AllowFilter)
            {
                filterArrowWidth = 16;
            }

            // sort arrow space
            if (!String.IsNullOrEmpty(this.Label))
            {
                sortArrowWidth = 16;
            }
            if (this.IsFixedSize)
            {
                // Get the Width of the bitmap
                if(this.ElementValueStyleDictionary != null)
                {
                    foreach (StyleDefinitionSetting currentImage in this.ElementValueStyleDictionary.Values)
                    {
                        if (currentImage.StyleType == eStyleType.BmpStyle)
                        {
                            this.DefaultColWidth = Math.Max(this.DefaultColWidth, currentImage.BitmapDisplayWidth);
                        }
                    }                
                }
            }
            else
            {
                this.DefaultColWidth = Math.Max(this.DefaultColWidth, itemTextWidth);
            }
            this.DefaultColWidth = Math.Max(this.DefaultColWidth, columnLabelWidth + sortArrowWidth + filterArrowWidth);
        }
        #endregion                 
    }
}

using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Cell value description class
    /// </summary>
    [Serializable]
    public class CellElementInfo
    {
        #region Properties

        /// <summary>
        /// The param identifier associated with this cell
        /// </summary>
        public string ParamId { get; set; }
        /// <summary>
        /// The column identifier associated with this cell
        /// </summary>
        public string ColumnId { get; set; }
        /// <summary>
        /// The row identifier associated with this cell
        /// </summary>
        public string RowId { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if this cell's row must be hidden, <c><value>false</value></c> otherwise
        /// </summary>
        public bool HideRow { get; set; }
        /// <summary>
        /// <c><value>true</value></c> if this cell's column is readonly, <c><value>false</value></c> otherwise
        /// </summary>
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Gets or sets the cell's displayed value 
        /// </summary>
        public string DisplayedValue { get; set; }
        /// <summary>
        /// Gets or sets the cell's value (in editing mode)
        /// </summary>
        public string EditModeValue { get; set; }
        /// <summary>
        /// Gets or sets the current style element value 
        /// </summary>
        public string StyleElementValue { get; set; }
        /// <summary>
        /// Gets or sets the cell's type to be used
        /// </summary>
        public string CellType { get; set; }

        #endregion
    }
}

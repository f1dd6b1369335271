using System;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// Event args used with the event CellValueChangedEventHandler
    /// </summary>
    [Serializable]
    public class CellValueChangedEventArgs : EventArgs
    {
        private readonly string m_RowId;
        private readonly string m_ColId;
        private readonly string m_Value;
        private readonly string m_DisplayValue;
        private readonly bool m_ReadOnly;

        /// <summary>
        /// Initializes a new instance of <see cref="CellValueChangedEventArgs"/>
        /// </summary>
        /// <param name="rowId">rowId</param>
        /// <param name="colId">Column Id</param>
        /// <param name="value">Value</param>
        /// <param name="displayValue">Display Value</param>
        /// <param name="readOnly">Read Only</param>
        public CellValueChangedEventArgs(string rowId, string colId, string value, string displayValue, bool readOnly)
        {
            m_RowId = rowId;
            m_ColId = colId;
            m_Value = value;
            m_DisplayValue = displayValue;
            m_ReadOnly = readOnly;
        }

        /// <summary>
        /// Gets the cell row identifier
        /// </summary>
        public string RowId
        {
            get { return m_RowId; }
        }

        /// <summary>
        /// Gets the cell column identifier
        /// </summary>
        public string ColId
        {
            get { return m_ColId; }
        }

        /// <summary>
        /// Gets the cell value
        /// </summary>
        public string Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Gets the cell display value
        /// </summary>
        public string DisplayValue
        {
            get { return m_DisplayValue; }
        }

        /// <summary>
        /// Gets the readonly state of the cell
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_ReadOnly; }
        }
    }
}

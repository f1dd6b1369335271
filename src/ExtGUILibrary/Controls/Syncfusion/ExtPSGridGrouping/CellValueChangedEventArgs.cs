/*
 * Event data carrying the row id, column id and value of a grid cell as strings fixed at
 * construction, so every handler of one event sees the same values.
 */
using System;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    internal sealed class CellValueChangedEventArgs : EventArgs
    {
        private readonly string m_RowId;
        private readonly string m_ColId;
        private readonly string m_Value;

        /// <summary>
        /// Arguments are stored as given, with no null or empty checks, and the value stays in text
        /// form whatever the cell's data type.
        /// </summary>
        public CellValueChangedEventArgs(string rowId, string colId, string Value)
        {
            m_RowId = rowId;
            m_ColId = colId;
            m_Value = Value;
        }

        public string RowId
        {
            get { return m_RowId; }
        }

        public string ColId
        {
            get { return m_ColId; }
        }

        public string Value
        {
            get { return m_Value; }
        }
    }
}

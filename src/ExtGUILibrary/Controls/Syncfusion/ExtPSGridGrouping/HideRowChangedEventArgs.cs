/*
 * Event data pairing a row id with a hide flag, both fixed at construction, so every handler of
 * one event sees the same values.
 */
using System;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    internal sealed class HideRowChangedEventArgs : EventArgs
    {
        private readonly string m_RowId;
        private readonly bool m_HideRow;

        /// <summary>
        /// rowId is stored without null or empty checks, so handlers must cope with such ids
        /// themselves.
        /// </summary>
        public HideRowChangedEventArgs(string rowId, bool hideRow)
        {
            m_RowId = rowId;
            m_HideRow = hideRow;
        }

        public string RowId
        {
            get { return m_RowId; }
        }

        public bool HideRow
        {
            get { return m_HideRow; }
        }
    }
}

/*
 * Stores the leaf rows of the grouped grid, each with a RowCellDictionary that maps a column name
 * or id to its CellElement. GetDataRow resolves a grid cell to a row of this table through the
 * record's first primary key, and the GetCell overloads go on from that row to the CellElement.
 * The selection region keeps the list of selected cells and an anchor cell. SelectCell applies
 * plain, Ctrl and Shift selection by first collecting the cells to deselect and to select, then
 * updating each cell's selected state, its display and the list.
 */
using System.Collections.Generic;
using System.Data;
using Syncfusion.Windows.Forms.Grid.Grouping;

using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.Dictionaries;
using Syncfusion.Grouping;
using System.Windows.Forms;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables
{
    sealed class LeafDataTable : BaseDataTable
    {
        public const string _TABLE_NAME = "ExtPSGridGrouping_LeafTable";
        public const string _ROWDICT_COLUMN = "ExtPSGridGrouping_RowDictionary";

        public LeafDataTable()
            : base(LeafDataTable._TABLE_NAME, _ROWDICT_COLUMN, typeof(RowCellDictionary))
        {
        }
        
        public void Release()
        {
            foreach (DataRow row in InnerTable.Rows)
            {
                RowCellDictionary rowCellDictionary = row[_ROWDICT_COLUMN] as RowCellDictionary;
                if (rowCellDictionary != null)
                {
                    foreach (CellElement cell in rowCellDictionary.Dictionary.Values)
                    {
                    }
                }
            }
        }

        ~LeafDataTable()
        {
            Release();
        }

        #region Selection support
        /// <summary>
        /// Cells currently selected, each added only after its SetSelectedState(true) call returned
        /// true.
        /// </summary>
        private List<SelectedCellIdentity> m_cellSelectionRange = new List<SelectedCellIdentity>();
        /// <summary>
        /// Anchor for Shift ranges; starts as an empty identity and is replaced by plain and Ctrl
        /// selections, but not by Shift ones.
        /// </summary>
        private SelectedCellIdentity m_lastSelectedCell = new SelectedCellIdentity();
        public List<SelectedCellIdentity> SelectedCellRange
        {
            get
            {
                return m_cellSelectionRange;
            }
        }
        /// <summary>
        /// Takes the cell identity from the grid model's style at the given indexes and discards
        /// the data row.
        /// </summary>
        public CellElement GetCell(GridTableControl tableControl, int rowIndex, int colIndex)
        {
            DataRow dataRow;
            GridTableCellStyleInfo cellStyle = tableControl.Model[rowIndex, colIndex];
            return GetCell(cellStyle.TableCellIdentity, out dataRow);
        }

        /// <summary>
        /// Returns null when the cell is not a record cell of this table, the row has no
        /// dictionary, or no entry matches the column name.
        /// </summary>
        public CellElement GetCell(GridTableCellStyleInfoIdentity cellIdentity, out DataRow dataRow)
        {
            CellElement cellElement = null;
            dataRow = GetDataRow(cellIdentity);
            if (dataRow != null)
            {
                RowCellDictionary rowCellDictionary = dataRow[_ROWDICT_COLUMN] as RowCellDictionary;
                if (rowCellDictionary != null)
                {
                    rowCellDictionary.Dictionary.TryGetValue(cellIdentity.Column.Name, out cellElement);
                }
            }
            return cellElement;
        }

        public CellElement GetCell(string rowId, string ColId)
        {
            CellElement cellElement = null;
            DataRow dataRow = FindRow(rowId);
            if (dataRow != null)
            {
                RowCellDictionary rowCellDictionary = dataRow[_ROWDICT_COLUMN] as RowCellDictionary;
                if (rowCellDictionary != null)
                {
                    rowCellDictionary.Dictionary.TryGetValue(ColId,out cellElement);
                }
            }
            return cellElement;
        }

        /// <summary>
        /// Only record field cells, plain or alternate, of a table whose descriptor name equals
        /// this table's name are resolved. The record's first primary key is the item id, and a
        /// record without keys searches for an empty id.
        /// </summary>
        public DataRow GetDataRow(GridTableCellStyleInfoIdentity cellIdentity)
        {
            DataRow foundDataRow = null;
            SourceListDescriptor slDesc = (SourceListDescriptor)cellIdentity.DisplayElement.ParentTableDescriptor;
            if (slDesc.Name == InnerTable.TableName)
            {
                if ((cellIdentity.TableCellType == GridTableCellType.RecordFieldCell) || (cellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell))
                {
                    Record rec = (Record)Element.GetRecord(cellIdentity.DisplayElement);
                    string id = string.Empty;
                    if (rec.PrimaryKeys.Length > 0)
                        id = rec.PrimaryKeys[0].ToString();
                    foundDataRow = FindRow(id);
                }
            }
            return foundDataRow;
        }

        public void SelectCell(SelectedCellIdentity cellIdentity, bool bAllowMultiSelection)
        {
            SelectCell(cellIdentity, Keys.None, bAllowMultiSelection);
        }
        /// <summary>
        /// A null identity clears the whole selection. With multi-selection allowed and a
        /// CellElement present, Ctrl toggles the cell and Shift selects a rectangle from the
        /// anchor. Every other case, including Ctrl or Shift on a cell without a CellElement,
        /// replaces the selection with this cell and makes it the anchor.
        /// </summary>
        public void SelectCell(SelectedCellIdentity cellIdentity, Keys modifiers, bool bAllowMultiSelection)
        {
            if (cellIdentity != null)
            {
                List<SelectedCellIdentity> listAppend = new List<SelectedCellIdentity>();
                List<SelectedCellIdentity> listRemove = new List<SelectedCellIdentity>();
                if (bAllowMultiSelection && (cellIdentity.CellElement != null)
                    && ((modifiers & Keys.Control) == Keys.Control))
                {
                    if (cellIdentity.CellElement.IsSelected)
                        listRemove.Add(cellIdentity);
                    else
                    {
                        listAppend.Add(cellIdentity);
                        m_lastSelectedCell = cellIdentity;
                    }
                }
                else if (bAllowMultiSelection && (cellIdentity.CellElement != null)
                    && ((modifiers & Keys.Shift) == Keys.Shift))
                {
                    // Shift with an anchor from another Owner leaves the selection unchanged.
                    if (m_lastSelectedCell.Owner == cellIdentity.Owner)
                    {
                        int iRowStep = 1;
                        int iColStep = 1;
                        if (cellIdentity.RowIndex < m_lastSelectedCell.RowIndex)
                            iRowStep = -iRowStep;
                        if (cellIdentity.ColIndex < m_lastSelectedCell.ColIndex)
                            iColStep = -iColStep;
                        // Every selected cell of the anchor's Owner except the anchor is dropped,
                        // so the new range replaces the previous one.
                        foreach (SelectedCellIdentity selectedCell in m_cellSelectionRange)
                        {
                            if (selectedCell.Owner == m_lastSelectedCell.Owner)
                            {
                                if ((selectedCell.RowIndex != m_lastSelectedCell.RowIndex) ||
                                    (selectedCell.ColIndex != m_lastSelectedCell.ColIndex))
                                    listRemove.Add(selectedCell);
                            }
                        }
                        // Steps toward the clicked cell and stops one past it, so both ends are
                        // included. Anchor (5,2) and click (3,4) give a row step of -1 and a
                        // column step of +1, visiting rows 5, 4, 3 by columns 2, 3, 4. That makes
                        // nine cells; the anchor is skipped and up to eight with a CellElement are
                        // added.
                        for (int iRow = m_lastSelectedCell.RowIndex; iRow != cellIdentity.RowIndex + iRowStep; iRow += iRowStep)
                        {
                            for (int iCol = m_lastSelectedCell.ColIndex; iCol != cellIdentity.ColIndex + iColStep; iCol += iColStep)
                            {
                                if ((m_lastSelectedCell.RowIndex != iRow) || (m_lastSelectedCell.ColIndex != iCol))
                                {
                                    CellElement cellElement = GetCell(cellIdentity.TableControl, iRow, iCol);
                                    if (cellElement != null)
                                        listAppend.Add(new SelectedCellIdentity(cellIdentity.TableControl, iRow, iCol, cellElement));
                                }
                            }
                        }
                    }
                }
                else
                {
                    listRemove.AddRange(m_cellSelectionRange);
                    if (cellIdentity.CellElement != null)
                        listAppend.Add(cellIdentity);
                    m_lastSelectedCell = cellIdentity;
                }

                // Deselection runs before selection, so an element in both lists ends up selected.
                // A failure while clearing or redrawing one cell is swallowed, so that cell still
                // leaves the list and the rest are processed.
                foreach (SelectedCellIdentity cellOK in listRemove)
                {
                    try
                    {
                        cellOK.CellElement.SetSelectedState(false);
                        cellOK.Refresh(cellIdentity);
                    }
                    catch
                    {
                    }
                    m_cellSelectionRange.Remove(cellOK);
                }
                foreach (SelectedCellIdentity cellOK in listAppend)
                {
                    // A cell enters the list only when SetSelectedState(true) returns true.
                    if (cellOK.CellElement.SetSelectedState(true))
                    {
                        cellOK.Refresh();
                        m_cellSelectionRange.Add(cellOK);
                    }
                }
            }
            else
            {
                // Clears every selected cell, swallowing per-cell failures, then empties the list.
                foreach (SelectedCellIdentity cellIdentityToRemove in m_cellSelectionRange)
                {
                    try
                    {
                        cellIdentityToRemove.CellElement.SetSelectedState(false);
                        cellIdentityToRemove.Refresh(cellIdentityToRemove);
                    }
                    catch
                    {
                    }
                }
                m_cellSelectionRange.Clear();
            }
        }
        #endregion Selection support
    }
}

/*
 * Keeps the leaf rows of the grouping grid, each holding a RowCellDictionary of CellElement
 * objects keyed by column name, and tracks which of those cells are selected. A grid cell identity
 * is mapped to a data row through its record's first primary key, then to a cell through the
 * column name. SelectCell uses this lookup to fill Shift ranges. Selection state lives in
 * m_cellSelectionRange plus the anchor m_lastSelectedCell, and is changed only by SelectCell,
 * which unselects before it selects.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.DataTables
{
    internal sealed class LeafDataTable : BaseDataTable
    {
        public const string _TABLE_NAME = "ExtPSGridGrouping_LeafTable";
        /// <summary>
        /// Column that stores each row's RowCellDictionary; every lookup reads it with an as cast,
        /// so a row holding null or another type yields no cell.
        /// </summary>
        public const string _ROWDICT_COLUMN = "ExtPSGridGrouping_RowDictionary";

        /// <summary>
        /// Cells currently selected. A cell enters only after SetSelectedState(true) succeeds, and
        /// leaves when unselected even if that call throws.
        /// </summary>
        private List<SelectedCellIdentity> m_cellSelectionRange = new List<SelectedCellIdentity>();
        /// <summary>
        /// Anchor for Shift ranges. Starts as an empty identity rather than null so the Owner
        /// comparison in SelectCell works before any click. Plain clicks and Ctrl-selects set it,
        /// Shift clicks do not, so successive Shift clicks all extend from the same anchor.
        /// </summary>
        private SelectedCellIdentity m_lastSelectedCell = new SelectedCellIdentity();

        public LeafDataTable()
            : base(_TABLE_NAME,_ROWDICT_COLUMN,typeof(RowCellDictionary))
        {
        }

        /// <summary>
        /// Releases every CellElement of every row; the rows themselves stay in InnerTable.
        /// </summary>
        public void Release()
        {
            foreach (DataRow dataRow in InnerTable.Rows)
            {
                RowCellDictionary dictionary = dataRow[_ROWDICT_COLUMN] as RowCellDictionary;
                if (dictionary != null)
                {
                    foreach (CellElement cellElement in dictionary.Dictionary.Values)
                    {
                        cellElement.Release();
                    }
                }
            }
        }
        ~LeafDataTable()
        {
            Release();
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that changes it changes the selection
        /// record SelectCell works on.
        /// </summary>
        public List<SelectedCellIdentity> SelectedCellRange
        {
            get
            {
                return m_cellSelectionRange;
            }
        }

        /// <summary>
        /// Resolves a grid position by reading the model's style at that position and passing its
        /// TableCellIdentity to the overload below; the data row found on the way is discarded.
        /// </summary>
        public CellElement GetCell(GridTableControl tableControl, int rowIndex, int colIndex)
        {
            DataRow dataRow;
            GridTableCellStyleInfo cellInfo = tableControl.Model[rowIndex, colIndex];

            return GetCell(cellInfo.TableCellIdentity, out dataRow);
        }

        /// <summary>
        /// dataRow is set whenever GetDataRow finds a row, even when that row has no dictionary or
        /// no entry for the column, so a caller can get a row together with a null cell.
        /// </summary>
        public CellElement GetCell(GridTableCellStyleInfoIdentity cellIdentity, out DataRow dataRow)
        {
            CellElement cell = null;
            dataRow = GetDataRow(cellIdentity);

            if (dataRow != null)
            {
                RowCellDictionary dictionary = dataRow[_ROWDICT_COLUMN] as RowCellDictionary;
                if (dictionary != null && dictionary.Dictionary.ContainsKey(cellIdentity.Column.Name))
                {
                    cell = dictionary.Dictionary[cellIdentity.Column.Name];
                }
            }

            return cell;
        }

        /// <summary>
        /// Same lookup as above but from raw ids: rowId goes to FindRow and ColId is used directly
        /// as the dictionary key.
        /// </summary>
        public CellElement GetCell(string rowId, string ColId)
        {
            CellElement cell = null;
            DataRow dataRow = FindRow(rowId);
            if (dataRow != null)
            {
                RowCellDictionary dictionary = dataRow[_ROWDICT_COLUMN] as RowCellDictionary;
                if (dictionary != null && dictionary.Dictionary.ContainsKey(ColId))
                {
                    cell = dictionary.Dictionary[ColId];
                }
            }
            return cell;
        }

        /// <summary>
        /// Returns a row only for record field or record field caption cells whose display element
        /// belongs to a table descriptor named like InnerTable; any other table or cell type gives
        /// null.
        /// </summary>
        public DataRow GetDataRow(GridTableCellStyleInfoIdentity cellIdentity)
        {
            DataRow dataRow = null;
            bool bAddInRowCell = false;
            if (cellIdentity.DisplayElement.ParentTableDescriptor.Name == InnerTable.TableName)
            {
                bAddInRowCell = true;
            }

            if (bAddInRowCell)
            {
                if (cellIdentity.TableCellType == GridTableCellType.RecordField || cellIdentity.TableCellType == GridTableCellType.RecordFieldCaption)
                {
                    // get the row
                    Record record = Element.GetRecord(cellIdentity.DisplayElement);
                    string itemId = string.Empty;
                    // Only the first primary key forms the id; with no keys the lookup is made
                    // with an empty id.
                    if (record.PrimaryKeys.Length > 0)
                    {
                        itemId = record.PrimaryKeys[0].ToString();
                    }
                    dataRow = FindRow(itemId);
                }
            }

            return dataRow;
        }

        public void SelectCell(SelectedCellIdentity cellIdentity, bool bAllowMultiSelection)
        {
            SelectCell(cellIdentity, Keys.None, bAllowMultiSelection);
        }

        /// <summary>
        /// Applies one click to the selection. Ctrl toggles the clicked cell, Shift selects the
        /// rectangle between the anchor and the clicked cell, and anything else, or any click with
        /// multi-selection off, replaces the selection with the clicked cell. A null identity
        /// clears the whole selection. Changes are collected first and applied afterwards.
        /// </summary>
        public void SelectCell(SelectedCellIdentity cellIdentity, Keys modifiers, bool bAllowMultiSelection)
        {
            if (cellIdentity != null)
            {
                List<SelectedCellIdentity> cellToSelect = new List<SelectedCellIdentity>();
                List<SelectedCellIdentity> cellToUnSelect = new List<SelectedCellIdentity>();

                // Ctrl + Click
                if (bAllowMultiSelection && cellIdentity.CellElement != null && (modifiers & Keys.Control) == Keys.Control)
                {
                    // Control is tested before Shift, so Ctrl+Shift acts as a toggle. Unselecting
                    // here leaves the anchor where it was.
                    if (cellIdentity.CellElement.IsSelected == true)
                    {
                        // Unselect the selected cell
                        cellToUnSelect.Add(cellIdentity);
                    }
                    else
                    {
                        // Select the cell
                        cellToSelect.Add(cellIdentity);
                        m_lastSelectedCell = cellIdentity;
                    }
                }
                // Shift + Click
                else if (bAllowMultiSelection && cellIdentity.CellElement != null && (modifiers & Keys.Shift) == Keys.Shift)
                {
                    // Verify that the cell is in the same table
                    if (m_lastSelectedCell.Owner == cellIdentity.Owner)
                    {
                        // A Shift click in a table other than the anchor's changes nothing.
                        // Directions step from the anchor toward the clicked cell: anchor (2,3)
                        // and click (4,1) give rowDirection 1 and colDirection -1, so rows 2,3,4
                        // and columns 3,2,1 are walked, nine positions, eight once the anchor is
                        // skipped.
                        int rowDirection = 1;
                        int colDirection = 1;
                        if (cellIdentity.RowIndex < m_lastSelectedCell.RowIndex)
                        {
                            rowDirection = -rowDirection;
                        }
                        if (cellIdentity.ColIndex < m_lastSelectedCell.ColIndex)
                        {
                            colDirection = -colDirection;
                        }
                        // Mark to unselect cell different to last selected cell, same owner
                        foreach (SelectedCellIdentity selectedCell in m_cellSelectionRange)
                        {
                            // The anchor stays selected while every other selected cell of its
                            // table is dropped, so a new Shift click can shrink the range as well
                            // as grow it; cells inside the new rectangle are dropped here and
                            // selected again below as new identities.
                            if (selectedCell.Owner == m_lastSelectedCell.Owner)
                            {
                                if (selectedCell.RowIndex != m_lastSelectedCell.RowIndex ||
                                    selectedCell.ColIndex != m_lastSelectedCell.ColIndex)
                                {
                                    cellToUnSelect.Add(selectedCell);
                                }
                            }
                        }

                        // The loop ends one step past the clicked index, so equal row or column
                        // indices still run once.
                        for (int indexRow = m_lastSelectedCell.RowIndex; indexRow != cellIdentity.RowIndex + rowDirection; indexRow += rowDirection)
                        {
                            for (int indexCol = m_lastSelectedCell.ColIndex; indexCol != cellIdentity.ColIndex + colDirection; indexCol += colDirection)
                            {
                                if (m_lastSelectedCell.RowIndex != indexRow ||
                                    m_lastSelectedCell.ColIndex != indexCol)
                                {
                                    // Positions without a CellElement are skipped.
                                    CellElement cell = GetCell(cellIdentity.TableControl, indexRow, indexCol);
                                    if (cell != null)
                                    {
                                        cellToSelect.Add(new SelectedCellIdentity(cellIdentity.TableControl, indexRow, indexCol, cell));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Everything selected is unselected, and the clicked identity becomes the
                    // anchor even when it has no CellElement.
                    cellToUnSelect.AddRange(m_cellSelectionRange);
                    if (cellIdentity.CellElement != null)
                    {
                        cellToSelect.Add(cellIdentity);
                    }
                    m_lastSelectedCell = cellIdentity;
                }

                // Unselecting runs first, so a cell in both lists ends up selected. Exceptions
                // from unselecting or refreshing are swallowed, and the cell is removed from the
                // range either way.
                foreach (SelectedCellIdentity selectedCell in cellToUnSelect)
                {
                    try
                    {
                        selectedCell.CellElement.SetSelectedState(false);
                        selectedCell.Refresh(cellIdentity);
                    }
                    catch
                    {
                    }
                    m_cellSelectionRange.Remove(selectedCell);
                }
                foreach (SelectedCellIdentity selectedCell in cellToSelect)
                {
                    // Only cells whose SetSelectedState(true) returns true are refreshed and
                    // recorded in the range.
                    if (selectedCell.CellElement.SetSelectedState(true))
                    {
                        selectedCell.Refresh();
                        m_cellSelectionRange.Add(selectedCell);
                    }
                }
            }
            else
            {
                // Unselects every recorded cell, swallowing errors, and empties the list only
                // after the loop, since it cannot be modified while being enumerated.
                foreach (SelectedCellIdentity selectedCell in m_cellSelectionRange)
                {
                    try
                    {
                        selectedCell.CellElement.SetSelectedState(false);
                        selectedCell.Refresh(selectedCell);
                    }
                    catch
                    {
                    }
                }
                m_cellSelectionRange.Clear();
            }
        }

    }
}

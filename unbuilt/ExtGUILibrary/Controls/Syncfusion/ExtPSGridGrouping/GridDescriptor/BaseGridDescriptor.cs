/*
 * Provides the shared base for objects that configure a grouping grid's table descriptor from a
 * PSGridSetting, leaving sorting, ordering, filtering, sizing and table options to subclasses. The
 * constructor stores the descriptor and setting and subscribes to each column setting's label
 * change; Release or the finalizer undo that subscription. The protected helpers cover column
 * layout. LoadLeafColumns builds the column descriptors, and _GetColumnHeadersClientWidth finds
 * the space left after the indent and row header. CalculateColumnsWidth spreads that space and
 * picks columns to hide, and UpdateVisibleColumns applies the hide list while keeping the setting
 * order.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

using ExtGUILibrary.Common;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor
{
    internal abstract class BaseGridDescriptor :
        IGridDescriptor
    {
        #region attribute

        /// <summary>
        /// Descriptor whose columns SetColumnHeader edits; set once by the constructor.
        /// </summary>
        protected GridTableDescriptor m_gridDescriptor;

        /// <summary>
        /// The event wiring tolerates null here, but the layout helpers read its ColumnSettings
        /// without a check.
        /// </summary>
        protected PSGridSetting m_gridSetting;

        #endregion

        public abstract void ResizeAllColumns(int iGridClientWidth);
        public abstract void ResizeColumn(string columnId,int width);

        public abstract void SetTableOptions();

        public abstract void SetTableStyles(PSGridSetting gridSetting);

        public abstract void UpdateDescriptor(PSGridSetting gridSetting,Dictionary<string,int> columnSizeDict);

        #region column sort

        public abstract void SetSortedColumn(SortColumnDescriptorCollection sortedColumns);

        public abstract SortColumnDescriptorCollection GetSortedColumn();

        #endregion

        #region column order

        /// <summary> 
        /// set position of columns 
        /// </summary> 
        /// <param name="columnOrder">new order of the columns</param> 
        public abstract void SetColumnsOrder(GridVisibleColumnDescriptorCollection columnOrder);

        /// <summary> 
        /// get an order of columns 
        /// </summary> 
        /// <returns>order of columns</returns> 
        public abstract GridVisibleColumnDescriptorCollection GetColumnsOrder();

        #endregion

        #region filter
        public abstract void SetRecordFilters(RecordFilterDescriptorCollection recordFilters);

        public abstract RecordFilterDescriptorCollection GetRecordFilters();

        /// <summary>
        /// The default returns null and the matching setter ignores its argument. A subclass that
        /// does not override them neither reports nor applies node filters.
        /// </summary>
        public virtual RecordFilterDescriptorCollection GetNodeRecordFilters()
        {
            return null;
        }

        public virtual void SetNodeRecordFilters(RecordFilterDescriptorCollection recordFilters)
        {
        }

        #endregion

        #region column size

        public abstract Dictionary<string, int> GetColumnSize();

        public abstract void SetColumnSize(Dictionary<string, int> columnSizeDict);

        #endregion

        #region column rename
        /// <summary> 
        /// set an header text for column 
        /// </summary> 
        /// <param name="columnId">column identifier</param> 
        /// <param name="columnHeader">header text</param> 
        public void SetColumnHeader(string columnId, string columnHeader)
        {
            // Every column whose Name equals columnId is updated, so an unknown id changes
            // nothing; the comparison is ordinal and case-sensitive.
            foreach (GridColumnDescriptor column in m_gridDescriptor.Columns)
            {
                if (column.Name.Equals(columnId))
                {
                    // set the header text 
                    column.HeaderText = columnHeader;
                }
            }
        }
        #endregion

        public BaseGridDescriptor(GridTableDescriptor gridDescriptor, PSGridSetting gridSetting)
        {
            m_gridDescriptor = gridDescriptor;
            m_gridSetting = gridSetting;
            AddEventHandlers();
        }
        ~BaseGridDescriptor()
        {
            RemoveEventHandlers();
        }
        public virtual void Release()
        {
            RemoveEventHandlers();
        }

        #region resource event handler

        /// <summary>
        /// Empty by default. It is the handler subscribed to each column's LabelChanged, so
        /// overriding it is how a subclass reacts to a renamed column.
        /// </summary>
        protected virtual void OnColumnLabelChanged(object sender, string strColumnId, string strNewLabel)
        {
        }

        #endregion

        #region tools
        /// <summary>
        /// For example, a width of 500 with a 20-pixel indent and a 30-pixel row header gives 450.
        /// A width that would go below zero comes back as 0.
        /// </summary>
        protected static int _GetColumnHeadersClientWidth(GridTableOptionsStyleInfo tableOptions, int iWidth)
        {
            // how many pixels of space we have to distribute the columns 
            int iClientWidth = iWidth;

            // minus width of area allocated to treeview node indent, plus the +/- box 
            if (tableOptions.ShowTableIndent)
            {
                iClientWidth -= tableOptions.IndentWidth;
            }

            // minus width of area at the left side of the grid to draw the record tags 
            if (tableOptions.ShowRowHeader)
            {
                iClientWidth -= tableOptions.RowHeaderWidth;
            }

            // ensure that width is not negative 
            iClientWidth = Math.Max(iClientWidth, 0);

            return iClientWidth;
        }

        /// <summary>
        /// Splits iClientWidth across the columns in proportion to their default widths, writes
        /// each width into columnDescCollection, and returns the ids of columns to hide. Fixed-size
        /// columns keep their default width, and other columns share what the fixed ones leave. The
        /// last non-fixed column takes the remainder, so integer rounding losses land there.
        /// Example: client width 300, fixed A 50, and non-fixed B 100 and C 50; B gets 250*100/150
        /// = 166 and C gets 300-50-166 = 84, using all 300.
        /// </summary>
        protected string[] CalculateColumnsWidth(GridColumnDescriptorCollection columnDescCollection, int iClientWidth)
        {
            bool bNeedToCalculateSize = true;

            int iAvailableSizeUsed = 0;
            int[] columnSizes = new int[m_gridSetting.ColumnSettings.Count];
            int iCurrentFreezedColWidth = 0;
            int iCurrentNonFreezedColWidth = 0;
            int iLastVisibleColumnIndex = 0;
            List<string> listColumnIdToHide = new List<string>();
            List<ColumnSetting> listColumnToHide = new List<ColumnSetting>();

            for (int i = 0; i < m_gridSetting.ColumnSettings.Count; i++)
            {
                columnSizes[i] = 0;

                // Columns that are hidden, or not marked AlwaysVisible, become candidates for
                // automatic hiding; only Hidden ones are hidden from the start.
                if (!m_gridSetting.ColumnSettings[i].AlwaysVisible || m_gridSetting.ColumnSettings[i].Hidden)
                {
                    listColumnToHide.Add(m_gridSetting.ColumnSettings[i]);
                }

                if (m_gridSetting.ColumnSettings[i].Hidden)
                {
                    listColumnIdToHide.Add(m_gridSetting.ColumnSettings[i].Id);
                }
            }

            // order the columns to hide by their auto hide order
            listColumnToHide.Sort(ColumnSetting._CompareToByAutoHideOrder);

            for (int i = 0; i < m_gridSetting.ColumnSettings.Count; i++)
            {
                if (m_gridSetting.ColumnSettings[i].IsFixedSize)
                {
                    iCurrentFreezedColWidth += m_gridSetting.ColumnSettings[i].DefaultWidth;
                }
                else
                {
                    iCurrentNonFreezedColWidth += m_gridSetting.ColumnSettings[i].DefaultWidth;
                    // Ends as the index of the last non-fixed column, which receives the leftover
                    // width; it stays 0 when every column is fixed.
                    iLastVisibleColumnIndex = i;
                }
            }

            while (bNeedToCalculateSize)
            {
                iAvailableSizeUsed = 0;
                for (int i = 0; i < m_gridSetting.ColumnSettings.Count; i++)
                {
                    int size = 0;

                    if (m_gridSetting.ColumnSettings[i].IsFixedSize)
                    {
                        size = m_gridSetting.ColumnSettings[i].DefaultWidth;
                    }
                    else if (i == iLastVisibleColumnIndex)
                    {
                        size = iClientWidth - iCurrentFreezedColWidth - iAvailableSizeUsed;
                    }
                    else
                    {
                        // Guards the division when no non-fixed width is left, for example after
                        // every non-fixed candidate has been hidden.
                        if (iCurrentNonFreezedColWidth > 0)
                        {
                            size = (iClientWidth - iCurrentFreezedColWidth) * m_gridSetting.ColumnSettings[i].DefaultWidth / iCurrentNonFreezedColWidth;
                        }
                        else
                        {
                            size = 0;
                        }
                    }

                    columnSizes[i] = size;

                    // Fixed columns are counted through iCurrentFreezedColWidth instead, and
                    // hidden columns add no width.
                    if (!m_gridSetting.ColumnSettings[i].IsFixedSize && !listColumnIdToHide.Contains(m_gridSetting.ColumnSettings[i].Id))
                    {
                        iAvailableSizeUsed += columnSizes[i];
                    }
                }

                // While the widths overrun the client area, the next candidate in auto-hide order
                // is hidden, its default width is taken out of the matching total, and the pass
                // repeats. The loop stops when everything fits or no candidate is left.
                if (iAvailableSizeUsed + iCurrentFreezedColWidth > iClientWidth &&
                    listColumnToHide.Count > 0)
                {
                    if (listColumnToHide[0].IsFixedSize)
                    {
                        iCurrentFreezedColWidth -= listColumnToHide[0].DefaultWidth;
                    }
                    else
                    {
                        iCurrentNonFreezedColWidth -= listColumnToHide[0].DefaultWidth;
                    }
                    listColumnIdToHide.Add(listColumnToHide[0].Id);
                    listColumnToHide.RemoveAt(0);
                }
                else
                {
                    bNeedToCalculateSize = false;
                }
            }

            for (int i = 0; i < m_gridSetting.ColumnSettings.Count; i++)
            {
                // Widths are written for hidden columns too; hiding them is left to whoever uses
                // the returned ids.
                columnDescCollection[m_gridSetting.ColumnSettings[i].Id].Width = columnSizes[i];
            }

            return listColumnIdToHide.ToArray();
        }

        /// <summary>
        /// Removes every listed id from visibleColumns. It then re-inserts each setting column that
        /// should show but is missing, next to its nearest shown neighbour in setting order, so the
        /// grid order follows the settings.
        /// </summary>
        protected void UpdateVisibleColumns(GridVisibleColumnDescriptorCollection visibleColumns, string[] columnsIdToHide)
        {
            List<string> listColumnIdToHide = new List<string>(columnsIdToHide);

            foreach (string columnId in columnsIdToHide)
            {
                if (visibleColumns.Contains(columnId))
                {
                    visibleColumns.Remove(columnId);
                }
            }

            foreach (ColumnSetting columnSetting in m_gridSetting.ColumnSettings)
            {
                if (!listColumnIdToHide.Contains(columnSetting.Id) && !visibleColumns.Contains(columnSetting.Id))
                {
                    // Looks backwards for the closest earlier setting column that is not hidden,
                    // so the missing column can be inserted right after it.
                    int indexCol = m_gridSetting.ColumnSettings.IndexOf(columnSetting) - 1;
                    while (indexCol >= 0 && listColumnIdToHide.Contains(m_gridSetting.ColumnSettings[indexCol].Id))
                    {
                        indexCol--;
                    }
                    // No shown column precedes it, so the search turns forward. If none follows
                    // either, the column is appended; otherwise it goes in front of the first
                    // shown follower.
                    if (indexCol < 0)
                    {
                        indexCol = m_gridSetting.ColumnSettings.IndexOf(columnSetting) + 1;
                        while (indexCol < m_gridSetting.ColumnSettings.Count &&
                            listColumnIdToHide.Contains(m_gridSetting.ColumnSettings[indexCol].Id))
                        {
                            indexCol++;
                        }
                        if (indexCol == m_gridSetting.ColumnSettings.Count)
                        {
                            visibleColumns.Add(columnSetting.Id);
                        }
                        else
                        {
                            int index = 0;
                            // Math.Max clamps to 0 in case the follower is not yet in
                            // visibleColumns and IndexOf returns -1.
                            index = Math.Max(0, visibleColumns.IndexOf(m_gridSetting.ColumnSettings[indexCol].Id));
                            visibleColumns.Insert(index, columnSetting.Id);
                        }
                    }
                    else
                    {
                        int index = visibleColumns.IndexOf(m_gridSetting.ColumnSettings[indexCol].Id) + 1;
                        visibleColumns.Insert(index, columnSetting.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the descriptor's columns. First it adds one read-only static column for each
        /// column of a fresh LeafDataTable, named by its caption, then one editable column per
        /// setting. Finally it builds a visible list of the setting columns only, in setting order,
        /// so the table's own columns are present but not shown.
        /// </summary>
        protected void LoadLeafColumns(GridTableDescriptor gridDescriptor)
        {
            DataTables.LeafDataTable leafDataTable = new DataTables.LeafDataTable();

            gridDescriptor.Columns.Clear();

            foreach (System.Data.DataColumn column in leafDataTable.InnerTable.Columns)
            {
                GridColumnDescriptor columnDescriptor = new GridColumnDescriptor(column.Caption);
                columnDescriptor.ReadOnly = true;
                columnDescriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.Static;
                gridDescriptor.Columns.Add(columnDescriptor);
            }

            foreach (ColumnSetting columnSetting in m_gridSetting.ColumnSettings)
            {
                GridColumnDescriptor columnDescriptor = new GridColumnDescriptor(columnSetting.Id);
                columnDescriptor.ReadOnly = false;

                if (columnSetting.AllowFilter)
                {
                    // Only filterable columns switch their header to the "FilterColumnHeader" cell
                    // type; the others keep the default header.
                    columnDescriptor.Appearance.ColumnHeaderCell.CellType = "FilterColumnHeader";
                }

                // Data-converter columns show bitmap styles in static cells and other styles in
                // text boxes. Check-box columns get check boxes, and every other display type gets
                // a text box.
                if (columnSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.DataConverter)
                {
                    if (columnSetting.StyleType == ExtGUILibrary.Common.StyleDefinitionSetting.eStyleType.BmpStyle)
                    {
                        columnDescriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.Static;
                    }
                    else
                    {
                        columnDescriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.TextBox;
                    }
                }
                else if (columnSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.CheckBox)
                {
                    columnDescriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.CheckBox;
                }
                else
                {
                    columnDescriptor.Appearance.AnyRecordFieldCell.CellType = GridCellTypeName.TextBox;
                }

                // We should avoid "" and null
                // header text must not be null or an empty string
                if (string.IsNullOrEmpty(columnSetting.Label))
                {
                    columnDescriptor.HeaderText = new string(' ', 1);
                }
                else
                {
                    // set label of column
                    columnDescriptor.HeaderText = columnSetting.Label;
                }

                gridDescriptor.Columns.Add(columnDescriptor);
            }

            gridDescriptor.VisibleColumns.Clear();

            foreach (ColumnSetting columnSetting in m_gridSetting.ColumnSettings)
            {
                gridDescriptor.VisibleColumns.Add(columnSetting.Id);
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Subscribes only the column settings present at construction; this code does not wire a
        /// column setting added later.
        /// </summary>
        private void AddEventHandlers()
        {
            if (m_gridSetting != null)
            {
                foreach (ColumnSetting columnSetting in m_gridSetting.ColumnSettings)
                {
                    columnSetting.LabelChanged += new ColumnSetting.LabelChangedEventHandler(OnColumnLabelChanged);
                }
            }
        }

        private void RemoveEventHandlers()
        {
            if (m_gridSetting != null)
            {
                foreach (ColumnSetting columnSetting in m_gridSetting.ColumnSettings)
                {
                    // A new delegate for the same instance and method compares equal to the one
                    // added, so this removes the earlier subscription.
                    columnSetting.LabelChanged -= new ColumnSetting.LabelChangedEventHandler(OnColumnLabelChanged);
                }
            }
        }

        #endregion
    }
}

/*
 * Keeps a Syncfusion GridGroupingControl and an optional one-row header-bar grid in step, so that
 * column sizes, order, sort, headers and styles applied through IGridDescriptor reach both grids.
 * The flat constructor only wraps the grid's table descriptor in a FlatGridDescriptor. The
 * hierarchized constructor also builds a separate header-bar grid, places it over the top of the
 * parent grid, and wraps it in a second FlatGridDescriptor. Each public setter goes first to the
 * header descriptor (if there is one) and then to the body descriptor; each getter reads from the
 * body first. Event handlers on both grids share one set of resize, drag and sort rules taken from
 * the column settings, and move the header bar sideways as the body scrolls horizontally. Release
 * must be called to remove the cell model, the event subscriptions and the header bar.
 */
#region Inclusions
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using GridSetting = ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Grouping;
using System;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;
#endregion

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor
{
    internal sealed class PSGridDescriptor : IGridDescriptor
    {
        #region Attributes
        /// <summary>
        /// Separate grid that is added as a child of the parent grid and shows only a column header
        /// row. It is created only by the hierarchized constructor when DisplayColumnHeader is set,
        /// and stays null otherwise.
        /// </summary>
        private GridGroupingControl m_gridHeaderBar;
        private GridGroupingControl m_parentGrid;
        /// <summary>
        /// Wraps the header bar's table descriptor. It is null whenever there is no header bar, and
        /// every method checks for null before forwarding to it.
        /// </summary>
        private BaseGridDescriptor m_headerDescriptor;
        /// <summary>
        /// Wraps the parent grid's table descriptor: a FlatGridDescriptor or a
        /// HierarchizedGridDescriptor, depending on the constructor. The getters read sizes, order,
        /// sort and filters from it before the header descriptor.
        /// </summary>
        private BaseGridDescriptor m_bodyDescriptor;
        private GridSetting.PSGridSetting m_gridSetting;
        /// <summary>
        /// Width taken from the custom vertical scrollbar by
        /// ResizeAllColumns(VScrollBarCustomDraw). It stays zero until that overload runs, and
        /// RecalcHeaderBarHPos subtracts it whether or not the scrollbar is shown.
        /// </summary>
        private int m_defaultVScrollBarWidth;
        /// <summary>
        /// Set while the handler for the inner horizontal scrollbar's VisibleChanged event is
        /// attached, so that repeated ValueChanged events subscribe it only once.
        /// </summary>
        private bool m_bHScrollBar_VisibleChanged_EventHandler_Added;
        /// <summary>
        /// True when the custom vertical scrollbar has a parent control at the last call of
        /// ResizeAllColumns(VScrollBarCustomDraw). It decides whether the scrollbar width is taken
        /// off the usable width.
        /// </summary>
        private bool m_verticalScroll;
        #endregion

        #region Constructors
        /// <summary>
        /// Flat mode: there is no header bar, so the parent grid draws its own column headers.
        /// Column filters are reset in the shared setting, and the custom "FilterColumnHeader" cell
        /// model goes on the parent grid. Any model already registered under that key is removed
        /// first, because Add would fail on a duplicate key.
        /// </summary>
        public PSGridDescriptor(GridGroupingControl gridControl, GridSetting.PSGridSetting gridSetting)
        {
            m_parentGrid = gridControl;
            m_gridSetting = gridSetting;
            m_gridSetting.ResetColumnFilters();

            m_bodyDescriptor = new FlatGridDescriptor(gridControl.TableDescriptor, gridSetting);

            if (m_parentGrid.TableModel.CellModels.ContainsKey("FilterColumnHeader"))
            {
                m_parentGrid.TableModel.CellModels.Remove("FilterColumnHeader");
            }

            m_parentGrid.TableModel.CellModels.Add("FilterColumnHeader",
                new CustomCellModels.GridFilterHeaderCellModel(m_parentGrid.TableModel, m_parentGrid, m_bodyDescriptor, m_gridSetting.FilterHeaderSetting));

            AddParentGridEventHandlers();
        }

        /// <summary>
        /// Hierarchized mode: the body descriptor must exist before CreateHeaderBar runs, because
        /// the header bar's filter cell model is given m_bodyDescriptor. In this mode the
        /// "FilterColumnHeader" model is registered on the header bar, not on the parent grid. The
        /// header-bar handlers are attached only if CreateHeaderBar actually built a bar.
        /// </summary>
        public PSGridDescriptor(GridGroupingControl gridControl, GridSetting.PSGridSetting gridSetting, HierarchyLevelList hierarchyLevelList)
        {
            m_parentGrid = gridControl;
            m_gridSetting = gridSetting;
            m_gridSetting.ResetColumnFilters();

            m_bodyDescriptor = new HierarchizedGridDescriptor(gridControl.TableDescriptor, gridSetting, hierarchyLevelList);

            CreateHeaderBar(gridControl, gridSetting);
            AddHeaderBarEventHandlers();
            AddParentGridEventHandlers();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Records whether the custom vertical scrollbar is shown, which it takes to be so when the
        /// scrollbar has a parent control, and records its width. It then lays out the columns over
        /// the parent's client width. The Resize handler later reuses these stored values.
        /// </summary>
        public void ResizeAllColumns(VScrollBarCustomDraw vScrollBarCustomDraw)
        {
            m_verticalScroll = vScrollBarCustomDraw.Parent != null ? true : false;
            m_defaultVScrollBarWidth = vScrollBarCustomDraw.Width;
            ResizeAllColumns(m_parentGrid.ClientSize.Width);
        }

        /// <summary>
        /// Order matters here. The body is resized first, then the header bar copies the body's
        /// computed sizes and order, so the header cells line up with the body columns. Example: a
        /// client width of 800 with a shown 17-pixel scrollbar gives the body 783.
        /// </summary>
        public void ResizeAllColumns(int iGridClientWidth)
        {
            if (m_parentGrid != null)
            {
                // Replaces the grid's font with a new Font object built from the current one in
                // the same style.
                m_parentGrid.Font = new Font(m_parentGrid.Font, m_parentGrid.Font.Style);
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.ResizeAllColumns(m_verticalScroll ? iGridClientWidth - m_defaultVScrollBarWidth : iGridClientWidth);
            }

            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnSize(m_bodyDescriptor.GetColumnSize());
                m_headerDescriptor.SetColumnsOrder(m_bodyDescriptor.GetColumnsOrder());
                FreezeHeaderBarColumns();
            }
                        
            int iWidthBorders = 0,iHeightBorders = 0;
            if (m_parentGrid != null)
            {
                // Half of the difference between outer and client size is taken as the width of
                // one border. Example: 804 - 800 = 4, which gives 2.
                iWidthBorders = (m_parentGrid.Size.Width - m_parentGrid.ClientSize.Width) / 2;
                iHeightBorders = (m_parentGrid.Size.Height - m_parentGrid.ClientSize.Height) / 2;
            }

            if (m_gridHeaderBar != null)
            {
                // The bar is moved up and left by one border so it covers the parent's edge. With
                // borders of 2, a client width of 800 and a 17-pixel shown scrollbar, the width is
                // 2 + 800 - 17 + 2 = 787.
                m_gridHeaderBar.Location = new Point(-iWidthBorders,-iHeightBorders);

                if (m_verticalScroll)
                {
                    m_gridHeaderBar.Width = iWidthBorders+iGridClientWidth - m_defaultVScrollBarWidth+ iWidthBorders;
                }
                else
                {
                    m_gridHeaderBar.Width = iWidthBorders + iGridClientWidth + iWidthBorders;
                }
            }
        }

        /// <summary>
        /// Sends one column width to both grids. The header bar is refrozen after its column
        /// changes.
        /// </summary>
        public void ResizeColumn(string columnId, int width)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.ResizeColumn(columnId, width);
                FreezeHeaderBarColumns();
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.ResizeColumn(columnId, width);
            }
        }

        /// <summary>
        /// ShowColumnHeaders is forced on after the header descriptor has applied its options,
        /// because the header bar exists only to show that row. The parent grid's own column
        /// sorting is turned off when the body is hierarchized.
        /// </summary>
        public void SetTableOptions()
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetTableOptions();
                m_gridHeaderBar.TableDescriptor.TopLevelGroupOptions.ShowColumnHeaders = true;
                FreezeHeaderBarColumns();
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetTableOptions();
                if (m_parentGrid != null && m_bodyDescriptor is HierarchizedGridDescriptor)
                {
                    m_parentGrid.TableOptions.AllowSortColumns = false;
                }
            }
        }

        /// <summary>
        /// Applies the same style setting to the header grid and the body grid.
        /// </summary>
        public void SetTableStyles(GridSetting.PSGridSetting gridSetting)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetTableStyles(gridSetting);
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetTableStyles(gridSetting);
            }
        }

        /// <summary>
        /// Passes the new setting and the per-column widths on to both descriptors. The header goes
        /// first.
        /// </summary>
        public void UpdateDescriptor(GridSetting.PSGridSetting gridSetting, Dictionary<string, int> columnSizeDict)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.UpdateDescriptor(gridSetting, columnSizeDict);
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.UpdateDescriptor(gridSetting, columnSizeDict);
            }
        }

        /// <summary>
        /// Every sort column is given a PSRecordComparer before the collection goes to both
        /// descriptors. The comparer is set on the caller's collection itself, so the caller sees
        /// the change.
        /// </summary>
        public void SetSortedColumn(SortColumnDescriptorCollection sortedColumns)
        {
            foreach (SortColumnDescriptor sortDescriptor in sortedColumns)
            {
                sortDescriptor.Comparer = new PSRecordComparer();
            }
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetSortedColumn(sortedColumns);
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetSortedColumn(sortedColumns);
            }
        }
        /// <summary>
        /// Reads from the body, falls back to the header, and returns a new empty collection only
        /// when neither descriptor exists. GetColumnsOrder and GetColumnSize follow the same order.
        /// </summary>
        public SortColumnDescriptorCollection GetSortedColumn()
        {
            SortColumnDescriptorCollection sortedColumns = null;
            if (m_bodyDescriptor != null)
            {
                sortedColumns = m_bodyDescriptor.GetSortedColumn();
            }
            else if (m_headerDescriptor != null)
            {
                sortedColumns = m_headerDescriptor.GetSortedColumn();
            }
            else
            {
                sortedColumns = new SortColumnDescriptorCollection();
            }
            return sortedColumns;
        }

        /// <summary>
        /// A new column order goes to both grids so that header cells stay above their body
        /// columns. The header bar is then refrozen, because its last visible column may have
        /// changed.
        /// </summary>
        public void SetColumnsOrder(GridVisibleColumnDescriptorCollection columnOrder)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnsOrder(columnOrder);
                FreezeHeaderBarColumns();
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetColumnsOrder(columnOrder);
            }
        }

        public GridVisibleColumnDescriptorCollection GetColumnsOrder()
        {
            GridVisibleColumnDescriptorCollection columnOrder = null;
            if (m_bodyDescriptor != null)
            {
                columnOrder = m_bodyDescriptor.GetColumnsOrder();
            }
            else if (m_headerDescriptor != null)
            {
                columnOrder = m_headerDescriptor.GetColumnsOrder();
            }
            else
            {
                columnOrder = new GridVisibleColumnDescriptorCollection();
            }
            return columnOrder;
        }

        /// <summary>
        /// Record filters apply only to the body grid. The header bar's single row is never
        /// filtered.
        /// </summary>
        public void SetRecordFilters(RecordFilterDescriptorCollection recordFilters)
        {
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetRecordFilters(recordFilters);
            }
        }

        /// <summary>
        /// Returns a new empty collection when there is no body descriptor, instead of null.
        /// </summary>
        public RecordFilterDescriptorCollection GetRecordFilters()
        {
            RecordFilterDescriptorCollection recordFilters = null;
            if (m_bodyDescriptor != null)
            {
                recordFilters = m_bodyDescriptor.GetRecordFilters();
            }
            else
            {
                recordFilters = new RecordFilterDescriptorCollection();
            }
            return recordFilters;
        }

        /// <summary>
        /// Node record filters are also kept only in the body descriptor.
        /// </summary>
        public void SetNodeRecordFilters(RecordFilterDescriptorCollection recordFilters)
        {
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetNodeRecordFilters(recordFilters);
            }
        }

        public RecordFilterDescriptorCollection GetNodeRecordFilters()
        {
            RecordFilterDescriptorCollection recordFilters = null;
            if (m_bodyDescriptor != null)
            {
                recordFilters = m_bodyDescriptor.GetNodeRecordFilters();
            }
            else
            {
                recordFilters = new RecordFilterDescriptorCollection();
            }
            return recordFilters;            
        }

        public Dictionary<string, int> GetColumnSize()
        {
            Dictionary<string, int> columnSizeDict = null;
            if (m_bodyDescriptor != null)
            {
                columnSizeDict = m_bodyDescriptor.GetColumnSize();
            }
            else if (m_headerDescriptor != null)
            {
                columnSizeDict = m_headerDescriptor.GetColumnSize();
            }
            else
            {
                columnSizeDict = new Dictionary<string, int>();
            }
            return columnSizeDict;
        }

        /// <summary>
        /// Sets the header widths first and refreezes the header bar, then sets the body widths
        /// from the same dictionary.
        /// </summary>
        public void SetColumnSize(Dictionary<string, int> columnSizeDict)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnSize(columnSizeDict);
                FreezeHeaderBarColumns();
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetColumnSize(columnSizeDict);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Header-bar events go to the same shared handlers as the parent grid's events, so both
        /// grids follow one set of resize, drag and sort rules.
        /// </summary>
        private void m_gridHeaderBar_TableControlResizingColumns(object sender, GridTableControlResizingColumnsEventArgs e)
        {
            TableControlResizingColumns(sender, e);
        }

        private void m_gridHeaderBar_TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
            TableControlQueryAllowDragColumn(sender, e);
        }

        private void m_gridHeaderBar_TableControlQueryAllowSortColumn(object sender, GridQueryAllowSortColumnEventArgs e)
        {
            TableControlQueryAllowSortColumn(e);
        }

        /// <summary>
        /// The handler on the inner scrollbar is attached the first time this event fires with that
        /// scrollbar present. Each call then shifts the header bar to match the body's horizontal
        /// scroll value.
        /// </summary>
        private void m_parentGrid_HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (!m_bHScrollBar_VisibleChanged_EventHandler_Added && m_parentGrid.TableControl.HScrollBar.InnerScrollBar != null)
            {
                m_parentGrid.TableControl.HScrollBar.InnerScrollBar.VisibleChanged += new EventHandler(m_parentGrid_HScrollBar_InnerScrollBar_VisibleChanged);
                m_bHScrollBar_VisibleChanged_EventHandler_Added = true;
            }
            RecalcHeaderBarHPos(m_parentGrid.TableControl.HScrollBar.Value);
        }

        /// <summary>
        /// When the inner horizontal scrollbar hides, the header bar returns to offset 0 and this
        /// handler detaches itself. It clears the flag so that the next ValueChanged subscribes it
        /// again.
        /// </summary>
        private void m_parentGrid_HScrollBar_InnerScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (!m_parentGrid.TableControl.HScrollBar.InnerScrollBar.Visible)
            {
                RecalcHeaderBarHPos(0);
                m_parentGrid.TableControl.HScrollBar.InnerScrollBar.VisibleChanged -= new EventHandler(m_parentGrid_HScrollBar_InnerScrollBar_VisibleChanged);
                m_bHScrollBar_VisibleChanged_EventHandler_Added = false;
            }
        }

        /// <summary>
        /// On every resize the columns are laid out again, using the scrollbar state and width
        /// stored by the last ResizeAllColumns(VScrollBarCustomDraw) call.
        /// </summary>
        private void m_parentGrid_Resize(object sender, EventArgs e)
        {
            if (m_parentGrid != null)
            {
                ResizeAllColumns(m_parentGrid.ClientSize.Width);                
            }
        }

        private void m_parentGrid_TableControlResizingColumns(object sender, GridTableControlResizingColumnsEventArgs e)
        {
            TableControlResizingColumns(sender, e);
        }

        private void m_parentGrid_TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
            TableControlQueryAllowDragColumn(sender, e);
        }

        private void m_parentGrid_TableControlQueryAllowSortColumn(object sender, GridQueryAllowSortColumnEventArgs e)
        {
            TableControlQueryAllowSortColumn(e);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Undoes the constructor's work in this order: the parent grid's filter cell model, then
        /// the parent and header-bar event subscriptions, then the header bar control, and last
        /// both descriptors. The "FilterColumnHeader" model is removed from the parent grid even in
        /// hierarchized mode, where it was registered on the header bar.
        /// </summary>
        public void Release()
        {
            m_parentGrid.TableModel.CellModels.Remove("FilterColumnHeader");
            RemoveParentGridEventHandlers();
            RemoveHeaderBarEventHandlers();
            RemoveHeaderBar();
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.Release();
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.Release();
            }
        }

        /// <summary>
        /// Update grid header bar height to ensure it contains specific fonts
        /// </summary>
        public void UpdateGridHeaderBarHeight()
        {

            if (m_gridHeaderBar != null)
            {
                if (m_parentGrid != null)
                {
                    // The header bar takes its row height from the parent grid. Its control height
                    // is one pixel taller than that row, the same as in CreateHeaderBar.
                    int columnHeaderRowHeight = m_parentGrid.TableOptions.ColumnHeaderRowHeight;

                    m_gridHeaderBar.TableOptions.ColumnHeaderRowHeight = columnHeaderRowHeight;//Issue fix for Hierarchic
                    
                    m_gridHeaderBar.Height = columnHeaderRowHeight + 1;// Issue fix for flat grid 

                    // The header bar holds a single row, so its vertical scrolling is turned off.
                    m_gridHeaderBar.TableControl.VScrollBehavior = GridScrollbarMode.Disabled;
                }
            }
        }

        /// <summary>
        /// Builds the header bar only once and only when DisplayColumnHeader is set. A new header
        /// descriptor is made on each call that passes that check. If DisplayColumnHeader is false,
        /// m_headerDescriptor stays null, and the whole class then behaves as for a single grid.
        /// </summary>
        private void CreateHeaderBar(GridGroupingControl parentGrid, GridSetting.PSGridSetting gridSetting)
        {
            if (gridSetting.DisplayColumnHeader)
            {
                if (m_gridHeaderBar == null)
                {
                    m_gridHeaderBar = new GridGroupingControl();
                    m_gridHeaderBar.Top = parentGrid.Top;
                    m_gridHeaderBar.Left = parentGrid.Left;
                    m_gridHeaderBar.Width = parentGrid.Width;

                    // Any configured header height is written to the parent grid first, so that
                    // the bar's height below and its row height both follow it.
                    if (gridSetting.ColumnHeaderHeight != null&&gridSetting.ColumnHeaderHeight.HasValue)
                    {
                        parentGrid.TableOptions.ColumnHeaderRowHeight = gridSetting.ColumnHeaderHeight.Value;
                    }

                    m_gridHeaderBar.Height = parentGrid.TableOptions.ColumnHeaderRowHeight + 1;
                    m_gridHeaderBar.GridVisualStyles = gridSetting.HeaderBarStyle;
                    m_gridHeaderBar.TableOptions.ShowRowHeader = false;
                    m_gridHeaderBar.TopLevelGroupOptions.ShowCaption = false;
                    m_gridHeaderBar.Appearance.AnyCell.Font = new GridFontInfo(gridSetting.DefaultFont);
                    m_gridHeaderBar.Appearance.AnyCell.TextColor = gridSetting.DefaultTextColor;
                    m_gridHeaderBar.BackColor = SystemColors.Control;
                    m_gridHeaderBar.TableOptions.ColumnHeaderRowHeight = parentGrid.TableOptions.ColumnHeaderRowHeight;
                    m_gridHeaderBar.TableControl.HScrollBehavior = GridScrollbarMode.Disabled;
                    // The bar is added as a child of the parent grid, and child index 0 puts it in
                    // front of the parent's own painting. Horizontal scrolling of the bar is
                    // turned off because RecalcHeaderBarHPos positions it instead.
                    parentGrid.Controls.Add(m_gridHeaderBar);
                    parentGrid.Controls.SetChildIndex(m_gridHeaderBar, 0);
                    m_gridHeaderBar.TableModel.CellModels.Add("FilterColumnHeader",
                        new CustomCellModels.GridFilterHeaderCellModel(m_gridHeaderBar.TableModel, parentGrid, m_bodyDescriptor, m_gridSetting.FilterHeaderSetting));
                    // The bar is bound to a one-row table so that it has a column structure to
                    // show headers for. The row holds three empty values and a new
                    // RowCellDictionary under the "ExtPSGridGrouping_RowDictionary" column.
                    DataTables.LeafDataTable headerBarTable = new DataTables.LeafDataTable();

                    DataRow headerBarRow = headerBarTable.AddRow(string.Empty, string.Empty, string.Empty);
                    headerBarRow["ExtPSGridGrouping_RowDictionary"] = new Dictionaries.RowCellDictionary();
                    
                    m_gridHeaderBar.DataSource = headerBarTable.InnerTable;
                }
                m_headerDescriptor = new FlatGridDescriptor(m_gridHeaderBar.TableDescriptor, gridSetting);
            }
        }

        /// <summary>
        /// Detaches the bar from the parent's controls and removes its filter cell model. The bar
        /// is disposed only if its window handle has been created.
        /// </summary>
        private void RemoveHeaderBar()
        {
            if (m_gridHeaderBar != null)
            {
                m_parentGrid.Controls.Remove(m_gridHeaderBar);
                m_gridHeaderBar.TableModel.CellModels.Remove("FilterColumnHeader");
                
                if (m_gridHeaderBar.IsHandleCreated)
                {
                    m_gridHeaderBar.Dispose();
                }
            }
        }

        /// <summary>
        /// Applies only in hierarchized mode with a header bar. It names the last visible column as
        /// the frozen column, so every column up to it counts as frozen, and clears the frozen
        /// column when nothing is visible. TableControlQueryAllowDragColumn skips its frozen-column
        /// rule in exactly this case, where the frozen column is the last one.
        /// </summary>
        private void FreezeHeaderBarColumns()
        {
            if (m_gridSetting != null && m_gridHeaderBar != null && m_gridSetting.GridMode == eGridMode.Hierarchized)
            {
                if (m_gridHeaderBar.TableDescriptor.VisibleColumns.Count > 0)
                {
                    m_gridHeaderBar.TableDescriptor.FrozenColumn = m_gridHeaderBar.TableDescriptor.VisibleColumns[m_gridHeaderBar.TableDescriptor.VisibleColumns.Count - 1].Name;
                }
                else
                {
                    m_gridHeaderBar.TableDescriptor.FrozenColumn = string.Empty;
                }
            }
        }

        /// <summary>
        /// Shared resize rule for both grids. Only column ranges may be resized; row resizing is
        /// always cancelled. A column with no setting keeps the defaults, meaning resizeable and
        /// always visible, with no default width and an empty column id. Any exception during the
        /// lookup makes the column not resizeable.
        /// </summary>
        private void TableControlResizingColumns(object sender, GridTableControlResizingColumnsEventArgs e)
        {
            if (e.Inner.Columns.IsCols)
            {
                bool isResizeable = true;
                bool alwaysVisible = true;
                int defaultWidth = 0;
                string columnId = string.Empty;

                ColumnSetting columnSetting = null;

                try
                {
                    // Ignoring first VisibleColumn as this is an internal Name not the Indent1Name ("InterneName") and does not have a columnSetting
                    if (e.Inner.Columns.Left >= 1 && e.Inner.Columns.Left - 1 < e.TableControl.TableDescriptor.VisibleColumns.Count)
                    {
                        // The range's Left index is one ahead of the VisibleColumns index, so Left
                        // = 3 looks up VisibleColumns[2].
                        columnId = e.TableControl.TableDescriptor.VisibleColumns[e.Inner.Columns.Left - 1].Name;
                        
                        columnSetting = m_gridSetting.GetColumnSetting(columnId);
                        if (columnSetting != null)
                        {
                            isResizeable = columnSetting.IsResizeable;
                            alwaysVisible = columnSetting.AlwaysVisible;
                            defaultWidth = columnSetting.DefaultWidth;
                        }
                    }
                }
                catch
                {
                    isResizeable = false;
                }

                if (isResizeable)
                {
                    //Resize cells if Reason Mouse up, default width > 0
                    if (e.Inner.Reason == GridResizeCellsReason.MouseUp)
                    {
                        // Check whether the AlwaysVisible flag is set to prevent the column from emptying.
                        if (alwaysVisible && e.Inner.Width == 0)
                        {
                            e.Inner.Cancel = true;
                        }
                        else
                        {
                            // The grid's own resize is not cancelled here, and ResizeColumn also
                            // applies the width to both descriptors, so the other grid follows.
                            ResizeColumn(columnId, e.Inner.Width);
                        }
                    }
                    //Resize cells if Reason DoubleClick, default width > 0
                    else if (e.Inner.Reason == GridResizeCellsReason.DoubleClick)
                    {
                        // A double-click on a column that has a positive default width snaps it
                        // back to that width, and the built-in double-click resize is cancelled.
                        // With a default width of 0 the grid handles the double-click itself.
                        // Reasons other than MouseUp and DoubleClick pass through unchanged.
                        if (defaultWidth > 0)
                        {
                            ResizeColumn(columnId, defaultWidth);
                            e.Inner.Cancel = true;
                        }
                    }
                }
                else
                {
                    e.Inner.Cancel = true;
                }
            }
            else
            {
                e.Inner.Cancel = true;
            }
        }

        /// <summary>
        /// Shared drag rule for both grids. Despite its name, bIsFrozenColumn ends true only when
        /// the column may be moved to the proposed place, and each check below can only turn it
        /// false, apart from the IsMoveable assignment.
        /// </summary>
        private void TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
            bool bIsFrozenColumn = true;
            string frozenColumn = e.TableControl.TableDescriptor.FrozenColumn;
            // This is the index of the last visible column, not the count. With no visible columns
            // it is -1, the lookup in the try block throws, and the flag becomes false.
            int visibleColumnsCount = e.TableControl.TableDescriptor.VisibleColumns.Count - 1;
            ColumnSetting columnSetting = m_gridSetting.GetColumnSetting(e.Column);
            string visibleColumnItem = string.Empty;
            int iInsertBeforeColumnIndex = 0;
            int iDragColumnIndex = 0;

            try
            {
                visibleColumnItem = e.TableControl.TableDescriptor.VisibleColumns[visibleColumnsCount].Name;

                iInsertBeforeColumnIndex = e.TableControl.TableDescriptor.VisibleColumns.IndexOf(e.InsertBeforeColumn);

                iDragColumnIndex = e.TableControl.TableDescriptor.VisibleColumns.IndexOf(e.Column);
            }
            catch
            {
                bIsFrozenColumn = false;
            }

            // Verify if ColumnSetting is moveable
            if (columnSetting != null)
            {
                // A found setting overrides whatever the try block decided, including a false set
                // by the catch.
                bIsFrozenColumn = columnSetting.IsMoveable;
            }

            // Check whether declared frozenColumn is located right in front of the InsertBeforeColumn
            if (!string.IsNullOrEmpty(frozenColumn) &&
                frozenColumn != visibleColumnItem &&
                e.InsertBeforeColumn != null &&
                e.TableControl.TableDescriptor.VisibleColumns.IndexOf(e.InsertBeforeColumn) <=
                e.TableControl.TableDescriptor.VisibleColumns.IndexOf(frozenColumn))
            {
                bIsFrozenColumn = false;
            }

            // Check that column has not been dragged between any frozen columns or in front of
            // a frozen column.
            if (iDragColumnIndex >= 0 && iInsertBeforeColumnIndex >= 0)
            {
                // Walks from the dragged column toward the target and refuses the move if any
                // column passed over cannot be moved. Dragging from 1 to before 4 checks indexes
                // 1, 2 and 3. Dragging from 5 to before 2 steps backward and checks 5, 4, 3 and 2,
                // so the target column itself is included.
                int iStep = 1;
                bool reverseOrder = false;
                if (iDragColumnIndex > iInsertBeforeColumnIndex)
                {
                    iStep = -iStep;
                    reverseOrder = true;
                }

                for (int colIdx = iDragColumnIndex; reverseOrder ? colIdx >= iInsertBeforeColumnIndex : colIdx < iInsertBeforeColumnIndex; colIdx += iStep)
                {
                    try
                    {
                        string visibleColumnName = e.TableControl.TableDescriptor.VisibleColumns[colIdx].Name;
                        ColumnSetting overlappedColSetting = m_gridSetting.GetColumnSetting(visibleColumnName);
                        if (overlappedColSetting != null && !overlappedColSetting.IsMoveable)
                        {
                            bIsFrozenColumn = false;
                            break;
                        }
                    }
                    catch
                    {
                        bIsFrozenColumn = false;
                        break;
                    }
                }
            }

            if (e.Reason == GridQueryAllowDragColumnReason.MouseUp)
            {
                // On drop, the new order is built by hand. The code copies the visible columns,
                // removes the dragged one, and reinserts it before the target column, or at the
                // end if the target is not found. SetColumnsOrder then applies that order to both
                // grids.
                GridVisibleColumnDescriptorCollection columnOrder = new GridVisibleColumnDescriptorCollection();
                if (bIsFrozenColumn)
                {
                    columnOrder.InitializeFrom(e.TableControl.TableDescriptor.VisibleColumns);

                    columnOrder.Remove(e.Column);
                    int iInsertIndex = columnOrder.IndexOf(e.InsertBeforeColumn);
                    columnOrder.Insert(iInsertIndex >= 0 ? iInsertIndex : columnOrder.Count, e.Column);
                    SetColumnsOrder(columnOrder);
                }
                else
                {
                    e.AllowDrag = false;
                }
            }
            else if (e.Reason == GridQueryAllowDragColumnReason.MouseDown || e.Reason == GridQueryAllowDragColumnReason.HitTest)
            {
                // Don't allow frozen column to be a drag column
                if (bIsFrozenColumn)
                {
                    // Handled is set so that the grid accepts this answer for mouse-down and
                    // hit-test queries.
                    e.AllowDrag = true;
                    e.Handled = true;
                }
                else
                {
                    e.AllowDrag = false;
                }
            }
        }

        /// <summary>
        /// Clicking a header cycles the column through ascending, then descending, then unsorted.
        /// Without Ctrl the new collection starts with only this column's existing sort, so the
        /// other sorted columns are dropped. With Ctrl all current sorts are kept. AllowSort is set
        /// to false after each step, so the grid does not sort by itself, and the built collection
        /// is applied to both descriptors instead.
        /// </summary>
        private void TableControlQueryAllowSortColumn(GridQueryAllowSortColumnEventArgs e)
        {
            SortColumnDescriptor columnDescriptor = e.TableControl.TableDescriptor.SortedColumns[e.Column.Name];
            SortColumnDescriptorCollection sortColDescriptors = new SortColumnDescriptorCollection();

            //Add this column to the sortedColumnDescriptor collection only if the CTRL key is not pressed.
            //Or else all the previously sorted columns will get cleared.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                sortColDescriptors.InitializeFrom(e.TableControl.TableDescriptor.SortedColumns);
            else if (columnDescriptor != null)
                sortColDescriptors.Add(columnDescriptor.Clone());

            e.AllowSort = true;
            ColumnSetting columnSetting = m_gridSetting.GetColumnSetting(e.Column.Name);

            // A column with no setting can never be sorted. Even then the collection built above
            // is still applied below, so a click without Ctrl on such a column clears the other
            // columns' sorts.
            if (columnSetting == null)
            {
                e.AllowSort = false;
            }
            else
            {
                e.AllowSort = columnSetting.AllowSort;
            }

            if (e.AllowSort)
            {
                if (columnDescriptor == null)
                {
                    // if Column is not yet in the SortColumnDescriptorCollection
                    sortColDescriptors.Add(e.Column.Name, System.ComponentModel.ListSortDirection.Ascending);
                    sortColDescriptors[e.Column.Name].Comparer = new PSRecordComparer();
                    e.AllowSort = false;
                }
                else if (columnDescriptor.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                {
                    // if Column is sorted in ascending order switch to descending
                    sortColDescriptors[e.Column.Name].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    sortColDescriptors[e.Column.Name].Comparer = new PSRecordComparer();
                    e.AllowSort = false;
                }
                else if (columnDescriptor.SortDirection == System.ComponentModel.ListSortDirection.Descending)
                {
                    // if Column is sorted in Descending order, clear the sorting
                    sortColDescriptors.Remove(e.Column.Name);
                    // Clearing also removes the descriptor from the clicked grid's own
                    // SortedColumns, and not just from the new collection.
                    e.TableControl.TableDescriptor.SortedColumns.Remove(columnDescriptor);
                    e.AllowSort = false;
                }
            }

            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetSortedColumn(sortColDescriptors);
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetSortedColumn(sortColDescriptors);
            }
        }

        /// <summary>
        /// Moves the header bar left as the body scrolls, so that header cells stay above their
        /// columns. Example: scroll value 120, border 2, outer width 804 and scrollbar width 17
        /// give X = -122 and width 804 - 17 + 120 = 907.
        /// </summary>
        private void RecalcHeaderBarHPos(int horizontalPos)
        {
            if (m_parentGrid != null && m_gridHeaderBar != null)
            {
                Rectangle rect = m_gridHeaderBar.Bounds;
                int iWidthBorders = (m_parentGrid.Size.Width - m_parentGrid.ClientSize.Width) / 2;
                rect.X = -horizontalPos - iWidthBorders;
                rect.Width = m_parentGrid.Size.Width - m_defaultVScrollBarWidth + horizontalPos;
                m_gridHeaderBar.Bounds = rect;
            }
        }

        /// <summary>
        /// Subscribes the header bar's sort, resize and drag queries to the shared rules. It does
        /// nothing when there is no header bar.
        /// </summary>
        private void AddHeaderBarEventHandlers()
        {
            if (m_gridHeaderBar != null)
            {
                m_gridHeaderBar.TableControlQueryAllowSortColumn += new GridQueryAllowSortColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowSortColumn);
                m_gridHeaderBar.TableControlResizingColumns += new GridTableControlResizingColumnsEventHandler(m_gridHeaderBar_TableControlResizingColumns);
                m_gridHeaderBar.TableControlQueryAllowDragColumn += new GridQueryAllowDragColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowDragColumn);
            }
        }

        /// <summary>
        /// Unsubscribing with new delegate instances works because delegates compare equal by
        /// target object and method.
        /// </summary>
        private void RemoveHeaderBarEventHandlers()
        {
            if (m_gridHeaderBar != null)
            {
                m_gridHeaderBar.TableControlQueryAllowSortColumn -= new GridQueryAllowSortColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowSortColumn);
                m_gridHeaderBar.TableControlResizingColumns -= new GridTableControlResizingColumnsEventHandler(m_gridHeaderBar_TableControlResizingColumns);
                m_gridHeaderBar.TableControlQueryAllowDragColumn -= new GridQueryAllowDragColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowDragColumn);
            }
        }

        /// <summary>
        /// Besides the shared column rules, the parent grid also drives the header bar's horizontal
        /// position through its scrollbar and the column layout through its Resize event.
        /// </summary>
        private void AddParentGridEventHandlers()
        {
            if (m_parentGrid != null)
            {
                m_parentGrid.TableControlQueryAllowSortColumn += new GridQueryAllowSortColumnEventHandler(m_parentGrid_TableControlQueryAllowSortColumn);
                m_parentGrid.TableControlResizingColumns += new GridTableControlResizingColumnsEventHandler(m_parentGrid_TableControlResizingColumns);
                m_parentGrid.TableControlQueryAllowDragColumn += new GridQueryAllowDragColumnEventHandler(m_parentGrid_TableControlQueryAllowDragColumn);
                m_parentGrid.TableControl.HScrollBar.ValueChanged += new EventHandler(m_parentGrid_HScrollBar_ValueChanged);
                m_parentGrid.Resize += new System.EventHandler(m_parentGrid_Resize);
            }
        }

        /// <summary>
        /// Detaches the same five handlers that AddParentGridEventHandlers attached, so a released
        /// descriptor no longer reacts to the grid.
        /// </summary>
        private void RemoveParentGridEventHandlers()
        {
            if (m_parentGrid != null)
            {
                m_parentGrid.TableControlQueryAllowSortColumn -= new GridQueryAllowSortColumnEventHandler(m_parentGrid_TableControlQueryAllowSortColumn);
                m_parentGrid.TableControlResizingColumns -= new GridTableControlResizingColumnsEventHandler(m_parentGrid_TableControlResizingColumns);
                m_parentGrid.TableControlQueryAllowDragColumn -= new GridQueryAllowDragColumnEventHandler(m_parentGrid_TableControlQueryAllowDragColumn);
                m_parentGrid.TableControl.HScrollBar.ValueChanged -= new EventHandler(m_parentGrid_HScrollBar_ValueChanged);
                m_parentGrid.Resize -= new System.EventHandler(m_parentGrid_Resize);
            }
        }

        /// <summary>
        /// Header text is set on both grids so that the header bar and the body show the same
        /// caption for a column.
        /// </summary>
        public void SetColumnHeader(string columnId, string columnHeader)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnHeader(columnId, columnHeader);
            }
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetColumnHeader(columnId, columnHeader);
            }
        }
        #endregion
    }
}

// Plain stand-in for Syncfusion's GridGroupingControl (Syncfusion.Grid.Grouping.Windows): paid licence, not
// served here. Shows the records of its data source in a table control: column headers, one row a record,
// and below each expanded record the nested tables of its related records (from the engine's source list set);
// sorts by clicking a column header, filters by the descriptor's record filters, saves edited cells to the record.
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Syncfusion.ComponentModel;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
    /// <summary>
    /// The grouping control owns a GridEngine and a GridTable built from the engine's table
    /// descriptor. Its GridTableControl draws the table's display elements through a
    /// GridTableModel, which builds each cell's style from the column, descriptor and control
    /// appearances and then raises QueryCellStyleInfo. Changes to the descriptor, the source list
    /// set or a hooked DataTable reset the table, whose display-element change refreshes the layout
    /// unless BeginUpdate has raised the update depth.
    /// </summary>
    public class GridRecord : Record
    {
        public GridRecord(Table parentTable, TableDescriptor descriptor, object data) : base(parentTable, descriptor, data) { }
    }

    /// <summary>The row showing a record.</summary>
    public class GridRecordRow : Element
    {
        private readonly Record record;
        public GridRecordRow(Record record) : base(record.ParentTable, record.ParentTableDescriptor) { this.record = record; }
        public override Record ParentRecord => record;
        public override string Kind => "RecordRow";
    }

    public class GridTable : Table
    {
        public GridTable(GridTableDescriptor descriptor, Table parent = null) : base(descriptor, parent) { }
        public new GridTableDescriptor TableDescriptor => (GridTableDescriptor)base.TableDescriptor;
        protected override Record CreateRecord(object item) => new GridRecord(this, TableDescriptor, item);
        protected override Element CreateRecordRow(Record record) => new GridRecordRow(record);
        protected internal override Table CreateChildTable(TableDescriptor descriptor, Record parentRecord) => new GridTable((GridTableDescriptor)descriptor, this);
        protected internal override bool ShowCaption => TableDescriptor.TopLevelGroupOptions.ShowCaption;
        protected internal override bool ShowColumnHeaders => TableDescriptor.TopLevelGroupOptions.ShowColumnHeaders;
    }

    // ----- events -----
    public class GridTableControlEventArgs : EventArgs
    {
        public GridTableControlEventArgs(GridTableControl tableControl) { TableControl = tableControl; }
        public GridTableControl TableControl { get; }
    }
    public delegate void GridTableControlEventHandler(object sender, GridTableControlEventArgs e);

    public class GridTableControlCancelEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCancelEventArgs(GridTableControl tableControl, CancelEventArgs inner) : base(tableControl) { Inner = inner; }
        public CancelEventArgs Inner { get; }
    }
    public delegate void GridTableControlCancelEventHandler(object sender, GridTableControlCancelEventArgs e);

    public class GridTableControlCellButtonClickedEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCellButtonClickedEventArgs(GridTableControl tableControl, GridCellButtonClickedEventArgs inner) : base(tableControl) { Inner = inner; }
        public GridCellButtonClickedEventArgs Inner { get; }
    }
    public delegate void GridTableControlCellButtonClickedEventHandler(object sender, GridTableControlCellButtonClickedEventArgs e);

    public class GridTableControlCellClickEventArgs : GridTableControlEventArgs
    {
        public GridTableControlCellClickEventArgs(GridTableControl tableControl, GridCellClickEventArgs inner) : base(tableControl) { Inner = inner; }
        public GridCellClickEventArgs Inner { get; }
    }
    public delegate void GridTableControlCellClickEventHandler(object sender, GridTableControlCellClickEventArgs e);

    public class GridTableControlDrawCellDisplayTextEventArgs : GridTableControlEventArgs
    {
        public GridTableControlDrawCellDisplayTextEventArgs(GridTableControl tableControl, GridDrawCellDisplayTextEventArgs inner) : base(tableControl) { Inner = inner; }
        public GridDrawCellDisplayTextEventArgs Inner { get; }
    }
    public delegate void GridTableControlDrawCellDisplayTextEventHandler(object sender, GridTableControlDrawCellDisplayTextEventArgs e);

    public class GridTableControlDrawCellEventArgs : GridTableControlEventArgs
    {
        public GridTableControlDrawCellEventArgs(GridTableControl tableControl, GridDrawCellEventArgs inner) : base(tableControl) { Inner = inner; }
        public GridDrawCellEventArgs Inner { get; }
    }
    public delegate void GridTableControlDrawCellEventHandler(object sender, GridTableControlDrawCellEventArgs e);

    public class GridTableControlKeyEventArgs : GridTableControlEventArgs
    {
        public GridTableControlKeyEventArgs(GridTableControl tableControl, KeyEventArgs inner) : base(tableControl) { Inner = inner; }
        public KeyEventArgs Inner { get; }
    }
    public delegate void GridTableControlKeyEventHandler(object sender, GridTableControlKeyEventArgs e);

    public class GridTableControlMouseEventArgs : GridTableControlEventArgs
    {
        public GridTableControlMouseEventArgs(GridTableControl tableControl, MouseEventArgs inner) : base(tableControl) { Inner = inner; }
        public MouseEventArgs Inner { get; }
    }
    public delegate void GridTableControlMouseEventHandler(object sender, GridTableControlMouseEventArgs e);

    public class GridTableControlPrepareViewStyleInfoEventArgs : GridTableControlEventArgs
    {
        public GridTableControlPrepareViewStyleInfoEventArgs(GridTableControl tableControl, GridPrepareViewStyleInfoEventArgs inner) : base(tableControl) { Inner = inner; }
        public GridPrepareViewStyleInfoEventArgs Inner { get; }
    }
    public delegate void GridTableControlPrepareViewStyleInfoEventHandler(object sender, GridTableControlPrepareViewStyleInfoEventArgs e);

    public class GridTableControlResizingColumnsEventArgs : GridTableControlEventArgs
    {
        public GridTableControlResizingColumnsEventArgs(GridTableControl tableControl, GridResizingColumnsEventArgs inner) : base(tableControl) { Inner = inner; }
        public GridResizingColumnsEventArgs Inner { get; }
    }
    public delegate void GridTableControlResizingColumnsEventHandler(object sender, GridTableControlResizingColumnsEventArgs e);

    public class GridTableCellStyleInfoEventArgs : EventArgs
    {
        public GridTableCellStyleInfoEventArgs(GridTableCellStyleInfo style) { Style = style; }
        public GridTableCellStyleInfo Style { get; }
        public GridTableCellStyleInfoIdentity TableCellIdentity => Style.TableCellIdentity;
    }
    public delegate void GridTableCellStyleInfoEventHandler(object sender, GridTableCellStyleInfoEventArgs e);

    public class GridQueryAllowDragColumnEventArgs : SyncfusionHandledEventArgs
    {
        public GridQueryAllowDragColumnEventArgs(GridTableControl tableControl, string column, string insertBeforeColumn, GridQueryAllowDragColumnReason reason)
        { TableControl = tableControl; Column = column; InsertBeforeColumn = insertBeforeColumn; Reason = reason; AllowDrag = true; }
        public GridTableControl TableControl { get; }
        /// <summary>Name of the dragged column.</summary>
        public string Column { get; }
        /// <summary>Name of the column the dragged one goes before.</summary>
        public string InsertBeforeColumn { get; }
        public GridQueryAllowDragColumnReason Reason { get; }
        public bool AllowDrag { get; set; }
    }
    public delegate void GridQueryAllowDragColumnEventHandler(object sender, GridQueryAllowDragColumnEventArgs e);

    public class GridQueryAllowSortColumnEventArgs : SyncfusionHandledEventArgs
    {
        public GridQueryAllowSortColumnEventArgs(GridTableControl tableControl, GridColumnDescriptor column, bool allowSort)
        { TableControl = tableControl; Column = column; AllowSort = allowSort; }
        public GridTableControl TableControl { get; }
        public GridColumnDescriptor Column { get; }
        public bool AllowSort { get; set; }
    }
    public delegate void GridQueryAllowSortColumnEventHandler(object sender, GridQueryAllowSortColumnEventArgs e);

    // ----- column header cells -----
    [Serializable]
    public class GridTableColumnHeaderCellModel : GridStaticCellModel
    {
        public GridTableColumnHeaderCellModel(GridModel grid) : base(grid) { }
        protected GridTableColumnHeaderCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public override GridCellRendererBase CreateRenderer(GridControlBase control) => new GridTableColumnHeaderCellRenderer(control, this);
    }

    /// <summary>Draws a column header: raised face, text and the sort arrow of a sorted column.</summary>
    public class GridTableColumnHeaderCellRenderer : GridStaticCellRenderer
    {
        public GridTableColumnHeaderCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            GridTableCellStyleInfoIdentity id = (style as GridTableCellStyleInfo)?.TableCellIdentity;
            SortColumnDescriptor sort = id?.Column == null ? null : id.TableDescriptor?.SortedColumns[id.Column.Name];
            if (sort != null && clientRectangle.Width > 20)
            {
                var c = new Point(clientRectangle.Right - 8, clientRectangle.Top + clientRectangle.Height / 2);
                Point[] tri = sort.SortDirection == ListSortDirection.Ascending
                    ? new[] { new Point(c.X - 4, c.Y + 2), new Point(c.X + 4, c.Y + 2), new Point(c.X, c.Y - 3) }
                    : new[] { new Point(c.X - 4, c.Y - 2), new Point(c.X + 4, c.Y - 2), new Point(c.X, c.Y + 3) };
                g.FillPolygon(Brushes.DimGray, tri);
                clientRectangle.Width -= 16;
            }
            base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);
        }
        protected override void OnMouseHover(int rowIndex, int colIndex, MouseEventArgs e) { }
        protected override void OnMouseHoverEnter(int rowIndex, int colIndex) { }
        protected override void OnMouseHoverLeave(int rowIndex, int colIndex, EventArgs e) { }
        protected override void Dispose(bool disposing) => base.Dispose(disposing);
    }

    // ----- model and table control -----
    /// <summary>The styles of the table control's cells: row r is display element r; column 0 the row header, column c the c-th shown column.</summary>
    public class GridTableModel : GridModel
    {
        public GridTableModel(GridTableControl tableControl)
        {
            TableControl = tableControl;
            CellModels.Add(GridCellTypeName.ColumnHeaderCell, new GridTableColumnHeaderCellModel(this));
            RowHeights.DefaultFor = DefaultRowHeight;
        }

        public GridTableControl TableControl { get; }
        private GridGroupingControl Grouping => TableControl.GroupingControl;
        public override int RowCount { get => Grouping.Table?.DisplayElements.Count ?? 0; set { } }
        public override int ColCount { get => 1 + (Grouping.TableDescriptor.ShownColumns().Count); set { } }

        public new GridTableCellStyleInfo this[int rowIndex, int colIndex] => (GridTableCellStyleInfo)GetCellStyle(rowIndex, colIndex);

        private int DefaultRowHeight(int r)
        {
            Element el = Grouping.Table?.DisplayElements[r];
            GridTableDescriptor d = el?.ParentTableDescriptor as GridTableDescriptor;
            if (d == null) return RowHeights.DefaultSize;
            if (el is CaptionRow) return ((GridTable)el.ParentTable).ShowCaption ? d.TableOptions.RecordRowHeight : 0;
            if (el is ColumnHeaderRow) return d.TableOptions.ColumnHeaderRowHeight;
            return d.TableOptions.RecordRowHeight;
        }

        protected override GridStyleInfo GetCellStyle(int rowIndex, int colIndex)
        {
            Element el = Grouping.Table?.DisplayElements[rowIndex];
            GridTableDescriptor d = el?.ParentTableDescriptor as GridTableDescriptor ?? Grouping.TableDescriptor;
            var columns = d.ShownColumns();
            GridColumnDescriptor column = colIndex >= 1 && colIndex <= columns.Count ? columns[colIndex - 1] : null;
            GridTableCellType type;
            if (el is CaptionRow) type = GridTableCellType.CaptionCell;
            else if (el is ColumnHeaderRow) type = colIndex == 0 ? GridTableCellType.TopLeftHeaderCell : GridTableCellType.ColumnHeaderCell;
            else if (el != null) type = colIndex == 0 ? GridTableCellType.RecordRowHeaderCell
                : el.ParentTable.Records.IndexOf(Element.GetRecord(el)) % 2 == 1 ? GridTableCellType.AlternateRecordFieldCell : GridTableCellType.RecordFieldCell;
            else type = GridTableCellType.EmptyCell;

            var st = new GridTableCellStyleInfo
            {
                CellIdentity = new GridStyleInfoIdentity(rowIndex, colIndex),
                TableCellIdentity = new GridTableCellStyleInfoIdentity(TableControl, rowIndex, colIndex, el, column, type)
            };
            switch (type)
            {
                case GridTableCellType.CaptionCell:
                    st.CellType = GridCellTypeName.Static;
                    if (colIndex == 1) { st.CellValue = el.ToString(); st.WrapText = false; }
                    break;
                case GridTableCellType.ColumnHeaderCell:
                    st.CellType = GridCellTypeName.ColumnHeaderCell;
                    st.CellValue = column?.HeaderText;
                    st.BackColor = SystemColors.Control;
                    break;
                case GridTableCellType.RecordFieldCell:
                case GridTableCellType.AlternateRecordFieldCell:
                    if (column != null) { st.CellValue = Element.GetRecord(el).GetValue(column.MappingName); if (column.ReadOnly) st.ReadOnly = true; }
                    break;
                default:
                    st.CellType = GridCellTypeName.Static;
                    st.BackColor = SystemColors.Control;
                    break;
            }
            if (column != null) st.MergeBase(column.Appearance.For(type == GridTableCellType.AlternateRecordFieldCell ? GridTableCellType.RecordFieldCell : type));
            if (type == GridTableCellType.AlternateRecordFieldCell) st.MergeBase(d.Appearance.AlternateRecordFieldCell);
            st.MergeBase(d.Appearance.For(type == GridTableCellType.AlternateRecordFieldCell ? GridTableCellType.RecordFieldCell : type));
            st.MergeBase(d.Appearance.AnyCell);
            st.MergeBase(Grouping.Appearance.For(type));
            st.MergeBase(Grouping.Appearance.AnyCell);
            Grouping.RaiseQueryCellStyleInfo(st);
            return st;
        }

        /// <summary>Writes an edited value to the record's field.</summary>
        public override void SaveCellValue(int rowIndex, int colIndex, object value)
        {
            GridTableCellStyleInfoIdentity id = this[rowIndex, colIndex].TableCellIdentity;
            Record record = Element.GetRecord(id.DisplayElement);
            if (record != null && id.Column != null) record.SetValue(id.Column.MappingName, value);
        }
    }

    public class GridTableControl : GridControlBase
    {
        private (int row, string column) dragFrom = (-1, null);

        public GridTableControl(GridGroupingControl groupingControl) : base(new GridModel())
        {
            GroupingControl = groupingControl;
            base.Model = new GridTableModel(this);
            CurrentCellActivating += (s, e) => { if (!(Table?.DisplayElements[e.RowIndex] is GridRecordRow) || e.ColIndex < 1) e.Cancel = true; };
        }

        public GridGroupingControl GroupingControl { get; }
        public new GridTableModel Model => (GridTableModel)base.Model;
        public Table Table => GroupingControl.Table;
        public GridTableDescriptor TableDescriptor => GroupingControl.TableDescriptor;

        private Element ElementAt(int row) => Table?.DisplayElements[row];
        private GridTableDescriptor DescriptorAt(int row) => ElementAt(row)?.ParentTableDescriptor as GridTableDescriptor ?? TableDescriptor;

        protected override int GetColCount(int rowIndex) => 1 + DescriptorAt(rowIndex).ShownColumns().Count;
        protected override int GetColWidth(int rowIndex, int colIndex)
        {
            GridTableDescriptor d = DescriptorAt(rowIndex);
            if (colIndex == 0) return d.TableOptions.ShowRowHeader ? d.TableOptions.RowHeaderWidth : 0;
            var cols = d.ShownColumns();
            return colIndex <= cols.Count ? cols[colIndex - 1].Width : 0;
        }
        protected override void SetColWidth(int rowIndex, int colIndex, int width)
        {
            var cols = DescriptorAt(rowIndex).ShownColumns();
            if (colIndex < 1 || colIndex > cols.Count) return;
            GridColumnDescriptor c = cols[colIndex - 1];
            if (DescriptorAt(rowIndex).Columns[c.Name] == null) DescriptorAt(rowIndex).Columns.AddQuiet(c);
            c.Width = width;
        }
        protected override int GetRowIndent(int rowIndex)
        {
            Element el = ElementAt(rowIndex);
            GridTableDescriptor d = DescriptorAt(rowIndex);
            return el == null || !TableDescriptor.TableOptions.ShowTableIndent ? 0 : el.Level * d.TableOptions.IndentWidth;
        }
        protected override bool IsHeaderRow(int rowIndex) => ElementAt(rowIndex) is ColumnHeaderRow;
        protected override GridBorder DefaultGridLine => TableDescriptor.TableOptions.GridLineBorder;

        /// <summary>Scrolls so the row of a record is seen.</summary>
        public void ScrollInView(Record record)
        {
            if (Table == null) return;
            for (int i = 0; i < Table.DisplayElements.Count; i++)
                if (Element.GetRecord(Table.DisplayElements[i]) == record && Table.DisplayElements[i] is GridRecordRow) { ScrollRowInView(i); return; }
        }

        protected override void ScrollByWheel(MouseEventArgs e) => GroupingControl.RaiseTableControlMouseWheel(new GridTableControlMouseEventArgs(this, e));
        internal void DefaultScrollByWheel(MouseEventArgs e) => base.ScrollByWheel(e);

        protected override void OnCellMouseDown(int rowIndex, int colIndex, MouseEventArgs e)
        {
            dragFrom = (-1, null);
            if (!IsHeaderRow(rowIndex) || colIndex < 1 || e.Button != MouseButtons.Left) return;
            string column = Model[rowIndex, colIndex].TableCellIdentity.Column?.Name;
            if (column != null && GroupingControl.QueryAllowDrag(this, column, column, GridQueryAllowDragColumnReason.MouseDown)) dragFrom = (rowIndex, column);
        }

        /// <summary>A click on a column header sorts by it (then reverses); a header dropped on another moves it there.</summary>
        protected override void OnCellMouseUp(int rowIndex, int colIndex, MouseEventArgs e)
        {
            var from = dragFrom; dragFrom = (-1, null);
            if (!IsHeaderRow(rowIndex) || colIndex < 1 || e.Button != MouseButtons.Left) return;
            GridTableCellStyleInfoIdentity id = Model[rowIndex, colIndex].TableCellIdentity;
            GridTableDescriptor d = id.TableDescriptor;
            if (id.Column == null || d == null) return;
            if (from.column != null && from.column != id.Column.Name && DescriptorAt(from.row) == d)
            {
                if (!GroupingControl.QueryAllowDrag(this, from.column, id.Column.Name, GridQueryAllowDragColumnReason.MouseUp)) return;
                var names = d.ShownColumns().Select(c => c.Name).ToList();
                names.Remove(from.column);
                names.Insert(names.IndexOf(id.Column.Name), from.column);
                var order = new GridVisibleColumnDescriptorCollection();
                foreach (string n in names) order.Add(n);
                d.VisibleColumns.InitializeFrom(order);
                RefreshLayout();
                return;
            }
            if (!GroupingControl.QueryAllowSort(this, id.Column, d.TableOptions.AllowSortColumns)) return;
            SortColumnDescriptor current = d.SortedColumns[id.Column.Name];
            var sorted = new SortColumnDescriptorCollection();
            sorted.Add(new SortColumnDescriptor(id.Column.Name, current != null && current.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending) { Comparer = current?.Comparer });
            d.SortedColumns = sorted;
        }
    }

    /// <summary>The grouping grid: a table control showing the engine's table, and the grid's table-control events.</summary>
    public class GridGroupingControl : Control, ISupportInitialize
    {
        private object dataSource;
        private GridTable table;
        private int updateDepth;

        /// <summary>Layout is held from BeginInit until EndInit.</summary>
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();

        public GridGroupingControl()
        {
            Engine = new GridEngine();
            TableControl = new GridTableControl(this) { Dock = DockStyle.Fill };
            Controls.Add(TableControl);
            TableDescriptor.Changed += (s, e) => ListChanged();
            Engine.SourceListSet.Changed += (s, e) => { ResetTable(); };
            HookTableControl();
            ResetTable();
        }

        public GridEngine Engine { get; }
        public GridTableControl TableControl { get; }
        public GridTableModel TableModel => TableControl.Model;
        public GridTableDescriptor TableDescriptor => Engine.TableDescriptor;
        public GridTableOptionsStyleInfo TableOptions => TableDescriptor.TableOptions;
        public GridGroupOptionsStyleInfo TopLevelGroupOptions => TableDescriptor.TopLevelGroupOptions;
        public GridAppearance Appearance { get; } = new GridAppearance();
        public Table Table => table;
        /// <summary>
        /// Stored and never read, so setting a visual style leaves the look unchanged here, whereas
        /// Syncfusion's control restyles the grid for the chosen style.
        /// </summary>
        public GridVisualStyles GridVisualStyles { get; set; }
        /// <summary>
        /// Never read here: ListChanged resets the table whatever this holds, whereas Syncfusion's
        /// control consults the flag when a list change arrives.
        /// </summary>
        public bool InvalidateAllWhenListChanged { get; set; } = true;
        /// <summary>
        /// Stored and never read, so no group drop area appears, whereas Syncfusion's control shows
        /// one above the grid, where column headers can be dropped to group by them.
        /// </summary>
        public bool ShowGroupDropArea { get; set; }
        public bool UseDefaultsForFasterDrawing { get; set; }
        public string VersionInfo { get; set; }

        /// <summary>The list shown: a DataTable, DataView, DataSet (its first table) or IList.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                Unhook(dataSource);
                dataSource = value;
                Engine.DataSource = value;
                Hook(value);
                ResetTable();
            }
        }

        private void ResetTable()
        {
            TableControl.CurrentCell.Reset();
            table = new GridTable(TableDescriptor);
            table.DisplayElementsChanged += (s, e) => Refresh2();
            Refresh2();
            foreach (object list in Engine.SourceListSet.Lists) Hook(list);
        }

        private void Hook(object list)
        {
            if (list is DataTable dt) { dt.RowChanged -= OnRowChanged; dt.RowChanged += OnRowChanged; dt.RowDeleted -= OnRowChanged; dt.RowDeleted += OnRowChanged; dt.TableCleared -= OnTableCleared; dt.TableCleared += OnTableCleared; }
        }
        private void Unhook(object list)
        {
            if (list is DataTable dt) { dt.RowChanged -= OnRowChanged; dt.RowDeleted -= OnRowChanged; dt.TableCleared -= OnTableCleared; }
        }
        private void OnRowChanged(object sender, DataRowChangeEventArgs e) => ListChanged();
        private void OnTableCleared(object sender, DataTableClearEventArgs e) => ListChanged();

        /// <summary>The list changed: the records are read again (at EndUpdate when updating).</summary>
        private void ListChanged()
        {
            if (table == null) return;
            table.Reset();
        }

        private void Refresh2()
        {
            if (updateDepth > 0) return;
            if (InvokeRequired) { BeginInvoke(new Action(Refresh2)); return; }
            TableControl.RefreshLayout();
        }

        public void BeginUpdate() => updateDepth++;
        public void EndUpdate(bool invalidate)
        {
            if (updateDepth > 0) updateDepth--;
            if (updateDepth == 0 && invalidate) { table?.Reset(); Refresh2(); }
        }

        /// <summary>Drops the edit of the current cell.</summary>
        public void CancelEdit() => TableControl.CurrentCell.CancelEdit();

        public event GridTableCellStyleInfoEventHandler QueryCellStyleInfo;
        public event GridTableControlCellButtonClickedEventHandler TableControlCellButtonClicked;
        public event GridTableControlCellClickEventHandler TableControlCellClick;
        public event GridTableControlCellClickEventHandler TableControlCheckBoxClick;
        public event GridTableControlEventHandler TableControlCurrentCellChanged;
        public event GridTableControlCancelEventHandler TableControlCurrentCellChanging;
        public event GridTableControlEventHandler TableControlCurrentCellEditingComplete;
        public event GridTableControlCancelEventHandler TableControlCurrentCellStartEditing;
        public event GridTableControlDrawCellEventHandler TableControlDrawCell;
        public event GridTableControlDrawCellDisplayTextEventHandler TableControlDrawCellDisplayText;
        public event GridTableControlKeyEventHandler TableControlKeyDown;
        public event GridTableControlPrepareViewStyleInfoEventHandler TableControlPrepareViewStyleInfo;
        public event GridQueryAllowDragColumnEventHandler TableControlQueryAllowDragColumn;
        public event GridQueryAllowSortColumnEventHandler TableControlQueryAllowSortColumn;
        public event GridTableControlResizingColumnsEventHandler TableControlResizingColumns;

        internal void RaiseQueryCellStyleInfo(GridTableCellStyleInfo style) => QueryCellStyleInfo?.Invoke(this, new GridTableCellStyleInfoEventArgs(style));

        internal bool QueryAllowDrag(GridTableControl tc, string column, string before, GridQueryAllowDragColumnReason reason)
        {
            var e = new GridQueryAllowDragColumnEventArgs(tc, column, before, reason);
            TableControlQueryAllowDragColumn?.Invoke(this, e);
            return e.AllowDrag;
        }

        internal bool QueryAllowSort(GridTableControl tc, GridColumnDescriptor column, bool allow)
        {
            var e = new GridQueryAllowSortColumnEventArgs(tc, column, allow);
            TableControlQueryAllowSortColumn?.Invoke(this, e);
            return e.AllowSort;
        }

        internal void RaiseTableControlMouseWheel(GridTableControlMouseEventArgs e) => OnTableControlMouseWheel(e);

        /// <summary>The mouse wheel turned over the table control (scrolls 3 rows a notch).</summary>
        protected virtual void OnTableControlMouseWheel(GridTableControlMouseEventArgs e) => e.TableControl.DefaultScrollByWheel(e.Inner);

        private void HookTableControl()
        {
            GridTableControl tc = TableControl;
            tc.CellButtonClicked += (s, e) => TableControlCellButtonClicked?.Invoke(this, new GridTableControlCellButtonClickedEventArgs(tc, e));
            tc.CellClick += (s, e) => TableControlCellClick?.Invoke(this, new GridTableControlCellClickEventArgs(tc, e));
            tc.CheckBoxClick += (s, e) => TableControlCheckBoxClick?.Invoke(this, new GridTableControlCellClickEventArgs(tc, e));
            tc.CurrentCellChanged += (s, e) => TableControlCurrentCellChanged?.Invoke(this, new GridTableControlEventArgs(tc));
            tc.CurrentCellChanging += (s, e) => TableControlCurrentCellChanging?.Invoke(this, new GridTableControlCancelEventArgs(tc, e));
            tc.CurrentCellEditingComplete += (s, e) => TableControlCurrentCellEditingComplete?.Invoke(this, new GridTableControlEventArgs(tc));
            tc.CurrentCellStartEditing += (s, e) => TableControlCurrentCellStartEditing?.Invoke(this, new GridTableControlCancelEventArgs(tc, e));
            tc.DrawCell += (s, e) => TableControlDrawCell?.Invoke(this, new GridTableControlDrawCellEventArgs(tc, e));
            tc.DrawCellDisplayText += (s, e) => TableControlDrawCellDisplayText?.Invoke(this, new GridTableControlDrawCellDisplayTextEventArgs(tc, e));
            tc.KeyDown += (s, e) => TableControlKeyDown?.Invoke(this, new GridTableControlKeyEventArgs(tc, e));
            tc.PrepareViewStyleInfo += (s, e) => TableControlPrepareViewStyleInfo?.Invoke(this, new GridTableControlPrepareViewStyleInfoEventArgs(tc, e));
            tc.ResizingColumns += (s, e) => TableControlResizingColumns?.Invoke(this, new GridTableControlResizingColumnsEventArgs(tc, e));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Unhook(dataSource); foreach (GridCellModelBase m in TableModel.CellModels.Values) m.Dispose(); }
            base.Dispose(disposing);
        }
    }
}

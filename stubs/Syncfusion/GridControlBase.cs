// Plain stand-in for Syncfusion's grid control base (Syncfusion.Grid.Windows): paid licence, not served here.
// Draws the rows of its model (each row may have its own columns), keeps a current cell that is edited by the
// renderer of its cell type, scrolls, resizes columns by dragging their header edge, and raises the grid events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridCellClickEventArgs : CancelEventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs e) { RowIndex = rowIndex; ColIndex = colIndex; MouseEventArgs = e; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public MouseEventArgs MouseEventArgs { get; }
    }
    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    public class GridCellButtonClickedEventArgs : CancelEventArgs
    {
        public GridCellButtonClickedEventArgs(int rowIndex, int colIndex, int buttonIndex, GridCellButton button)
        { RowIndex = rowIndex; ColIndex = colIndex; ButtonIndex = buttonIndex; Button = button; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public int ButtonIndex { get; }
        public GridCellButton Button { get; }
    }
    public delegate void GridCellButtonClickedEventHandler(object sender, GridCellButtonClickedEventArgs e);

    public class GridCurrentCellActivatingEventArgs : CancelEventArgs
    {
        public GridCurrentCellActivatingEventArgs(int rowIndex, int colIndex) { RowIndex = rowIndex; ColIndex = colIndex; }
        public int RowIndex { get; set; }
        public int ColIndex { get; set; }
    }
    public delegate void GridCurrentCellActivatingEventHandler(object sender, GridCurrentCellActivatingEventArgs e);

    public class GridDrawCellDisplayTextEventArgs : CancelEventArgs
    {
        public GridDrawCellDisplayTextEventArgs(int rowIndex, int colIndex, GridStyleInfo style, string displayText, Rectangle textRectangle)
        { RowIndex = rowIndex; ColIndex = colIndex; Style = style; DisplayText = displayText; TextRectangle = textRectangle; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridStyleInfo Style { get; }
        public string DisplayText { get; set; }
        public Rectangle TextRectangle { get; }
    }
    public delegate void GridDrawCellDisplayTextEventHandler(object sender, GridDrawCellDisplayTextEventArgs e);

    public class GridDrawCellEventArgs : CancelEventArgs
    {
        public GridDrawCellEventArgs(Graphics graphics, Rectangle bounds, int rowIndex, int colIndex, GridStyleInfo style, GridCellRendererBase renderer)
        { Graphics = graphics; Bounds = bounds; RowIndex = rowIndex; ColIndex = colIndex; Style = style; Renderer = renderer; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridStyleInfo Style { get; }
        public GridCellRendererBase Renderer { get; }
    }
    public delegate void GridDrawCellEventHandler(object sender, GridDrawCellEventArgs e);

    public class GridPrepareViewStyleInfoEventArgs : EventArgs
    {
        public GridPrepareViewStyleInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style) { RowIndex = rowIndex; ColIndex = colIndex; Style = style; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridStyleInfo Style { get; }
    }
    public delegate void GridPrepareViewStyleInfoEventHandler(object sender, GridPrepareViewStyleInfoEventArgs e);

    public class GridResizingColumnsEventArgs : CancelEventArgs
    {
        public GridResizingColumnsEventArgs(GridRangeInfo columns, int width, GridResizeCellsReason reason) { Columns = columns; Width = width; Reason = reason; }
        public GridRangeInfo Columns { get; }
        public int Width { get; }
        public GridResizeCellsReason Reason { get; }
    }
    public delegate void GridResizingColumnsEventHandler(object sender, GridResizingColumnsEventArgs e);

    /// <summary>A scroll bar of the grid, seen through the value the grid scrolls by.</summary>
    public class ScrollBarWrapper
    {
        public ScrollBarWrapper(ScrollBar inner) { InnerScrollBar = inner; inner.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e); }
        public ScrollBar InnerScrollBar { get; }
        public int Value { get => InnerScrollBar.Value; set => InnerScrollBar.Value = Math.Max(InnerScrollBar.Minimum, Math.Min(value, InnerScrollBar.Maximum)); }
        public event EventHandler ValueChanged;
    }

    /// <summary>The current cell: where the grid's keys go and which cell is edited.</summary>
    public class GridCurrentCell
    {
        private readonly GridControlBase grid;
        internal GridCurrentCell(GridControlBase grid) { this.grid = grid; }

        public int RowIndex { get; private set; } = -1;
        public int ColIndex { get; private set; } = -1;
        public GridCellRendererBase Renderer { get; private set; }
        public bool IsEditing { get; private set; }
        public bool IsModified { get; private set; }
        public bool HasCurrentCell => RowIndex >= 0;

        /// <summary>Makes a cell current (ending the edit of the former one); false if refused.</summary>
        public bool MoveTo(int rowIndex, int colIndex, GridSetCurrentCellOptions options)
        {
            if (rowIndex == RowIndex && colIndex == ColIndex) return true;
            if (IsEditing && !EndEdit()) return false;
            var e = new GridCurrentCellActivatingEventArgs(rowIndex, colIndex);
            grid.RaiseCurrentCellActivating(e);
            if (e.Cancel) return false;
            Renderer?.Deactivate();
            grid.InvalidateRange(GridRangeInfo.Row(RowIndex));
            RowIndex = e.RowIndex; ColIndex = e.ColIndex; IsModified = false;
            Renderer = grid.Model.GetCellModel(grid.Model[RowIndex, ColIndex].CellType).GetRenderer(grid);
            Renderer.Initialize(RowIndex, ColIndex);
            grid.InvalidateRange(GridRangeInfo.Row(RowIndex));
            if ((options & GridSetCurrentCellOptions.ScrollInView) != 0) grid.ScrollRowInView(RowIndex);
            if ((options & GridSetCurrentCellOptions.SetFocus) != 0) grid.Focus();
            return true;
        }

        /// <summary>Starts editing the current cell unless a CurrentCellStartEditing handler cancels.</summary>
        public bool BeginEdit()
        {
            if (IsEditing) return true;
            if (Renderer == null || !(Renderer is GridTextBoxCellRendererBase || Renderer is GridCheckBoxCellRenderer)) return false;
            var e = new CancelEventArgs();
            grid.RaiseCurrentCellStartEditing(e);
            if (e.Cancel) return false;
            IsEditing = true;
            Renderer.BeginEdit();
            return true;
        }

        /// <summary>Saves the edited value (if the renderer accepts it) and ends editing.</summary>
        public bool EndEdit()
        {
            if (!IsEditing) return true;
            if (!Renderer.EndEdit(true)) return false;
            IsEditing = false;
            IsModified = false;
            Renderer.Initialize(RowIndex, ColIndex);
            grid.RaiseCurrentCellEditingComplete();
            grid.InvalidateRange(GridRangeInfo.Row(RowIndex));
            if (grid.CanFocus) grid.Focus();
            return true;
        }

        /// <summary>Drops the edited value.</summary>
        public void CancelEdit()
        {
            if (!IsEditing) return;
            Renderer.EndEdit(false);
            IsEditing = false;
            IsModified = false;
            Renderer.Initialize(RowIndex, ColIndex);
            grid.InvalidateRange(GridRangeInfo.Row(RowIndex));
        }

        /// <summary>Tells the grid the cell is about to change; false if a CurrentCellChanging handler refuses.</summary>
        public bool NotifyChanging()
        {
            var e = new CancelEventArgs();
            grid.RaiseCurrentCellChanging(e);
            if (!e.Cancel) IsModified = true;
            return !e.Cancel;
        }

        public void NotifyChanged() => grid.RaiseCurrentCellChanged();

        internal void Reset() { if (IsEditing) CancelEdit(); Renderer?.Deactivate(); Renderer = null; RowIndex = ColIndex = -1; }
    }

    public class GridControlBase : Control
    {
        private GridModel model;
        private int topRow;
        private int hOffset;
        private (int r, int c) hover = (-1, -1);
        private (GridCellButton b, int r, int c, int i) pressed;
        private Point mouse;
        private int resizeCol = -1, resizeRow = -1, resizeStartX, resizeStartWidth;

        public GridControlBase() : this(new GridModel()) { }
        public GridControlBase(GridModel model)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            CurrentCell = new GridCurrentCell(this);
            VScrollBar = new VScrollBarCustomDraw { Dock = DockStyle.Right };
            VScrollBar.ValueChanged += (s, e) => { topRow = VScrollBar.Value; Invalidate(); };
            var h = new HScrollBar { Dock = DockStyle.Bottom };
            h.ValueChanged += (s, e) => { hOffset = h.Value; Invalidate(); };
            HScrollBar = new ScrollBarWrapper(h);
            Model = model;
        }

        /// <summary>Right-aligned text is drawn left-aligned at the measured position (a GDI+ clipping work-around).</summary>
        public static bool UseGdiPlusRightAlignedTextWorkaround { get; set; } = true;

        public GridModel Model
        {
            get => model;
            protected set { model = value; model.ActiveGridView = this; model.SizeChanged += (s, e) => RefreshLayout(); }
        }
        public GridCurrentCell CurrentCell { get; }
        public bool PrintingMode { get; set; }
        public VScrollBarCustomDraw VScrollBar { get; }
        public ScrollBarWrapper HScrollBar { get; }
        /// <summary>
        /// In this stub only Disabled is told apart: every other mode acts as Automatic, so a
        /// scroll bar is shown only while the rows or columns overflow the view; in Syncfusion,
        /// Enabled keeps the scroll bar shown even when nothing overflows.
        /// </summary>
        public GridScrollbarMode VScrollBehavior { get; set; } = GridScrollbarMode.Automatic;
        public GridScrollbarMode HScrollBehavior { get; set; } = GridScrollbarMode.Automatic;
        /// <summary>
        /// This stub stores Office2007ScrollBars and Office2007ScrollBarsColorScheme but reads
        /// neither, so the scroll bars keep the standard look; in Syncfusion, setting them draws
        /// the scroll bars in the Office 2007 style and colour scheme.
        /// </summary>
        public bool Office2007ScrollBars { get; set; }
        public Office2007ColorScheme Office2007ScrollBarsColorScheme { get; set; }
        public int TopRowIndex => topRow;

        public event GridCellClickEventHandler CellClick;
        public event GridCellClickEventHandler CheckBoxClick;
        public event GridCurrentCellActivatingEventHandler CurrentCellActivating;
        public event CancelEventHandler CurrentCellStartEditing;
        public event EventHandler CurrentCellEditingComplete;
        public event CancelEventHandler CurrentCellChanging;
        public event EventHandler CurrentCellChanged;
        public event GridCellButtonClickedEventHandler CellButtonClicked;
        public event GridDrawCellDisplayTextEventHandler DrawCellDisplayText;
        public event GridDrawCellEventHandler DrawCell;
        public event GridPrepareViewStyleInfoEventHandler PrepareViewStyleInfo;
        public event GridResizingColumnsEventHandler ResizingColumns;

        internal bool RaiseCellClick(int r, int c, MouseEventArgs m) { var e = new GridCellClickEventArgs(r, c, m); CellClick?.Invoke(this, e); return !e.Cancel; }
        internal void RaiseCheckBoxClick(int r, int c) => CheckBoxClick?.Invoke(this, new GridCellClickEventArgs(r, c, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
        internal void RaiseCurrentCellActivating(GridCurrentCellActivatingEventArgs e) => CurrentCellActivating?.Invoke(this, e);
        internal void RaiseCurrentCellStartEditing(CancelEventArgs e) => CurrentCellStartEditing?.Invoke(this, e);
        internal void RaiseCurrentCellEditingComplete() => CurrentCellEditingComplete?.Invoke(this, EventArgs.Empty);
        internal void RaiseCurrentCellChanging(CancelEventArgs e) => CurrentCellChanging?.Invoke(this, e);
        internal void RaiseCurrentCellChanged() => CurrentCellChanged?.Invoke(this, EventArgs.Empty);
        internal void RaiseCellButtonClicked(int r, int c, int i, GridCellButton b) => CellButtonClicked?.Invoke(this, new GridCellButtonClickedEventArgs(r, c, i, b));
        internal string RaiseDrawCellDisplayText(int r, int c, GridStyleInfo style, string text, Rectangle rect)
        {
            var e = new GridDrawCellDisplayTextEventArgs(r, c, style, text, rect);
            DrawCellDisplayText?.Invoke(this, e);
            return e.Cancel ? null : e.DisplayText;
        }

        public bool IsRightToLeft() => RightToLeft == RightToLeft.Yes;

        // ----- layout: rows of the model, each with its own columns -----
        protected virtual int GetColCount(int rowIndex) => model.ColCount;
        protected virtual int GetColWidth(int rowIndex, int colIndex) => model.ColWidths[colIndex];
        /// <summary>Sets the width of a column (of the given row's columns).</summary>
        protected virtual void SetColWidth(int rowIndex, int colIndex, int width) => model.ColWidths[colIndex] = width;
        protected virtual int GetRowIndent(int rowIndex) => 0;
        /// <summary>True for header rows (their column edges can be dragged).</summary>
        protected virtual bool IsHeaderRow(int rowIndex) => rowIndex == 0;

        private int ContentWidth(int rowIndex)
        {
            int w = GetRowIndent(rowIndex);
            for (int c = 0; c < GetColCount(rowIndex); c++) w += GetColWidth(rowIndex, c);
            return w;
        }

        private Rectangle ViewRect => new Rectangle(0, 0, ClientSize.Width - (VScrollBar.Parent == this ? VScrollBar.Width : 0),
            ClientSize.Height - (HScrollBar.InnerScrollBar.Parent == this ? HScrollBar.InnerScrollBar.Height : 0));

        public Rectangle GetCellBounds(int rowIndex, int colIndex)
        {
            if (rowIndex < topRow || rowIndex >= model.RowCount) return Rectangle.Empty;
            int y = 0;
            for (int r = topRow; r < rowIndex; r++) y += model.RowHeights[r];
            int x = GetRowIndent(rowIndex) - hOffset;
            for (int c = 0; c < colIndex; c++) x += GetColWidth(rowIndex, c);
            return new Rectangle(x, y, GetColWidth(rowIndex, colIndex), model.RowHeights[rowIndex]);
        }

        /// <summary>The cell at a point of the control, or (-1, -1).</summary>
        public (int row, int col) PointToCell(Point p)
        {
            int y = 0;
            for (int r = topRow; r < model.RowCount && y <= p.Y; r++)
            {
                int h = model.RowHeights[r];
                if (h > 0 && p.Y < y + h)
                {
                    int x = GetRowIndent(r) - hOffset;
                    for (int c = 0; c < GetColCount(r); c++)
                    {
                        int w = GetColWidth(r, c);
                        if (p.X >= x && p.X < x + w) return (r, c);
                        x += w;
                    }
                    return (-1, -1);
                }
                y += h;
            }
            return (-1, -1);
        }

        /// <summary>The style a cell is drawn with (after the PrepareViewStyleInfo handlers).</summary>
        protected GridStyleInfo GetViewStyle(int r, int c)
        {
            GridStyleInfo st = model[r, c];
            PrepareViewStyleInfo?.Invoke(this, new GridPrepareViewStyleInfoEventArgs(r, c, st));
            return st;
        }

        internal GridCellRendererBase GetRenderer(GridStyleInfo style) => model.GetCellModel(style.CellType).GetRenderer(this);

        // ----- scrolling -----
        public void SetTopRow(int rowIndex)
        {
            topRow = Math.Max(0, Math.Min(rowIndex, Math.Max(0, model.RowCount - 1)));
            if (VScrollBar.Parent == this && topRow <= VScrollBar.Maximum) VScrollBar.Value = topRow;
            Invalidate();
        }

        internal void ScrollRowInView(int rowIndex)
        {
            if (rowIndex < topRow) { SetTopRow(rowIndex); return; }
            int y = 0;
            for (int r = topRow; r <= rowIndex && r < model.RowCount; r++) y += model.RowHeights[r];
            while (y > ViewRect.Height && topRow < rowIndex) y -= model.RowHeights[topRow++];
            SetTopRow(topRow);
        }

        /// <summary>Recomputes the scroll bars after rows or sizes changed.</summary>
        public void RefreshLayout()
        {
            if (model == null || CurrentCell == null) return;
            int total = 0, wide = 0;
            for (int r = 0; r < model.RowCount; r++) { total += model.RowHeights[r]; if (model.RowHeights[r] > 0) wide = Math.Max(wide, ContentWidth(r)); }
            bool needV = VScrollBehavior != GridScrollbarMode.Disabled && total > ClientSize.Height;
            if (needV && VScrollBar.Parent != this) Controls.Add(VScrollBar);
            else if (!needV && VScrollBar.Parent == this) { Controls.Remove(VScrollBar); topRow = 0; }
            bool needH = HScrollBehavior != GridScrollbarMode.Disabled && wide > ViewRect.Width;
            ScrollBar h = HScrollBar.InnerScrollBar;
            if (needH && h.Parent != this) Controls.Add(h);
            else if (!needH && h.Parent == this) { Controls.Remove(h); hOffset = 0; }
            if (needV) { VScrollBar.Maximum = Math.Max(0, model.RowCount - 1); VScrollBar.LargeChange = Math.Max(1, ViewRect.Height / Math.Max(1, model.RowHeights.DefaultSize)); }
            h.Maximum = Math.Max(1, wide); h.LargeChange = Math.Max(1, ViewRect.Width);
            if (topRow >= model.RowCount) topRow = Math.Max(0, model.RowCount - 1);
            Invalidate();
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); RefreshLayout(); }

        // ----- invalidation -----
        public void InternalInvalidate(Rectangle r) => Invalidate(r);
        public void InvalidateRange(GridRangeInfo range)
        {
            if (range == null || range.IsCols) { Invalidate(); return; }
            for (int r = Math.Max(range.Top, topRow); r <= range.Bottom && r < model.RowCount; r++)
            {
                Rectangle b = GetCellBounds(r, 0);
                if (b.Top > ClientSize.Height) break;
                Invalidate(new Rectangle(0, b.Top, ClientSize.Width, b.Height));
            }
        }

        // ----- painting -----
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle view = ViewRect;
            g.SetClip(view);
            int y = 0;
            for (int r = topRow; r < model.RowCount && y < view.Height; r++)
            {
                int h = model.RowHeights[r];
                if (h <= 0) continue;
                int x = GetRowIndent(r) - hOffset;
                for (int c = 0; c < GetColCount(r) && x < view.Width; c++)
                {
                    int w = GetColWidth(r, c);
                    var bounds = new Rectangle(x, y, w, h);
                    x += w;
                    if (w <= 0 || !bounds.IntersectsWith(e.ClipRectangle)) continue;
                    PaintCell(g, r, c, bounds);
                }
                y += h;
            }
        }

        private void PaintCell(Graphics g, int r, int c, Rectangle bounds)
        {
            GridStyleInfo style = GetViewStyle(r, c);
            GridCellRendererBase renderer = GetRenderer(style);
            var de = new GridDrawCellEventArgs(g, bounds, r, c, style, renderer);
            DrawCell?.Invoke(this, de);
            if (!de.Cancel) renderer.Draw(g, bounds, r, c, style);
            GridBordersInfo b = style.Borders;
            GridBorder line = DefaultGridLine;
            (b.Right ?? line)?.Draw(g, new Point(bounds.Right - 1, bounds.Top), new Point(bounds.Right - 1, bounds.Bottom - 1));
            (b.Bottom ?? line)?.Draw(g, new Point(bounds.Left, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));
            b.Left?.Draw(g, new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom - 1));
            b.Top?.Draw(g, new Point(bounds.Left, bounds.Top), new Point(bounds.Right - 1, bounds.Top));
            if (r == CurrentCell.RowIndex && c == CurrentCell.ColIndex && ShowCurrentCellBorder)
                using (var pen = new Pen(Focused || ContainsFocus ? Color.Black : Color.Gray, 2)) g.DrawRectangle(pen, Rectangle.Inflate(bounds, -1, -1));
        }

        /// <summary>The line drawn between cells whose style sets no border.</summary>
        protected virtual GridBorder DefaultGridLine => new GridBorder(GridBorderStyle.Solid, SystemColors.ControlLight);

        private bool ShowCurrentCellBorder
        {
            get
            {
                switch (model.Options.ShowCurrentCellBorderBehavior)
                {
                    case GridShowCurrentCellBorder.HideAlways: return false;
                    case GridShowCurrentCellBorder.WhenGridActive: return Focused || ContainsFocus;
                    default: return true;
                }
            }
        }

        // ----- mouse and keys -----
        internal bool IsButtonHovering(GridCellButton b, int r, int c) => hover == (r, c) && b.Bounds.Contains(mouse);
        internal bool IsButtonMouseDown(GridCellButton b, int r, int c) => pressed.b == b && pressed.r == r && pressed.c == c;

        private int ResizeEdgeAt(Point p, out int row)
        {
            var (r, c) = PointToCell(p);
            row = r;
            if (r < 0 || !IsHeaderRow(r)) return -1;
            Rectangle b = GetCellBounds(r, c);
            if (p.X >= b.Right - 4) return c;
            if (p.X <= b.Left + 3 && c > 0) return c - 1;
            return -1;
        }

        /// <summary>Asks the ResizingColumns handlers; false if they cancel.</summary>
        protected bool RaiseResizingColumns(int rowIndex, int colIndex, int width, GridResizeCellsReason reason)
        {
            var e = new GridResizingColumnsEventArgs(GridRangeInfo.Col(colIndex), width, reason);
            ResizingColumns?.Invoke(this, e);
            return !e.Cancel;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int edge = ResizeEdgeAt(e.Location, out int er);
            if (edge >= 0 && e.Button == MouseButtons.Left)
            {
                if (RaiseResizingColumns(er, edge, GetColWidth(er, edge), GridResizeCellsReason.MouseDown))
                { resizeCol = edge; resizeRow = er; resizeStartX = e.X; resizeStartWidth = GetColWidth(er, edge); Capture = true; }
                return;
            }
            var (r, c) = PointToCell(e.Location);
            if (r < 0) return;
            GridStyleInfo style = GetViewStyle(r, c);
            GridCellRendererBase renderer = GetRenderer(style);
            renderer.Layout(r, c, style, GetCellBounds(r, c));
            int button = style.Enabled && style.Clickable ? renderer.HitButton(e.Location) : -1;
            if (button >= 0) { CurrentCell.MoveTo(r, c, GridSetCurrentCellOptions.None); pressed = (renderer.Buttons[button], r, c, button); InvalidateRange(GridRangeInfo.Cell(r, c)); return; }
            if (!IsHeaderRow(r) && !CurrentCell.MoveTo(r, c, GridSetCurrentCellOptions.None)) return;
            renderer.MouseDown(r, c, e);
            OnCellMouseDown(r, c, e);
        }

        /// <summary>A cell was pressed (after the renderer handled it).</summary>
        protected virtual void OnCellMouseDown(int rowIndex, int colIndex, MouseEventArgs e) { }
        /// <summary>A cell was released (after the renderer handled it).</summary>
        protected virtual void OnCellMouseUp(int rowIndex, int colIndex, MouseEventArgs e) { }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (resizeCol >= 0)
            {
                int w = Math.Max(5, resizeStartWidth + e.X - resizeStartX);
                if (RaiseResizingColumns(resizeRow, resizeCol, w, GridResizeCellsReason.MouseUp)) SetColWidth(resizeRow, resizeCol, w);
                resizeCol = -1; Capture = false; RefreshLayout();
                return;
            }
            var (r, c) = PointToCell(e.Location);
            if (pressed.b != null)
            {
                var p = pressed; pressed = default;
                InvalidateRange(GridRangeInfo.Cell(p.r, p.c));
                if (p.r == r && p.c == c && p.b.Bounds.Contains(e.Location)) p.b.Owner.ButtonClicked(r, c, p.i);
                return;
            }
            if (r < 0) return;
            GetRenderer(GetViewStyle(r, c)).MouseUp(r, c, e);
            OnCellMouseUp(r, c, e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int edge = ResizeEdgeAt(e.Location, out int er);
            if (edge >= 0)
            {
                int w = 20;
                for (int r = 0; r < model.RowCount; r++)
                    if (GetColCount(r) > edge && model.RowHeights[r] > 0 && GetColCount(r) == GetColCount(er))
                    {
                        GridStyleInfo st = model[r, edge];
                        w = Math.Max(w, TextRenderer.MeasureText(st.Text, st.GdipFont).Width + 8);
                    }
                if (RaiseResizingColumns(er, edge, w, GridResizeCellsReason.DoubleClick)) { SetColWidth(er, edge, w); RefreshLayout(); }
                return;
            }
            var (row, col) = PointToCell(e.Location);
            if (row >= 0 && row == CurrentCell.RowIndex && col == CurrentCell.ColIndex && CurrentCell.Renderer is GridTextBoxCellRendererBase) CurrentCell.BeginEdit();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            mouse = e.Location;
            if (resizeCol >= 0) return;
            Cursor = ResizeEdgeAt(e.Location, out _) >= 0 ? Cursors.VSplit : Cursors.Default;
            var cell = PointToCell(e.Location);
            if (cell != hover)
            {
                if (hover.r >= 0 && hover.r < model.RowCount) { GetRenderer(model[hover.r, hover.c]).MouseHoverLeave(hover.r, hover.c); InvalidateRange(GridRangeInfo.Cell(hover.r, hover.c)); }
                hover = cell;
                if (cell.row >= 0) GetRenderer(model[cell.row, cell.col]).MouseHoverEnter(cell.row, cell.col);
            }
            if (cell.row >= 0) { GetRenderer(model[cell.row, cell.col]).MouseHover(cell.row, cell.col, e); InvalidateRange(GridRangeInfo.Cell(cell.row, cell.col)); }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hover.r >= 0 && hover.r < model.RowCount) GetRenderer(model[hover.r, hover.c]).MouseHoverLeave(hover.r, hover.c);
            hover = (-1, -1);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (CurrentCell.Renderer != null && CurrentCell.Renderer.ProcessMouseWheel(e)) return;
            ScrollByWheel(e);
        }

        /// <summary>Scrolls for a turn of the mouse wheel (3 rows a notch).</summary>
        protected virtual void ScrollByWheel(MouseEventArgs e) => SetTopRow(topRow - Math.Sign(e.Delta) * 3);

        protected override bool IsInputKey(Keys keyData)
            => (keyData & Keys.KeyCode) is Keys.Up or Keys.Down or Keys.Left or Keys.Right or Keys.Tab || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            int r = CurrentCell.RowIndex, c = CurrentCell.ColIndex;
            if (e.Control && e.KeyCode == Keys.C) { model.CutPaste.Copy(); e.Handled = true; return; }
            if (r < 0) return;
            switch (e.KeyCode)
            {
                case Keys.F2: CurrentCell.BeginEdit(); break;
                case Keys.Up: MoveCurrent(-1, 0); break;
                case Keys.Down: MoveCurrent(1, 0); break;
                case Keys.Left: MoveCurrent(0, -1); break;
                case Keys.Right: case Keys.Tab: MoveCurrent(0, 1); break;
                default: return;
            }
            e.Handled = true;
        }

        private void MoveCurrent(int dr, int dc)
        {
            int r = CurrentCell.RowIndex + dr, c = CurrentCell.ColIndex + dc;
            while (r >= 0 && r < model.RowCount && (IsHeaderRow(r) || model.RowHeights[r] <= 0 || c >= GetColCount(r))) r += dr == 0 ? 1 : dr;
            if (r < 0 || r >= model.RowCount || c < 0) return;
            CurrentCell.MoveTo(r, c, GridSetCurrentCellOptions.ScrollInView);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            GridCellRendererBase renderer = CurrentCell.Renderer;
            if (e.Handled || renderer == null) return;
            if (renderer is GridTextBoxCellRendererBase tb && !char.IsControl(e.KeyChar) && !CurrentCell.IsEditing)
            {
                if (CurrentCell.BeginEdit()) { tb.TextBox.Text = e.KeyChar.ToString(); tb.TextBox.SelectionStart = 1; e.Handled = true; }
                return;
            }
            renderer.KeyPress(e);
        }
    }
}

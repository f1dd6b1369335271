// Plain stand-in for Syncfusion's grid model (Syncfusion.Grid.Base): paid licence, not served here.
// The model gives each cell its style, keeps the row heights and the cell models (one per cell type).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridProperties
    {
        /// <summary>Print in black and white.</summary>
        public bool BlackWhite { get; set; }
    }

    public class GridModelOptions
    {
        public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; } = GridShowCurrentCellBorder.AlwaysVisible;
    }

    public class GridModelRowColOperations
    {
        public GridModelRowColOperations(GridModel model) { Model = model; }
        public GridModel Model { get; }
    }

    /// <summary>Row heights (or column widths): a default size and the sizes set for single rows.</summary>
    public class GridModelRowColSizeIndexer
    {
        private readonly Dictionary<int, int> sizes = new Dictionary<int, int>();
        private readonly GridModel model;
        public GridModelRowColSizeIndexer(GridModel model, int defaultSize) { this.model = model; DefaultSize = defaultSize; }
        public int DefaultSize { get; set; }
        /// <summary>The size of a row not set explicitly (the default size when null).</summary>
        public Func<int, int> DefaultFor { get; set; }
        public int this[int index] { get => sizes.TryGetValue(index, out int s) ? s : DefaultFor?.Invoke(index) ?? DefaultSize; set { sizes[index] = value; model.OnSizeChanged(); } }
        public bool IsSet(int index) => sizes.ContainsKey(index);
        public void SetRange(int from, int to, int size) { for (int i = from; i <= to; i++) sizes[i] = size; model.OnSizeChanged(); }
        public void Reset(int index) { sizes.Remove(index); model.OnSizeChanged(); }
        /// <summary>Sizes the rows of the range to the height of their text.</summary>
        public void ResizeToFit(GridRangeInfo range)
        {
            int last = Math.Min(range.Bottom, model.RowCount - 1);
            for (int r = range.Top; r <= last; r++)
            {
                int h = 0;
                for (int c = 0; c < model.ColCount; c++)
                {
                    GridStyleInfo st = model[r, c];
                    h = Math.Max(h, TextRenderer.MeasureText(st.Text.Length == 0 ? "X" : st.Text, st.GdipFont).Height + 6);
                }
                sizes[r] = h;
            }
            model.OnSizeChanged();
        }
    }

    public class GridCutPasteEventArgs : EventArgs
    {
        public GridCutPasteEventArgs(GridRangeInfo range) { Range = range; }
        public GridRangeInfo Range { get; }
        public bool Handled { get; set; }
    }
    public delegate void GridCutPasteEventHandler(object sender, GridCutPasteEventArgs e);

    public class GridModelCutPaste
    {
        private readonly GridModel model;
        public GridModelCutPaste(GridModel model) { this.model = model; }
        /// <summary>Copies the current cell's text to the clipboard unless a ClipboardCopy handler does it.</summary>
        public bool Copy()
        {
            GridCurrentCell cc = model.ActiveGridView?.CurrentCell;
            if (cc == null || cc.RowIndex < 0) return false;
            var e = new GridCutPasteEventArgs(GridRangeInfo.Cell(cc.RowIndex, cc.ColIndex));
            model.RaiseClipboardCopy(e);
            if (e.Handled) return true;
            string text = model[cc.RowIndex, cc.ColIndex].Text;
            if (text.Length > 0) Clipboard.SetText(text);
            return true;
        }
    }

    public class GridCellModelCollection : Dictionary<string, GridCellModelBase>
    {
        public new void Add(string name, GridCellModelBase model) => this[name] = model;
    }

    /// <summary>The grid's data: cell styles (kept per cell here; derived models compute them), sizes, cell models.</summary>
    public class GridModel
    {
        private readonly Dictionary<(int, int), GridStyleInfo> cells = new Dictionary<(int, int), GridStyleInfo>();

        public GridModel()
        {
            RowHeights = new GridModelRowColSizeIndexer(this, 22);
            ColWidths = new GridModelRowColSizeIndexer(this, 80);
            Rows = new GridModelRowColOperations(this);
            Cols = new GridModelRowColOperations(this);
            CutPaste = new GridModelCutPaste(this);
            CellModels = new GridCellModelCollection
            {
                [GridCellTypeName.Static] = new GridStaticCellModel(this),
                [GridCellTypeName.TextBox] = new GridTextBoxCellModel(this),
                [GridCellTypeName.CheckBox] = new GridCheckBoxCellModel(this),
                [GridCellTypeName.ComboBox] = new GridComboBoxCellModel(this),
                [GridCellTypeName.NumericUpDown] = new GridNumericUpDownCellModel(this),
                [GridCellTypeName.Header] = new GridStaticCellModel(this),
            };
        }

        public GridProperties Properties { get; } = new GridProperties();
        public GridModelOptions Options { get; } = new GridModelOptions();
        public GridModelRowColSizeIndexer RowHeights { get; }
        public GridModelRowColSizeIndexer ColWidths { get; }
        public GridModelRowColOperations Rows { get; }
        public GridModelRowColOperations Cols { get; }
        public GridModelCutPaste CutPaste { get; }
        public GridCellModelCollection CellModels { get; }
        public virtual int RowCount { get; set; }
        public virtual int ColCount { get; set; }
        /// <summary>The grid showing this model.</summary>
        public GridControlBase ActiveGridView { get; internal set; }

        public event GridCutPasteEventHandler ClipboardCopy;
        internal void RaiseClipboardCopy(GridCutPasteEventArgs e) => ClipboardCopy?.Invoke(this, e);
        internal event EventHandler SizeChanged;
        internal void OnSizeChanged() => SizeChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>The style of a cell.</summary>
        public GridStyleInfo this[int rowIndex, int colIndex] => GetCellStyle(rowIndex, colIndex);

        protected virtual GridStyleInfo GetCellStyle(int rowIndex, int colIndex)
        {
            if (!cells.TryGetValue((rowIndex, colIndex), out GridStyleInfo st))
                cells[(rowIndex, colIndex)] = st = new GridStyleInfo { CellIdentity = new GridStyleInfoIdentity(rowIndex, colIndex) };
            return st;
        }

        /// <summary>Saves the value an edited cell confirms.</summary>
        public virtual void SaveCellValue(int rowIndex, int colIndex, object value) => GetCellStyle(rowIndex, colIndex).CellValue = value;

        /// <summary>The cell model for a cell type (TextBox when unknown).</summary>
        public GridCellModelBase GetCellModel(string cellType)
            => cellType != null && CellModels.TryGetValue(cellType, out GridCellModelBase m) ? m : CellModels[GridCellTypeName.TextBox];
    }
}

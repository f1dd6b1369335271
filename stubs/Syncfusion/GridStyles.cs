// Plain stand-in for Syncfusion's grid styles (Syncfusion.Grid.Base): paid licence, not served here.
// A style holds only the values set on it; missing values come from the base styles it is merged with.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    public enum GridBackgroundImageMode { Normal, Stretch, StretchKeepAspectRatio, Tile }
    public enum GridBorderStyle { None, Solid, Dotted, Dashed, DashDot, DashDotDot, Flat, Raised, Sunken }
    public enum GridBorderWeight { ExtraThin, Thin, Medium, Thick }
    public enum GridDropDownStyle { Editable, Exclusive, AutoComplete, Resizable }
    public enum GridHorizontalAlignment { Left, Center, Right }
    public enum GridVerticalAlignment { Top, Middle, Bottom }
    public enum GridTextAlign { Default, Left, Right }
    public enum GridResizeCellsReason { MouseDown, MouseMove, MouseUp, DoubleClick, Programmatic }
    public enum GridScrollbarMode { Automatic, Enabled, Disabled, Shared }
    public enum GridSetCurrentCellOptions { None = 0, SetFocus = 1, ScrollInView = 2, BeginEndUpdate = 4 }
    public enum GridShowCurrentCellBorder { AlwaysVisible, HideAlways, WhenGridActive, GrayWhenLostFocus }
    public enum GridShowButtons { Show, ShowCurrentRow, ShowCurrentCell, Hide }

    /// <summary>Names of the cell types a grid knows (keys of its cell models).</summary>
    public static class GridCellTypeName
    {
        public const string Static = "Static";
        public const string TextBox = "TextBox";
        public const string CheckBox = "CheckBox";
        public const string ComboBox = "ComboBox";
        public const string NumericUpDown = "NumericUpDown";
        public const string Header = "Header";
        public const string ColumnHeaderCell = "ColumnHeaderCell";
    }

    public sealed class GridBorder
    {
        public static readonly GridBorder Empty = new GridBorder(GridBorderStyle.None, Color.Empty, GridBorderWeight.Thin);
        public GridBorder(GridBorderStyle style, Color color, GridBorderWeight weight) { Style = style; Color = color; Weight = weight; }
        public GridBorder(GridBorderStyle style, Color color) : this(style, color, GridBorderWeight.Thin) { }
        public GridBorderStyle Style { get; }
        public Color Color { get; }
        public GridBorderWeight Weight { get; }
        public int Width => Style == GridBorderStyle.None ? 0 : (int)Weight < 2 ? 1 : (int)Weight;
        public bool IsEmpty => Style == GridBorderStyle.None;

        /// <summary>Draws this border as a line between two points.</summary>
        public void Draw(Graphics g, Point a, Point b)
        {
            if (IsEmpty || Color.IsEmpty) return;
            using (var pen = new Pen(Color, Width))
            {
                if (Style == GridBorderStyle.DashDot) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                else if (Style == GridBorderStyle.Dashed) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                else if (Style == GridBorderStyle.Dotted) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                else if (Style == GridBorderStyle.DashDotDot) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                g.DrawLine(pen, a, b);
            }
        }
    }

    public sealed class GridBordersInfo
    {
        public static GridBordersInfo Default => new GridBordersInfo();
        public GridBorder Left { get; set; }
        public GridBorder Right { get; set; }
        public GridBorder Top { get; set; }
        public GridBorder Bottom { get; set; }
        public GridBorder All { set { Left = Right = Top = Bottom = value; } }
        internal void MergeFrom(GridBordersInfo b)
        {
            if (b == null) return;
            Left = Left ?? b.Left; Right = Right ?? b.Right; Top = Top ?? b.Top; Bottom = Bottom ?? b.Bottom;
        }
        internal GridBordersInfo Clone() => new GridBordersInfo { Left = Left, Right = Right, Top = Top, Bottom = Bottom };
    }

    public sealed class GridFontInfo
    {
        public GridFontInfo() { }
        public GridFontInfo(Font font) { Facename = font.Name; Size = font.Size; Bold = font.Bold; Italic = font.Italic; Underline = font.Underline; }
        public string Facename { get; set; }
        public float Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public GridFontInfo Clone() => (GridFontInfo)MemberwiseClone();
        /// <summary>Angle of the text in degrees.</summary>
        public int Orientation { get; set; }
        public Font GdipFont
        {
            get
            {
                FontStyle st = (Bold ? FontStyle.Bold : 0) | (Italic ? FontStyle.Italic : 0) | (Underline ? FontStyle.Underline : 0);
                return new Font(Facename ?? Control.DefaultFont.Name, Size > 0 ? Size : Control.DefaultFont.Size, st);
            }
        }
    }

    public sealed class GridNumericUpDownCellInfo
    {
        public GridNumericUpDownCellInfo() { }
        public GridNumericUpDownCellInfo(int minimum, int maximum, int startValue, int step, bool wrapValue)
        { Minimum = minimum; Maximum = maximum; StartValue = startValue; Step = step; WrapValue = wrapValue; }
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int StartValue { get; set; }
        public int Step { get; set; } = 1;
        public bool WrapValue { get; set; }
    }

    public sealed class GridStyleInfoIdentity
    {
        public GridStyleInfoIdentity(int rowIndex, int colIndex) { RowIndex = rowIndex; ColIndex = colIndex; }
        public int RowIndex { get; }
        public int ColIndex { get; }
    }

    /// <summary>The look and content of a cell: only the values set are held; the rest come from base styles.</summary>
    public class GridStyleInfo
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        protected T Get<T>(string name, T fallback = default(T)) => values.TryGetValue(name, out object v) ? (T)v : fallback;
        protected void Set(string name, object value) => values[name] = value;
        public bool HasValue(string name) => values.ContainsKey(name);

        /// <summary>Takes from <paramref name="baseStyle"/> every value not set here.</summary>
        public void MergeBase(GridStyleInfo baseStyle)
        {
            if (baseStyle == null) return;
            foreach (var kv in baseStyle.values)
                if (kv.Key == "Borders") Borders.MergeFrom((GridBordersInfo)kv.Value);
                else if (!values.ContainsKey(kv.Key)) values[kv.Key] = kv.Value is GridFontInfo f ? f.Clone() : kv.Value;
        }

        public GridStyleInfoIdentity CellIdentity { get; set; }
        public string CellType { get => Get("CellType", GridCellTypeName.TextBox); set => Set("CellType", value); }
        public object CellValue { get => Get<object>("CellValue"); set => Set("CellValue", value); }
        public string Text { get => CellValue == null || CellValue == DBNull.Value ? string.Empty : Convert.ToString(CellValue); set => CellValue = value; }
        /// <summary>
        /// In this stub FormattedText is only Text, with no formatting applied. In Syncfusion it is
        /// the cell value formatted with the style's format settings.
        /// </summary>
        public string FormattedText => Text;
        public object Tag { get => Get<object>("Tag"); set => Set("Tag", value); }
        public StringCollection ChoiceList { get => Get<StringCollection>("ChoiceList"); set => Set("ChoiceList", value); }
        public GridDropDownStyle DropDownStyle { get => Get("DropDownStyle", GridDropDownStyle.Editable); set => Set("DropDownStyle", value); }
        public GridHorizontalAlignment HorizontalAlignment { get => Get("HorizontalAlignment", GridHorizontalAlignment.Left); set => Set("HorizontalAlignment", value); }
        public GridVerticalAlignment VerticalAlignment { get => Get("VerticalAlignment", GridVerticalAlignment.Middle); set => Set("VerticalAlignment", value); }
        public GridTextAlign TextAlign { get => Get("TextAlign", GridTextAlign.Default); set => Set("TextAlign", value); }
        public bool WrapText { get => Get("WrapText", true); set => Set("WrapText", value); }
        public StringTrimming Trimming { get => Get("Trimming", StringTrimming.Character); set => Set("Trimming", value); }
        public HotkeyPrefix HotkeyPrefix { get => Get("HotkeyPrefix", HotkeyPrefix.None); set => Set("HotkeyPrefix", value); }
        public RightToLeft RightToLeft { get => Get("RightToLeft", RightToLeft.No); set => Set("RightToLeft", value); }
        public bool ReadOnly { get => Get("ReadOnly", false); set => Set("ReadOnly", value); }
        public bool Enabled { get => Get("Enabled", true); set => Set("Enabled", value); }
        public bool Clickable { get => Get("Clickable", true); set => Set("Clickable", value); }
        public GridShowButtons ShowButtons { get => Get("ShowButtons", GridShowButtons.Show); set => Set("ShowButtons", value); }
        public Color BackColor { get => Get("BackColor", Color.Empty); set => Set("BackColor", value); }
        public Color TextColor { get => Get("TextColor", SystemColors.WindowText); set => Set("TextColor", value); }
        public BrushInfo Interior { get => Get("Interior", BrushInfo.Empty); set => Set("Interior", value); }
        public Image BackgroundImage { get => Get<Image>("BackgroundImage"); set => Set("BackgroundImage", value); }
        public GridBackgroundImageMode BackgroundImageMode { get => Get("BackgroundImageMode", GridBackgroundImageMode.Normal); set => Set("BackgroundImageMode", value); }
        public GridNumericUpDownCellInfo NumericUpDown { get => Get<GridNumericUpDownCellInfo>("NumericUpDown"); set => Set("NumericUpDown", value); }
        public GridNumericUpDownCellInfo ReadOnlyNumericUpDown => NumericUpDown ?? new GridNumericUpDownCellInfo();
        public GridFontInfo Font
        {
            get { if (!values.TryGetValue("Font", out object f)) values["Font"] = f = new GridFontInfo(Control.DefaultFont); return (GridFontInfo)f; }
            set => Set("Font", value);
        }
        public GridFontInfo ReadOnlyFont => Get<GridFontInfo>("Font") ?? new GridFontInfo(Control.DefaultFont);
        public Font GdipFont => ReadOnlyFont.GdipFont;
        public GridBordersInfo Borders
        {
            get { if (!values.TryGetValue("Borders", out object b)) values["Borders"] = b = new GridBordersInfo(); return (GridBordersInfo)b; }
            set => Set("Borders", value?.Clone() ?? new GridBordersInfo());
        }
    }

    /// <summary>A range of cells: one cell, whole rows or whole columns.</summary>
    public sealed class GridRangeInfo
    {
        private GridRangeInfo(int top, int left, int bottom, int right, bool rows, bool cols)
        { Top = top; Left = left; Bottom = bottom; Right = right; IsRows = rows; IsCols = cols; }
        public int Top { get; }
        public int Left { get; }
        public int Bottom { get; }
        public int Right { get; }
        public bool IsRows { get; }
        public bool IsCols { get; }
        public static GridRangeInfo Cell(int row, int col) => new GridRangeInfo(row, col, row, col, false, false);
        public static GridRangeInfo Row(int row) => Rows(row, row);
        public static GridRangeInfo Rows(int top, int bottom) => new GridRangeInfo(top, 0, bottom, int.MaxValue, true, false);
        public static GridRangeInfo Col(int col) => Cols(col, col);
        public static GridRangeInfo Cols(int left, int right) => new GridRangeInfo(0, left, int.MaxValue, right, false, true);
        public bool Contains(int row, int col) => row >= Top && row <= Bottom && col >= Left && col <= Right;
    }

    public static class GridUtil
    {
        public static Rectangle CenterInRect(Rectangle rect, Size size)
            => new Rectangle(rect.X + (rect.Width - size.Width) / 2, rect.Y + (rect.Height - size.Height) / 2, size.Width, size.Height);
        public static StringAlignment ConvertToStringAlignment(GridHorizontalAlignment a)
            => a == GridHorizontalAlignment.Center ? StringAlignment.Center : a == GridHorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
        public static StringAlignment ConvertToStringAlignment(GridVerticalAlignment a)
            => a == GridVerticalAlignment.Middle ? StringAlignment.Center : a == GridVerticalAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
        /// <summary>Draws a raised 3-D frame: light top and left edges, dark bottom and right edges.</summary>
        public static void Draw3dFrame(Graphics g, int x0, int y0, int x1, int y1, int width, Color topLeftColor, Color bottomRightColor)
        {
            using (var light = new Pen(topLeftColor)) using (var dark = new Pen(bottomRightColor))
                for (int i = 0; i < width; i++)
                {
                    g.DrawLine(light, x0 + i, y0 + i, x1 - i, y0 + i);
                    g.DrawLine(light, x0 + i, y0 + i, x0 + i, y1 - i);
                    g.DrawLine(dark, x1 - i, y0 + i, x1 - i, y1 - i);
                    g.DrawLine(dark, x0 + i, y1 - i, x1 - i, y1 - i);
                }
        }
        public static bool IsEmpty(object value) => value == null || value == DBNull.Value || (value is string s && s.Length == 0);
        public static void OffsetLeft(ref Rectangle rect, int offset) { rect.X += offset; rect.Width -= offset; }
    }
}

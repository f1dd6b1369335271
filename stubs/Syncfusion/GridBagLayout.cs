// Plain stand-in for Syncfusion's grid-bag layout manager (Syncfusion.Shared.Base, Syncfusion.Windows.Forms.Tools):
// paid licence, not served here. GridBagLayout lays out the child controls of its ContainerControl in a grid of
// cells: each control takes the cells its GridBagConstraints name (GridPosX/Y, CellSpanX/Y), a column or row is as
// wide or high as the preferred sizes of its controls (their minimum sizes when the preferred ones do not fit), and
// the space left is shared among the columns and rows by their WeightX/WeightY (centred when no weight is given);
// a control fills its cells as its Fill says, else sits at its Anchor, inside its Insets.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum FillType { None, Horizontal, Vertical, Both }
    public enum AnchorTypes { Center, North, NorthEast, East, SouthEast, South, SouthWest, West, NorthWest }

    /// <summary>Where a control stands in a <see cref="GridBagLayout"/>.</summary>
    [TypeConverter(typeof(GridBagConstraintsConverter))]
    public class GridBagConstraints
    {
        /// <summary>GridPosX/GridPosY value placing a control right after the control laid out before it.</summary>
        public const int RELATIVE = -1;

        public int GridPosX { get; set; } = RELATIVE;
        public int GridPosY { get; set; } = RELATIVE;
        public int CellSpanX { get; set; } = 1;
        public int CellSpanY { get; set; } = 1;
        public double WeightX { get; set; }
        public double WeightY { get; set; }
        public FillType Fill { get; set; } = FillType.None;
        public AnchorTypes Anchor { get; set; } = AnchorTypes.Center;
        public Padding Insets { get; set; } = Padding.Empty;
    }

    /// <summary>Reads constraints written as "GridPosX=1; GridPosY=0; WeightX=1; Fill=Horizontal; Insets=2, 2, 2, 2"
    /// (the form the .resx files hold); omitted keys keep their defaults.</summary>
    public class GridBagConstraintsConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string text)) return base.ConvertFrom(context, culture, value);
            var c = new GridBagConstraints();
            foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split(new[] { '=' }, 2);
                string key = kv[0].Trim(), val = kv.Length > 1 ? kv[1].Trim() : string.Empty;
                switch (key)
                {
                    case "GridPosX": c.GridPosX = int.Parse(val, CultureInfo.InvariantCulture); break;
                    case "GridPosY": c.GridPosY = int.Parse(val, CultureInfo.InvariantCulture); break;
                    case "CellSpanX": c.CellSpanX = int.Parse(val, CultureInfo.InvariantCulture); break;
                    case "CellSpanY": c.CellSpanY = int.Parse(val, CultureInfo.InvariantCulture); break;
                    case "WeightX": c.WeightX = double.Parse(val, CultureInfo.InvariantCulture); break;
                    case "WeightY": c.WeightY = double.Parse(val, CultureInfo.InvariantCulture); break;
                    case "Fill": c.Fill = (FillType)Enum.Parse(typeof(FillType), val); break;
                    case "Anchor": c.Anchor = (AnchorTypes)Enum.Parse(typeof(AnchorTypes), val); break;
                    case "Insets":
                        int[] n = val.Split(',').Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                        c.Insets = new Padding(n[0], n[1], n[2], n[3]);
                        break;
                    default: throw new FormatException("Unknown GridBagConstraints key: " + key);
                }
            }
            return c;
        }
    }

    /// <summary>Lays out the child controls of <see cref="ContainerControl"/> by their <see cref="GridBagConstraints"/>.</summary>
    public class GridBagLayout : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, GridBagConstraints> constraints = new Dictionary<Control, GridBagConstraints>();
        private readonly Dictionary<Control, Size> minimumSizes = new Dictionary<Control, Size>();
        private readonly Dictionary<Control, Size> preferredSizes = new Dictionary<Control, Size>();
        private Control containerControl;
        private bool initializing;

        public GridBagLayout() { }
        public GridBagLayout(IContainer container) { container?.Add(this); }

        /// <summary>The control whose child controls are laid out (each time it lays itself out).</summary>
        public Control ContainerControl
        {
            get => containerControl;
            set
            {
                if (containerControl != null) containerControl.Layout -= OnContainerLayout;
                containerControl = value;
                if (containerControl != null) containerControl.Layout += OnContainerLayout;
                Relayout();
            }
        }

        public void SetConstraints(Control control, GridBagConstraints value) { constraints[control] = value; Relayout(); }
        public GridBagConstraints GetConstraints(Control control)
            => constraints.TryGetValue(control, out GridBagConstraints c) ? c : new GridBagConstraints();

        /// <summary>The smallest size the control is given when the preferred sizes do not fit.</summary>
        public void SetMinimumSize(Control control, Size value) { minimumSizes[control] = value; Relayout(); }
        public Size GetMinimumSize(Control control) => minimumSizes.TryGetValue(control, out Size s) ? s : control.MinimumSize;

        /// <summary>The size the control is given when there is room (else its own preferred size).</summary>
        public void SetPreferredSize(Control control, Size value) { preferredSizes[control] = value; Relayout(); }
        public Size GetPreferredSize(Control control) => preferredSizes.TryGetValue(control, out Size s) ? s : control.PreferredSize;

        /// <summary>Layout is held from BeginInit until EndInit.</summary>
        public void BeginInit() => initializing = true;
        public void EndInit() { initializing = false; Relayout(); }

        private void Relayout() { if (!initializing && containerControl != null) containerControl.PerformLayout(); }

        private void OnContainerLayout(object sender, LayoutEventArgs e) { if (!initializing) LayoutContainer(); }

        private class Item
        {
            public Control Control;
            public GridBagConstraints C;
            public int X, Y, SpanX, SpanY;
            public Size Min, Pref;
        }

        /// <summary>Places the container's visible child controls in their cells.</summary>
        public void LayoutContainer()
        {
            if (containerControl == null) return;
            var items = new List<Item>();
            int lastX = -1, lastY = 0, lastSpan = 1;
            foreach (Control control in containerControl.Controls)
            {
                if (!control.Visible && containerControl.Visible) continue;
                GridBagConstraints c = GetConstraints(control);
                int y = c.GridPosY >= 0 ? c.GridPosY : lastY;
                int x = c.GridPosX >= 0 ? c.GridPosX : (y == lastY ? lastX + lastSpan : 0);
                Size pad = new Size(c.Insets.Horizontal, c.Insets.Vertical);
                items.Add(new Item
                {
                    Control = control, C = c, X = x, Y = y, SpanX = Math.Max(1, c.CellSpanX), SpanY = Math.Max(1, c.CellSpanY),
                    Min = GetMinimumSize(control) + pad, Pref = GetPreferredSize(control) + pad
                });
                lastX = x; lastY = y; lastSpan = Math.Max(1, c.CellSpanX);
            }
            if (items.Count == 0) return;

            Rectangle area = containerControl.DisplayRectangle;
            int cols = items.Max(i => i.X + i.SpanX), rows = items.Max(i => i.Y + i.SpanY);
            int[] widths = Sizes(items, cols, area.Width, i => i.X, i => i.SpanX, i => i.Min.Width, i => i.Pref.Width, i => i.C.WeightX, out int offsetX);
            int[] heights = Sizes(items, rows, area.Height, i => i.Y, i => i.SpanY, i => i.Min.Height, i => i.Pref.Height, i => i.C.WeightY, out int offsetY);

            foreach (Item i in items)
            {
                int cellX = area.X + offsetX + widths.Take(i.X).Sum(), cellY = area.Y + offsetY + heights.Take(i.Y).Sum();
                var cell = new Rectangle(cellX, cellY, widths.Skip(i.X).Take(i.SpanX).Sum(), heights.Skip(i.Y).Take(i.SpanY).Sum());
                Padding ins = i.C.Insets;
                cell = new Rectangle(cell.X + ins.Left, cell.Y + ins.Top, Math.Max(0, cell.Width - ins.Horizontal), Math.Max(0, cell.Height - ins.Vertical));
                Size size = i.Pref - new Size(ins.Horizontal, ins.Vertical);
                int w = i.C.Fill == FillType.Horizontal || i.C.Fill == FillType.Both ? cell.Width : Math.Min(size.Width, cell.Width);
                int h = i.C.Fill == FillType.Vertical || i.C.Fill == FillType.Both ? cell.Height : Math.Min(size.Height, cell.Height);
                AnchorTypes a = i.C.Anchor;
                int x = a == AnchorTypes.West || a == AnchorTypes.NorthWest || a == AnchorTypes.SouthWest ? cell.X
                    : a == AnchorTypes.East || a == AnchorTypes.NorthEast || a == AnchorTypes.SouthEast ? cell.Right - w
                    : cell.X + (cell.Width - w) / 2;
                int y = a == AnchorTypes.North || a == AnchorTypes.NorthWest || a == AnchorTypes.NorthEast ? cell.Y
                    : a == AnchorTypes.South || a == AnchorTypes.SouthWest || a == AnchorTypes.SouthEast ? cell.Bottom - h
                    : cell.Y + (cell.Height - h) / 2;
                i.Control.Bounds = new Rectangle(x, y, w, h);
            }
        }

        /// <summary>The widths of the columns (or heights of the rows): preferred sizes if they fit, else minimum
        /// sizes; the room left shared by weight, or the grid centred (offset) when no line has a weight.</summary>
        private static int[] Sizes(List<Item> items, int count, int room, Func<Item, int> pos, Func<Item, int> span,
            Func<Item, int> min, Func<Item, int> pref, Func<Item, double> weight, out int offset)
        {
            double[] weights = new double[count];
            foreach (Item i in items.OrderBy(span))
            {
                int last = pos(i) + span(i) - 1;
                double had = 0;
                for (int k = pos(i); k <= last; k++) had += weights[k];
                if (weight(i) > had) weights[last] += weight(i) - had;
            }
            int[] sizes = Lines(items, count, pref, pos, span, weights);
            if (sizes.Sum() > room) sizes = Lines(items, count, min, pos, span, weights);
            int extra = room - sizes.Sum();
            double total = weights.Sum();
            offset = 0;
            if (extra > 0 && total > 0)
            {
                int given = 0, lastWeighted = Array.FindLastIndex(weights, w => w > 0);
                for (int k = 0; k <= lastWeighted; k++)
                    if (weights[k] > 0)
                    {
                        int add = k == lastWeighted ? extra - given : (int)(extra * weights[k] / total);
                        sizes[k] += add;
                        given += add;
                    }
            }
            else if (extra > 0) offset = extra / 2;
            return sizes;
        }

        /// <summary>Each line as large as the largest control standing in it alone; a control spanning several lines
        /// adds what it lacks to the weighted (else the last) of them.</summary>
        private static int[] Lines(List<Item> items, int count, Func<Item, int> size, Func<Item, int> pos, Func<Item, int> span, double[] weights)
        {
            int[] lines = new int[count];
            foreach (Item i in items.Where(i => span(i) == 1)) lines[pos(i)] = Math.Max(lines[pos(i)], size(i));
            foreach (Item i in items.Where(i => span(i) > 1))
            {
                int have = 0, last = pos(i) + span(i) - 1, target = last;
                for (int k = pos(i); k <= last; k++) { have += lines[k]; if (weights[k] > 0) target = k; }
                if (size(i) > have) lines[target] += size(i) - have;
            }
            return lines;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && containerControl != null) containerControl.Layout -= OnContainerLayout;
            base.Dispose(disposing);
        }
    }
}

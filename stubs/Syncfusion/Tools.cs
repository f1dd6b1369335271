// Plain stand-in for Syncfusion's Windows Forms tools (Syncfusion.Tools.Windows): paid licence, not served here.
// TreeViewAdv draws its nodes (expand glyph, left images, text, right images), selects (one or several nodes),
// expands and collapses them and raises its events; TabControlAdv is a tab control of TabPageAdv pages;
// ButtonAdv (Syncfusion.Windows.Forms), ComboBoxAdv and SplitContainerAdv are the Windows Forms controls with
// the extra members called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum TreeSelectionMode { Single, MultiSelectSameLevel, MultiSelectAll }
    public enum TreeViewAdvAction { Unknown, ByMouse, ByKeyboard, Collapse, Expand }

    public class TreeViewAdvNodeEventArgs : EventArgs
    {
        public TreeViewAdvNodeEventArgs(TreeNodeAdv node) { Node = node; }
        public TreeNodeAdv Node { get; }
    }
    public delegate void TreeViewAdvNodeEventHandler(object sender, TreeViewAdvNodeEventArgs e);

    public class TreeViewAdvCancelableNodeEventArgs : CancelEventArgs
    {
        public TreeViewAdvCancelableNodeEventArgs(TreeNodeAdv node) { Node = node; }
        public TreeNodeAdv Node { get; }
    }
    public delegate void TreeViewAdvCancelableNodeEventHandler(object sender, TreeViewAdvCancelableNodeEventArgs e);

    public class TreeViewAdvCancelableSelectionEventArgs : CancelEventArgs
    {
        public TreeViewAdvCancelableSelectionEventArgs(TreeNodeAdv[] selectedNodes, TreeViewAdvAction action)
        { SelectedNodes = new SelectedNodesCollection(); SelectedNodes.AddRange(selectedNodes); Action = action; }
        /// <summary>The nodes that will be selected.</summary>
        public SelectedNodesCollection SelectedNodes { get; }
        public TreeViewAdvAction Action { get; }
    }
    public delegate void TreeNodeAdvBeforeSelectEventHandler(object sender, TreeViewAdvCancelableSelectionEventArgs e);

    public class TreeNodeAdvPaintEventArgs : EventArgs
    {
        public TreeNodeAdvPaintEventArgs(Graphics graphics, TreeNodeAdv node, Rectangle bounds, bool selected, Color foreColor)
        { Graphics = graphics; Node = node; Bounds = bounds; Selected = selected; ForeColor = foreColor; }
        public Graphics Graphics { get; }
        public TreeNodeAdv Node { get; }
        public Rectangle Bounds { get; }
        public bool Selected { get; }
        public Color ForeColor { get; set; }
        /// <summary>Set by a handler that painted the node itself.</summary>
        public bool Handled { get; set; }
    }
    public delegate void TreeNodeAdvPaintEventHandler(object sender, TreeNodeAdvPaintEventArgs e);

    public class TreeNodeAdvStyleInfo
    {
        public bool EnsureDefaultOptionedChild { get; set; }
    }

    public class StyleNamePair
    {
        public StyleNamePair(string name, TreeNodeAdvStyleInfo style) { Name = name; Style = style; }
        public string Name { get; }
        public TreeNodeAdvStyleInfo Style { get; }
    }

    public class TreeNodeAdvCollection : IEnumerable
    {
        private readonly List<TreeNodeAdv> nodes = new List<TreeNodeAdv>();
        private readonly TreeNodeAdv owner;
        internal TreeNodeAdvCollection(TreeNodeAdv owner) { this.owner = owner; }
        public int Count => nodes.Count;
        public TreeNodeAdv this[int index] => nodes[index];
        public int Add(TreeNodeAdv node) { Insert(nodes.Count, node); return nodes.Count - 1; }
        public void AddRange(TreeNodeAdv[] range) { foreach (var n in range) Add(n); }
        public void Insert(int index, TreeNodeAdv node)
        {
            node.Parent?.Nodes.Remove(node);
            nodes.Insert(index, node);
            node.Parent = owner;
            owner.TreeView?.OnNodesChanged();
        }
        public void Remove(TreeNodeAdv node)
        {
            TreeViewAdv tv = owner.TreeView;
            if (!nodes.Remove(node)) return;
            node.Parent = null;
            tv?.OnNodeRemoved(node);
        }
        public void RemoveAt(int index) => Remove(nodes[index]);
        public void Clear() { foreach (var n in nodes.ToList()) Remove(n); }
        public bool Contains(TreeNodeAdv node) => nodes.Contains(node);
        public int IndexOf(TreeNodeAdv node) => nodes.IndexOf(node);
        public IEnumerator GetEnumerator() => nodes.ToList().GetEnumerator();
    }

    public class TreeNodeAdv
    {
        private bool expanded;
        private int height;
        private string text = string.Empty;

        public TreeNodeAdv() { Nodes = new TreeNodeAdvCollection(this); }
        public TreeNodeAdv(string text) : this() { Text = text; }

        internal TreeViewAdv OwnerTree { get; set; }
        public TreeNodeAdvCollection Nodes { get; }
        public TreeNodeAdv Parent { get; internal set; }
        public TreeViewAdv TreeView => Parent == null ? OwnerTree : Parent.TreeView;
        public TreeNodeAdv FirstNode => Nodes.Count > 0 ? Nodes[0] : null;
        public bool HasChildren => Nodes.Count > 0;
        public string Text { get => text; set { text = value ?? string.Empty; TreeView?.Invalidate(); } }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public Font Font { get; set; }
        public Color TextColor { get; set; } = Color.Empty;
        public BrushInfo Background { get; set; } = BrushInfo.Empty;
        public int Height { get => height > 0 ? height : TreeView?.DefaultNodeHeight ?? 18; set { height = value; TreeView?.OnNodesChanged(); } }
        public int[] LeftImageIndices { get; set; } = new int[0];
        public int[] RightImageIndices { get; set; } = new int[0];
        public void ResetLeftImageIndices() => LeftImageIndices = new int[0];
        public void ResetRightImageIndices() => RightImageIndices = new int[0];
        public bool IsSelected => TreeView != null && TreeView.SelectedNodes.Contains(this);
        public int Level => Parent == null || Parent.Parent == null && Parent.OwnerTree != null ? 0 : Parent.Level + 1;

        /// <summary>Shows or hides the child nodes (the tree's Before/After Expand/Collapse events are raised).</summary>
        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value) return;
                TreeViewAdv tv = TreeView;
                if (tv != null && !tv.RaiseBeforeExpandCollapse(this, value)) return;
                expanded = value;
                tv?.RaiseAfterExpandCollapse(this, value);
            }
        }
        public void Expand() => Expanded = true;
        public void Collapse() => Expanded = false;
        public override string ToString() => Text;
    }

    public class SelectedNodesCollection : IEnumerable
    {
        private readonly List<TreeNodeAdv> nodes = new List<TreeNodeAdv>();
        public int Count => nodes.Count;
        public TreeNodeAdv this[int index] => nodes[index];
        public void Add(TreeNodeAdv node) { if (!nodes.Contains(node)) nodes.Add(node); }
        public void AddRange(IEnumerable<TreeNodeAdv> range) { foreach (var n in range) Add(n); }
        public bool Contains(TreeNodeAdv node) => nodes.Contains(node);
        public void Remove(TreeNodeAdv node) => nodes.Remove(node);
        public void Clear() => nodes.Clear();
        public TreeNodeAdv[] ToArray() => nodes.ToArray();
        public IEnumerator GetEnumerator() => nodes.ToList().GetEnumerator();
    }

    /// <summary>A tree of <see cref="TreeNodeAdv"/> nodes drawn by the control itself.</summary>
    public class TreeViewAdv : Control, ISupportInitialize
    {
        private TreeNodeAdv activeNode;
        private int scroll;
        private readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private Point dragStart = Point.Empty;
        private TreeNodeAdv pressed;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Root = new TreeNodeAdv { OwnerTree = this };
            Controls.Add(vScroll);
            vScroll.ValueChanged += (s, e) => { scroll = vScroll.Value; Invalidate(); };
        }

        /// <summary>Layout is held from BeginInit until EndInit.</summary>
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();

        public TreeNodeAdv Root { get; }
        public TreeNodeAdvCollection Nodes => Root.Nodes;
        public SelectedNodesCollection SelectedNodes { get; } = new SelectedNodesCollection();
        public TreeSelectionMode SelectionMode { get; set; } = TreeSelectionMode.Single;
        public ImageList LeftImageList { get; set; }
        public ImageList RightImageList { get; set; }
        public bool FullRowSelect { get; set; }
        public bool OwnerDrawNodes { get; set; }
        public bool KeepDragCapturePoint { get; set; }
        public AccelerateScrollingBehavior AccelerateScrolling { get; set; }
        public BrushInfo SelectedNodeBackground { get; set; } = new BrushInfo(SystemColors.Highlight);
        public BrushInfo InactiveSelectedNodeBackground { get; set; } = new BrushInfo(SystemColors.ControlLight);
        public Color BorderColor { get; set; } = SystemColors.ControlDark;
        public BorderStyle BorderStyle { get; set; } = BorderStyle.Fixed3D;
        public List<StyleNamePair> BaseStylePairs { get; } = new List<StyleNamePair>();
        /// <summary>
        /// HelpTextControl and ToolTipControl are hidden labels that nothing in this stub ever
        /// fills or shows. Syncfusion's TreeViewAdv uses its help-text and tool-tip controls to
        /// display a node's help text and tool tips.
        /// </summary>
        public Label HelpTextControl { get; } = new Label { Visible = false };
        public Label ToolTipControl { get; } = new Label { Visible = false };
        /// <summary>Height of a node whose own height is not set.</summary>
        public int ItemHeight { get; set; }
        internal int DefaultNodeHeight => ItemHeight > 0 ? ItemHeight : Font.Height + 4;

        public event TreeViewAdvCancelableNodeEventHandler BeforeExpand;
        public event TreeViewAdvCancelableNodeEventHandler BeforeCollapse;
        public event TreeViewAdvNodeEventHandler AfterExpand;
        public event TreeViewAdvNodeEventHandler AfterCollapse;
        public event TreeNodeAdvBeforeSelectEventHandler BeforeSelect;
        public event EventHandler AfterSelect;
        public event TreeNodeAdvPaintEventHandler BeforeNodePaint;
        public event ItemDragEventHandler ItemDrag;

        /// <summary>The node with the focus (the last selected).</summary>
        public TreeNodeAdv ActiveNode { get => activeNode; set { activeNode = value; Invalidate(); } }

        /// <summary>The selected node (the first when several are).</summary>
        public TreeNodeAdv SelectedNode
        {
            get => SelectedNodes.Count > 0 ? SelectedNodes[0] : null;
            set => SetSelectedNode(value == null ? new ArrayList() : new ArrayList { value }, SelectedNodes, TreeViewAdvAction.Unknown, true, true);
        }

        /// <summary>Selects <paramref name="nodes"/> instead of <paramref name="oldSelection"/>, unless a BeforeSelect handler cancels.</summary>
        protected bool SetSelectedNode(ArrayList nodes, SelectedNodesCollection oldSelection, TreeViewAdvAction action, bool raiseEvents, bool clearOld)
        {
            TreeNodeAdv[] newNodes = nodes.Cast<TreeNodeAdv>().ToArray();
            if (raiseEvents)
            {
                var e = new TreeViewAdvCancelableSelectionEventArgs(newNodes, action);
                BeforeSelect?.Invoke(this, e);
                if (e.Cancel) return false;
            }
            if (clearOld) SelectedNodes.Clear();
            SelectedNodes.AddRange(newNodes);
            if (newNodes.Length > 0) activeNode = newNodes[newNodes.Length - 1];
            Invalidate();
            if (raiseEvents) AfterSelect?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal bool RaiseBeforeExpandCollapse(TreeNodeAdv node, bool expand)
        {
            var e = new TreeViewAdvCancelableNodeEventArgs(node);
            (expand ? BeforeExpand : BeforeCollapse)?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void RaiseAfterExpandCollapse(TreeNodeAdv node, bool expand)
        {
            (expand ? AfterExpand : AfterCollapse)?.Invoke(this, new TreeViewAdvNodeEventArgs(node));
            OnNodesChanged();
        }

        internal void OnNodesChanged() { UpdateScroll(); Invalidate(); }

        internal void OnNodeRemoved(TreeNodeAdv node)
        {
            foreach (TreeNodeAdv n in SelectedNodes) if (n == node || IsDescendant(n, node)) SelectedNodes.Remove(n);
            if (activeNode != null && (activeNode == node || IsDescendant(activeNode, node))) activeNode = null;
            OnNodesChanged();
        }

        private static bool IsDescendant(TreeNodeAdv n, TreeNodeAdv ancestor)
        {
            for (TreeNodeAdv p = n.Parent; p != null; p = p.Parent) if (p == ancestor) return true;
            return false;
        }

        /// <summary>The nodes shown, in order (children of expanded nodes), with their depth.</summary>
        private List<(TreeNodeAdv node, int level)> VisibleNodes()
        {
            var list = new List<(TreeNodeAdv, int)>();
            void Walk(TreeNodeAdv parent, int level)
            {
                foreach (TreeNodeAdv n in parent.Nodes) { list.Add((n, level)); if (n.Expanded) Walk(n, level + 1); }
            }
            Walk(Root, 0);
            return list;
        }

        private Rectangle NodeBounds(List<(TreeNodeAdv node, int level)> rows, int index)
        {
            int y = -scroll;
            for (int i = 0; i < index; i++) y += rows[i].node.Height;
            return new Rectangle(0, y, ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0), rows[index].node.Height);
        }

        /// <summary>The node at a point (null if none).</summary>
        public TreeNodeAdv GetNodeAtPoint(Point pt, bool includeExpander, bool includeImages)
        {
            var rows = VisibleNodes();
            int y = -scroll;
            foreach (var (node, _) in rows) { if (pt.Y >= y && pt.Y < y + node.Height) return node; y += node.Height; }
            return null;
        }
        public TreeNodeAdv GetNodeAtPoint(Point pt) => GetNodeAtPoint(pt, true, true);

        /// <summary>Expands the node's parents and scrolls it into view.</summary>
        public void EnsureVisible(TreeNodeAdv node)
        {
            for (TreeNodeAdv p = node.Parent; p != null && p != Root; p = p.Parent) p.Expanded = true;
            var rows = VisibleNodes();
            int i = rows.FindIndex(r => r.node == node);
            if (i < 0) return;
            Rectangle b = NodeBounds(rows, i);
            if (b.Top < 0) scroll += b.Top;
            else if (b.Bottom > ClientSize.Height) scroll += b.Bottom - ClientSize.Height;
            UpdateScroll();
            Invalidate();
        }

        private void UpdateScroll()
        {
            int total = VisibleNodes().Sum(r => r.node.Height);
            vScroll.Visible = total > ClientSize.Height;
            if (vScroll.Visible) { vScroll.Maximum = total; vScroll.LargeChange = Math.Max(1, ClientSize.Height); scroll = Math.Max(0, Math.Min(scroll, total - ClientSize.Height)); vScroll.Value = Math.Min(scroll, vScroll.Maximum); }
            else scroll = 0;
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateScroll(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            var rows = VisibleNodes();
            int indent = 16;
            for (int i = 0; i < rows.Count; i++)
            {
                var (node, level) = rows[i];
                Rectangle row = NodeBounds(rows, i);
                if (row.Bottom < 0) continue;
                if (row.Top > ClientSize.Height) break;
                int x = 2 + level * indent;
                if (node.HasChildren)
                {
                    var glyph = new Rectangle(x + 3, row.Top + (row.Height - 9) / 2, 9, 9);
                    g.DrawRectangle(SystemPens.ControlDark, glyph);
                    g.DrawLine(SystemPens.ControlText, glyph.Left + 2, glyph.Top + 4, glyph.Right - 2, glyph.Top + 4);
                    if (!node.Expanded) g.DrawLine(SystemPens.ControlText, glyph.Left + 4, glyph.Top + 2, glyph.Left + 4, glyph.Bottom - 2);
                }
                x += indent;
                x = DrawImages(g, LeftImageList, node.LeftImageIndices, x, row);
                Font font = node.Font ?? Font;
                Size textSize = TextRenderer.MeasureText(node.Text, font);
                var textRect = new Rectangle(x, row.Top, FullRowSelect ? row.Right - x : textSize.Width + 4, row.Height);
                bool selected = node.IsSelected;
                Color fore = !node.Enabled ? SystemColors.GrayText : selected && Focused ? SystemColors.HighlightText : node.TextColor.IsEmpty ? ForeColor : node.TextColor;
                var pe = new TreeNodeAdvPaintEventArgs(g, node, textRect, selected, fore);
                BeforeNodePaint?.Invoke(this, pe);
                if (!pe.Handled)
                {
                    if (selected) (Focused ? SelectedNodeBackground : InactiveSelectedNodeBackground).Fill(g, textRect);
                    else node.Background?.Fill(g, textRect);
                    TextRenderer.DrawText(g, node.Text, font, textRect, pe.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
                }
                DrawImages(g, RightImageList, node.RightImageIndices, textRect.Right + 2, row);
            }
            if (BorderStyle != BorderStyle.None) ControlPaint.DrawBorder(g, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
        }

        private static int DrawImages(Graphics g, ImageList list, int[] indices, int x, Rectangle row)
        {
            if (list == null || indices == null) return x;
            foreach (int i in indices)
                if (i >= 0 && i < list.Images.Count)
                {
                    g.DrawImage(list.Images[i], x, row.Top + (row.Height - list.ImageSize.Height) / 2, list.ImageSize.Width, list.ImageSize.Height);
                    x += list.ImageSize.Width + 2;
                }
            return x;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var rows = VisibleNodes();
            int i = rows.FindIndex(r => NodeBounds(rows, rows.IndexOf(r)).Contains(new Point(0, e.Y)));
            if (i < 0) return;
            var (node, level) = rows[i];
            int glyphX = 2 + level * 16;
            if (node.HasChildren && e.X >= glyphX && e.X < glyphX + 16) { node.Expanded = !node.Expanded; return; }
            pressed = node;
            dragStart = e.Location;
            if (!node.Enabled) return;
            if (e.Button == MouseButtons.Right && node.IsSelected) return;
            bool multi = SelectionMode != TreeSelectionMode.Single && (ModifierKeys & Keys.Control) != 0
                && (SelectionMode == TreeSelectionMode.MultiSelectAll || SelectedNodes.Count == 0 || SelectedNodes[0].Parent == node.Parent);
            if (multi)
            {
                var list = new ArrayList(SelectedNodes.ToArray());
                if (node.IsSelected) list.Remove(node); else list.Add(node);
                SetSelectedNode(list, SelectedNodes, TreeViewAdvAction.ByMouse, true, true);
            }
            else if (!(node.IsSelected && SelectedNodes.Count == 1))
                SetSelectedNode(new ArrayList { node }, SelectedNodes, TreeViewAdvAction.ByMouse, true, true);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (pressed != null && e.Button != MouseButtons.None && (Math.Abs(e.X - dragStart.X) > 4 || Math.Abs(e.Y - dragStart.Y) > 4))
            {
                TreeNodeAdv node = pressed;
                pressed = null;
                ItemDrag?.Invoke(this, new ItemDragEventArgs(e.Button, node));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); pressed = null; }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            TreeNodeAdv node = GetNodeAtPoint(e.Location);
            if (node != null && node.HasChildren) node.Expanded = !node.Expanded;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!vScroll.Visible) return;
            vScroll.Value = Math.Max(0, Math.Min(vScroll.Maximum - vScroll.LargeChange + 1, vScroll.Value - e.Delta / 120 * DefaultNodeHeight * 3));
        }

        protected override bool IsInputKey(Keys keyData)
            => (keyData & Keys.KeyCode) is Keys.Up or Keys.Down or Keys.Left or Keys.Right || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            var rows = VisibleNodes();
            int i = rows.FindIndex(r => r.node == (activeNode ?? SelectedNode));
            TreeNodeAdv target = null;
            switch (e.KeyCode)
            {
                case Keys.Up: if (i > 0) target = rows[i - 1].node; break;
                case Keys.Down: if (i < rows.Count - 1) target = rows[i + 1].node; break;
                case Keys.Left: if (i >= 0) { if (rows[i].node.Expanded) rows[i].node.Expanded = false; else if (rows[i].node.Parent != Root) target = rows[i].node.Parent; } break;
                case Keys.Right: if (i >= 0 && rows[i].node.HasChildren) rows[i].node.Expanded = true; break;
                default: return;
            }
            if (target != null && SetSelectedNode(new ArrayList { target }, SelectedNodes, TreeViewAdvAction.ByKeyboard, true, true)) EnsureVisible(target);
            e.Handled = true;
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); OnNodesChanged(); }
    }

    /// <summary>A tab control whose pages are <see cref="TabPageAdv"/>.</summary>
    public class TabControlAdv : TabControl, ISupportInitialize
    {
        /// <summary>Layout is held from BeginInit until EndInit.</summary>
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();
        /// <summary>
        /// In this stub, ThemesEnabled, ActiveTabColor, TabPanelBackColor, FixedSingleBorderColor
        /// and BorderStyle are only stored, and the tabs are drawn by the plain Windows Forms
        /// TabControl. Syncfusion's TabControlAdv paints its tabs, panel and border with these
        /// values.
        /// </summary>
        public bool ThemesEnabled { get; set; }
        public Color ActiveTabColor { get; set; }
        public Color TabPanelBackColor { get; set; }
        public Color FixedSingleBorderColor { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public new TabPageAdv SelectedTab { get => base.SelectedTab as TabPageAdv; set => base.SelectedTab = value; }
    }

    public class TabPageAdv : TabPage
    {
        public TabPageAdv() { }
        public TabPageAdv(string text) : base(text) { }
        /// <summary>
        /// ThemesEnabled is only stored here and changes nothing in how the page is drawn, unlike
        /// Syncfusion's TabPageAdv, which uses it to switch themed drawing.
        /// </summary>
        public bool ThemesEnabled { get; set; }
    }

    /// <summary>
    /// ComboBoxAdv adds nothing to the Windows Forms ComboBox in this stub, so it draws and behaves
    /// as a standard combo box. Syncfusion's ComboBoxAdv is a separately drawn control with its own
    /// styling members.
    /// </summary>
    public class ComboBoxAdv : ComboBox { }

    /// <summary>A split container whose splitter grip is drawn with the given brushes.</summary>
    public class SplitContainerAdv : SplitContainer
    {
        /// <summary>
        /// The grip brushes are stored and never read. The splitter is drawn by the plain
        /// SplitContainer, unlike Syncfusion's SplitContainerAdv, which paints its grip with
        /// GripDark, GripLight and HotGripDark.
        /// </summary>
        public BrushInfo GripDark { get; set; }
        public BrushInfo GripLight { get; set; }
        public BrushInfo HotGripDark { get; set; }
    }
}

namespace Syncfusion.Windows.Forms
{
    public enum ButtonAdvBorderStyle { None, FixedSingle, Fixed3D }

    [Flags]
    public enum ButtonAdvState { Default = 1, MouseOver = 2, Pressed = 4, Disabled = 8 }

    /// <summary>A button that can stay pressed (its State) and be drawn flat or with a single border.</summary>
    public class ButtonAdv : Button
    {
        private ButtonAdvState state = ButtonAdvState.Default;
        private ButtonAdvBorderStyle borderStyleAdv = ButtonAdvBorderStyle.Fixed3D;

        /// <summary>
        /// Appearance, UseVisualStyle and ComboEditBackColor are only stored here and are not used
        /// in OnPaint. Syncfusion's ButtonAdv draws itself according to its Appearance and visual
        /// style settings.
        /// </summary>
        public ButtonAppearance Appearance { get; set; }
        public bool UseVisualStyle { get; set; }
        public Color ComboEditBackColor { get; set; }
        public ButtonAdvState State { get => state; set { state = value; Invalidate(); } }
        public ButtonAdvBorderStyle BorderStyleAdv
        {
            get => borderStyleAdv;
            set { borderStyleAdv = value; FlatStyle = value == ButtonAdvBorderStyle.Fixed3D ? FlatStyle.Standard : FlatStyle.Flat; FlatAppearance.BorderSize = value == ButtonAdvBorderStyle.None ? 0 : 1; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only the Pressed flag changes the drawing: a sunken 3D border is drawn over the
            // standard button. MouseOver and Disabled have no effect unless the caller sets them,
            // whereas Syncfusion's ButtonAdv updates and draws its state itself.
            if ((state & ButtonAdvState.Pressed) != 0) ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
        }
    }
}

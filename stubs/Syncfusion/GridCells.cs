// Plain stand-in for Syncfusion's grid cell models, renderers and cell buttons (Syncfusion.Grid.Base): paid
// licence, not served here. A cell model makes the renderer that draws a cell of its type, lays out its
// buttons and edits it (a text box, a check box, a drop-down list) for the grid showing it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    [Serializable]
    public abstract class GridCellModelBase : IDisposable
    {
        private readonly Dictionary<GridControlBase, GridCellRendererBase> renderers = new Dictionary<GridControlBase, GridCellRendererBase>();

        protected GridCellModelBase(GridModel grid) { Model = grid; }
        protected GridCellModelBase(SerializationInfo info, StreamingContext context) { }

        public GridModel Model { get; }
        /// <summary>Size of the button bar (its width is taken by the cell's buttons).</summary>
        public Size ButtonBarSize { get; set; } = new Size(16, 16);

        public abstract GridCellRendererBase CreateRenderer(GridControlBase control);

        /// <summary>The renderer of this cell type for a grid (made once).</summary>
        public GridCellRendererBase GetRenderer(GridControlBase control)
        {
            if (!renderers.TryGetValue(control, out GridCellRendererBase r)) renderers[control] = r = CreateRenderer(control);
            return r;
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) foreach (var r in renderers.Values) r.Dispose();
            renderers.Clear();
        }
    }

    [Serializable]
    public class GridStaticCellModel : GridCellModelBase
    {
        public GridStaticCellModel(GridModel grid) : base(grid) { }
        protected GridStaticCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public override GridCellRendererBase CreateRenderer(GridControlBase control) => new GridStaticCellRenderer(control, this);
    }

    [Serializable]
    public class GridTextBoxCellModel : GridCellModelBase
    {
        public GridTextBoxCellModel(GridModel grid) : base(grid) { }
        protected GridTextBoxCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public override GridCellRendererBase CreateRenderer(GridControlBase control) => new GridTextBoxCellRenderer(control, this);
    }

    [Serializable]
    public class GridComboBoxCellModel : GridTextBoxCellModel
    {
        public GridComboBoxCellModel(GridModel grid) : base(grid) { }
        protected GridComboBoxCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public override GridCellRendererBase CreateRenderer(GridControlBase control) => new GridComboBoxCellRenderer(control, this);
    }

    [Serializable]
    public class GridNumericUpDownCellModel : GridTextBoxCellModel
    {
        public GridNumericUpDownCellModel(GridModel grid) : base(grid) { }
        protected GridNumericUpDownCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>Letters may be typed (else only digits).</summary>
        public bool AcceptAlphaKeys { get; set; }
        /// <summary>
        /// In this stub a numeric up-down cell is edited by the plain text box renderer, so it has
        /// no up and down buttons, nothing steps its value, and AcceptAlphaKeys is read nowhere;
        /// Syncfusion's numeric up-down model makes its own renderer with up and down buttons that
        /// change the number.
        /// </summary>
        public override GridCellRendererBase CreateRenderer(GridControlBase control) => new GridTextBoxCellRenderer(control, this);
    }

    [Serializable]
    public class GridCheckBoxCellModel : GridCellModelBase
    {
        public GridCheckBoxCellModel(GridModel grid) : base(grid) { }
        protected GridCheckBoxCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public override GridCellRendererBase CreateRenderer(GridControlBase control) => new GridCheckBoxCellRenderer(control, this);
    }

    /// <summary>Draws cells of one type in one grid and handles the mouse and keys for the current cell.</summary>
    public abstract class GridCellRendererBase : IDisposable
    {
        private readonly List<GridCellButton> buttons = new List<GridCellButton>();

        protected GridCellRendererBase(GridControlBase grid, GridCellModelBase cellModel) { Grid = grid; Model = cellModel; }

        public GridControlBase Grid { get; }
        public GridCellModelBase Model { get; }
        /// <summary>The editing control shown in the current cell (none for read-only cell types).</summary>
        public Control Control { get; protected set; }
        public GridCurrentCell CurrentCell => Grid.CurrentCell;
        public GridStyleInfo CurrentStyle { get; internal set; }
        public int RowIndex { get; private set; } = -1;
        public int ColIndex { get; private set; } = -1;
        public bool IsEditing => CurrentCell.IsEditing && CurrentCell.Renderer == this;
        public IList<GridCellButton> Buttons => buttons;

        public void AddButton(GridCellButton button) => buttons.Add(button);

        /// <summary>Called when a cell of this type becomes the current cell.</summary>
        internal void Initialize(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex; ColIndex = colIndex;
            CurrentStyle = Grid.Model[rowIndex, colIndex];
            OnInitialize(rowIndex, colIndex);
        }
        protected virtual void OnInitialize(int rowIndex, int colIndex) { }
        internal void Deactivate() { OnDeactivated(); RowIndex = ColIndex = -1; }
        protected virtual void OnDeactivated() { }

        internal void BeginEdit() => OnBeginEdit();
        protected virtual void OnBeginEdit() { }
        /// <summary>Ends editing; returns false if the value is refused (the cell stays in editing).</summary>
        internal virtual bool EndEdit(bool save) => true;
        internal void KeyPress(KeyPressEventArgs e) => OnKeyPress(e);
        protected virtual void OnKeyPress(KeyPressEventArgs e) { }

        public virtual bool ProcessMouseWheel(MouseEventArgs e) => false;
        internal void MouseDown(int r, int c, MouseEventArgs e) => OnMouseDown(r, c, e);
        internal void MouseUp(int r, int c, MouseEventArgs e) => OnMouseUp(r, c, e);
        internal void MouseHover(int r, int c, MouseEventArgs e) => OnMouseHover(r, c, e);
        internal void MouseHoverEnter(int r, int c) => OnMouseHoverEnter(r, c);
        internal void MouseHoverLeave(int r, int c) => OnMouseHoverLeave(r, c, EventArgs.Empty);
        protected virtual void OnMouseDown(int rowIndex, int colIndex, MouseEventArgs e) { }
        protected virtual void OnMouseUp(int rowIndex, int colIndex, MouseEventArgs e) { if (e.Clicks < 2) RaiseClick(rowIndex, colIndex, e); }
        protected virtual void OnMouseHover(int rowIndex, int colIndex, MouseEventArgs e) { }
        protected virtual void OnMouseHoverEnter(int rowIndex, int colIndex) { }
        protected virtual void OnMouseHoverLeave(int rowIndex, int colIndex, EventArgs e) { }

        /// <summary>Raises the grid's CellClick for the cell.</summary>
        protected bool RaiseClick(int rowIndex, int colIndex, MouseEventArgs e) => Grid.RaiseCellClick(rowIndex, colIndex, e);

        internal void ButtonClicked(int r, int c, int button) => OnButtonClicked(r, c, button);
        /// <summary>A cell button was clicked: raises the grid's CellButtonClicked.</summary>
        protected virtual void OnButtonClicked(int rowIndex, int colIndex, int button)
            => Grid.RaiseCellButtonClicked(rowIndex, colIndex, button, button >= 0 && button < buttons.Count ? buttons[button] : null);

        protected virtual bool OnQueryShowButtons(int rowIndex, int colIndex, GridStyleInfo style)
            => buttons.Count > 0 && style.ShowButtons != GridShowButtons.Hide
               && (style.ShowButtons == GridShowButtons.Show || (CurrentCell.RowIndex == rowIndex && (style.ShowButtons == GridShowButtons.ShowCurrentRow || CurrentCell.ColIndex == colIndex)));

        /// <summary>Places the buttons (filling <paramref name="buttonsBounds"/>) and returns the text area.</summary>
        protected virtual Rectangle OnLayout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
        {
            if (!OnQueryShowButtons(rowIndex, colIndex, style)) return innerBounds;
            int w = Model.ButtonBarSize.Width;
            for (int i = buttonsBounds.Length - 1; i >= 0; i--)
            {
                buttonsBounds[i] = new Rectangle(innerBounds.Right - w, innerBounds.Top, w, innerBounds.Height);
                innerBounds.Width -= w;
            }
            return innerBounds;
        }

        /// <summary>Lays out the cell: sets each button's bounds and returns the text area.</summary>
        internal Rectangle Layout(int rowIndex, int colIndex, GridStyleInfo style, Rectangle cellBounds)
        {
            var bounds = new Rectangle[buttons.Count];
            Rectangle inner = Rectangle.Inflate(cellBounds, -1, -1);
            inner = OnLayout(rowIndex, colIndex, style, inner, bounds);
            for (int i = 0; i < buttons.Count; i++) buttons[i].Bounds = bounds[i];
            return inner;
        }

        /// <summary>Draws the cell: background, content, buttons, borders.</summary>
        internal void Draw(Graphics g, Rectangle cellBounds, int rowIndex, int colIndex, GridStyleInfo style)
        {
            DrawCellAppearance(g, cellBounds, style);
            Rectangle inner = Layout(rowIndex, colIndex, style, cellBounds);
            OnDraw(g, inner, rowIndex, colIndex, style);
            bool active = CurrentCell.RowIndex == rowIndex && CurrentCell.ColIndex == colIndex;
            foreach (GridCellButton b in buttons)
                if (!b.Bounds.IsEmpty) b.Draw(g, rowIndex, colIndex, active, style);
        }

        /// <summary>Fills the cell's background.</summary>
        protected virtual void DrawCellAppearance(Graphics g, Rectangle rect, GridStyleInfo style)
        {
            if (!style.Interior.IsEmpty) style.Interior.Fill(g, rect);
            else if (!style.BackColor.IsEmpty) using (var b = new SolidBrush(style.BackColor)) g.FillRectangle(b, rect);
            Image img = style.BackgroundImage;
            if (img == null) return;
            switch (style.BackgroundImageMode)
            {
                case GridBackgroundImageMode.Stretch: g.DrawImage(img, rect); break;
                case GridBackgroundImageMode.StretchKeepAspectRatio:
                    float k = Math.Min((float)rect.Width / img.Width, (float)rect.Height / img.Height);
                    var size = new Size((int)(img.Width * k), (int)(img.Height * k));
                    g.DrawImage(img, GridUtil.CenterInRect(rect, size)); break;
                case GridBackgroundImageMode.Tile: using (var tb = new TextureBrush(img)) g.FillRectangle(tb, rect); break;
                default: g.DrawImage(img, rect.Location); break;
            }
        }

        /// <summary>Draws the cell's text (the text the grid's DrawCellDisplayText handlers leave).</summary>
        protected virtual void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            string text = Grid.RaiseDrawCellDisplayText(rowIndex, colIndex, style, style.FormattedText, clientRectangle);
            if (string.IsNullOrEmpty(text) || (IsEditing && RowIndex == rowIndex && ColIndex == colIndex && Control != null && Control.Visible)) return;
            using (var f = new StringFormat())
            using (var b = new SolidBrush(style.Enabled ? style.TextColor : SystemColors.GrayText))
            {
                f.Alignment = GridUtil.ConvertToStringAlignment(style.HorizontalAlignment);
                f.LineAlignment = GridUtil.ConvertToStringAlignment(style.VerticalAlignment);
                f.Trimming = style.Trimming;
                f.HotkeyPrefix = style.HotkeyPrefix;
                if (!style.WrapText) f.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, style.GdipFont, b, clientRectangle, f);
            }
        }

        /// <summary>The button at a point of the cell, or -1.</summary>
        internal int HitButton(Point p)
        {
            for (int i = 0; i < buttons.Count; i++) if (buttons[i].Bounds.Contains(p)) return i;
            return -1;
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { if (disposing) Control?.Dispose(); }
    }

    public class GridStaticCellRenderer : GridCellRendererBase
    {
        public GridStaticCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }
    }

    /// <summary>Edits the cell in a text box: the typed text is checked by ValidateString and saved when the edit ends.</summary>
    public class GridTextBoxCellRenderer : GridTextBoxCellRendererBase
    {
        public GridTextBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }
        public new TextBox Control => TextBox;
    }

    /// <summary>The text box editing shared by text box, numeric and combo box cells.</summary>
    public abstract class GridTextBoxCellRendererBase : GridStaticCellRenderer
    {
        private readonly TextBox textBox = new TextBox { BorderStyle = BorderStyle.None, Visible = false };
        private bool settingText;

        protected GridTextBoxCellRendererBase(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel)
        {
            base.Control = textBox;
            textBox.TextChanged += (s, e) => { if (!settingText && IsEditing) { CurrentCell.NotifyChanging(); CurrentCell.NotifyChanged(); } };
            textBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { CurrentCell.EndEdit(); e.Handled = e.SuppressKeyPress = true; }
                else if (e.KeyCode == Keys.Escape) { CurrentCell.CancelEdit(); e.Handled = e.SuppressKeyPress = true; }
            };
            textBox.KeyPress += (s, e) => OnKeyPress(e);
            textBox.Leave += (s, e) => { if (IsEditing) CurrentCell.EndEdit(); };
        }

        internal TextBox TextBox => textBox;
        /// <summary>The text in the editing control.</summary>
        public string ControlText { get => textBox.Text; set { settingText = true; textBox.Text = value ?? string.Empty; settingText = false; } }
        public string TextBoxText { get => textBox.Text; set => textBox.Text = value ?? string.Empty; }
        public bool IsReadOnly() => CurrentStyle == null || CurrentStyle.ReadOnly || !CurrentStyle.Enabled;

        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            ControlText = CurrentStyle.Text;
            textBox.ReadOnly = IsReadOnly();
        }

        protected override void OnBeginEdit()
        {
            if (textBox.Parent != Grid) Grid.Controls.Add(textBox);
            Rectangle cell = Grid.GetCellBounds(RowIndex, ColIndex);
            Rectangle inner = Layout(RowIndex, ColIndex, CurrentStyle, cell);
            textBox.Font = CurrentStyle.GdipFont;
            textBox.TextAlign = CurrentStyle.HorizontalAlignment == GridHorizontalAlignment.Right ? HorizontalAlignment.Right
                : CurrentStyle.HorizontalAlignment == GridHorizontalAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            textBox.Bounds = new Rectangle(inner.X, inner.Y + Math.Max(0, (inner.Height - textBox.PreferredHeight) / 2), inner.Width, Math.Min(inner.Height, textBox.PreferredHeight));
            textBox.Visible = true;
            textBox.Focus();
            textBox.SelectAll();
        }

        /// <summary>True if the text may be saved.</summary>
        public virtual bool ValidateString(string text) => true;

        internal override bool EndEdit(bool save)
        {
            if (save && !IsReadOnly())
            {
                if (!ValidateString(textBox.Text)) return false;
                Grid.Model.SaveCellValue(RowIndex, ColIndex, textBox.Text);
            }
            textBox.Visible = false;
            return true;
        }

    }

    /// <summary>A text box cell with a drop-down list of the style's ChoiceList.</summary>
    public class GridComboBoxCellRenderer : GridTextBoxCellRendererBase
    {
        private GridCellComboBoxButton dropDownButton;

        public GridComboBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel)
        {
            DropDownButton = new GridCellComboBoxButton(this);
        }

        public GridCellComboBoxButton DropDownButton
        {
            get => dropDownButton;
            set { if (dropDownButton != null) Buttons.Remove(dropDownButton); dropDownButton = value; if (value != null) AddButton(value); }
        }

        /// <summary>
        /// In this stub the drop-down button opens a context menu holding one item per ChoiceList
        /// entry, and picking an item writes that text, raises the change events and ends the edit;
        /// Syncfusion's combo box cell instead drops down a list box under the cell.
        /// </summary>
        protected override void OnButtonClicked(int rowIndex, int colIndex, int button)
        {
            base.OnButtonClicked(rowIndex, colIndex, button);
            if (button < 0 || Buttons[button] != dropDownButton || IsReadOnly()) return;
            if (!CurrentCell.IsEditing) CurrentCell.BeginEdit();
            var menu = new ContextMenuStrip();
            if (CurrentStyle.ChoiceList != null)
                foreach (string choice in CurrentStyle.ChoiceList)
                {
                    string value = choice;
                    menu.Items.Add(value, null, (s, e) => { ControlText = value; CurrentCell.NotifyChanging(); CurrentCell.NotifyChanged(); CurrentCell.EndEdit(); });
                }
            Rectangle cell = Grid.GetCellBounds(rowIndex, colIndex);
            menu.Show(Grid, new Point(cell.Left, cell.Bottom));
        }
    }

    /// <summary>Draws a check box; clicking it toggles the value and saves it.</summary>
    public class GridCheckBoxCellRenderer : GridCellRendererBase
    {
        private bool mouseDownOnChecker;

        public GridCheckBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }

        /// <summary>The square of the check box in the cell.</summary>
        protected Rectangle GetCachedCheckerBounds(int rowIndex, int colIndex)
            => GridUtil.CenterInRect(Rectangle.Inflate(Grid.GetCellBounds(rowIndex, colIndex), -1, -1), new Size(13, 13));

        internal static bool IsChecked(object value)
            => value is bool b ? b : bool.TryParse(Convert.ToString(value), out bool p) ? p : Convert.ToString(value) == "1";

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            Rectangle box = GridUtil.CenterInRect(clientRectangle, new Size(13, 13));
            ControlPaint.DrawCheckBox(g, box, (IsChecked(style.CellValue) ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat
                | (style.Enabled && !style.ReadOnly ? 0 : ButtonState.Inactive));
        }

        protected override void OnMouseDown(int rowIndex, int colIndex, MouseEventArgs e)
            => mouseDownOnChecker = GetCachedCheckerBounds(rowIndex, colIndex).Contains(e.Location);

        protected override void OnMouseUp(int rowIndex, int colIndex, MouseEventArgs e)
        {
            if (mouseDownOnChecker && GetCachedCheckerBounds(rowIndex, colIndex).Contains(e.Location)) OnClickedCheckBox();
            mouseDownOnChecker = false;
            if (e.Clicks < 2) RaiseClick(rowIndex, colIndex, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!e.Handled && e.KeyChar == ' ') { OnClickedCheckBox(); e.Handled = true; }
        }

        /// <summary>Toggles the current cell's value, saves it and raises the grid's CheckBoxClick.</summary>
        protected virtual void OnClickedCheckBox()
        {
            if (CurrentStyle == null || CurrentStyle.ReadOnly || !CurrentStyle.Enabled) return;
            bool value = !IsChecked(Grid.Model[RowIndex, ColIndex].CellValue);
            Grid.Model.SaveCellValue(RowIndex, ColIndex, value);
            CurrentStyle = Grid.Model[RowIndex, ColIndex];
            Grid.RaiseCheckBoxClick(RowIndex, ColIndex);
            Grid.InvalidateRange(GridRangeInfo.Cell(RowIndex, ColIndex));
        }

        /// <summary>Limits the renderer to the cell (ends any mouse capture of the check box).</summary>
        protected void SetCellScope(int rowIndex, int colIndex, bool scope) { if (!scope) mouseDownOnChecker = false; }

    }

    /// <summary>A button drawn in a cell.</summary>
    public class GridCellButton
    {
        public GridCellButton(GridCellRendererBase control) { Owner = control; }
        public GridCellRendererBase Owner { get; }
        public GridControlBase Grid => Owner.Grid;
        public Rectangle Bounds { get; set; }

        public bool IsHovering(int rowIndex, int colIndex) => Grid.IsButtonHovering(this, rowIndex, colIndex);
        public bool IsMouseDown(int rowIndex, int colIndex) => Grid.IsButtonMouseDown(this, rowIndex, colIndex);

        public virtual void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
            ButtonState state = IsMouseDown(rowIndex, colIndex) ? ButtonState.Pushed : ButtonState.Normal;
            if (!style.Enabled) state |= ButtonState.Inactive;
            DrawButton(g, Bounds, state, style);
        }

        public virtual void DrawButton(Graphics g, Rectangle rect, ButtonState buttonState, GridStyleInfo style)
            => ControlPaint.DrawButton(g, rect, buttonState);
    }

    public class GridCellComboBoxButton : GridCellButton
    {
        public GridCellComboBoxButton(GridCellRendererBase control) : base(control) { }
        public override void DrawButton(Graphics g, Rectangle rect, ButtonState buttonState, GridStyleInfo style)
            => ControlPaint.DrawComboButton(g, rect, buttonState);
    }

    public class GridCellUpDownButton : GridCellButton
    {
        public GridCellUpDownButton(GridCellRendererBase control, ScrollButton button) : base(control) { Button = button; }
        public ScrollButton Button { get; }
        public override void DrawButton(Graphics g, Rectangle rect, ButtonState buttonState, GridStyleInfo style)
            => ControlPaint.DrawScrollButton(g, rect, Button, buttonState);
    }
}

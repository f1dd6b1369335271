/*
 * Shows one parameter as a label, a value control and a unit, laid left to right. Setting Value
 * records the value as the shown one. A user edit (Enter, leaving the control or committing a
 * combo box pick) raises ValueEdited only when the control's text differs from that value, and
 * RestoreShownValue puts it back. Changing ValueControlType rebuilds the value control and keeps
 * its text and enabled state. Resizing, handle creation and changes of width, unit or label
 * visibility run LayoutParts again to place the parts.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DtmCommonShared.Common;

namespace DtmCommonPanels.Common
{
    /// <summary>
    /// A parameter as a panel shows it: its label, its value in the control its value control type names, and its unit
    /// </summary>
    public class DtmParameterUserControl : UserControl
    {
        /// <summary>
        /// AutoSize is off so that the bounds LayoutParts sets are the label's size and are not
        /// overridden by its text.
        /// </summary>
        private readonly Label titleLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label unitLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolTip toolTip = new ToolTip();
        private Control valueControl;
        private ValueControlType valueControlType;
        private Collection<string> enumItems = new Collection<string>();
        /// <summary>
        /// Widths in pixels; LayoutParts truncates them to int.
        /// </summary>
        private float labelWidth = 150;
        private float valueControlWidth = 100;
        private ContentAlignment valueLabelContentAlignment = ContentAlignment.MiddleLeft;
        private bool valueControlReadOnly;
        private bool hideLongLabel;
        /// <summary>
        /// The value last set through Value. OnValueEdited compares the control's text against it,
        /// and RestoreShownValue shows it again.
        /// </summary>
        private string shownValue;

        /// <summary>
        /// The user validated another value than the one shown (Enter, leaving the control or choosing an item)
        /// </summary>
        public event System.EventHandler ValueEdited;

        public DtmParameterUserControl()
        {
            ValidateChars = new Regex(@"[\/\\%&<>'""*?|:$\-`~,#^+‘“]");
            Controls.Add(titleLabel);
            Controls.Add(unitLabel);
            // Creates the first value control, a text box; Value, WTooltipText and
            // ValueControlEnabled read valueControl and need it to exist.
            ValueControlType = ValueControlType.TextBox;
        }

        public string LinkedParameterName { get; set; }

        public string LinkedParameterFullPath { get; set; }

        public LinkParameterType LinkParameterType { get; set; }

        public string GroupName { get; set; }

        public string MaxValue { get; set; }

        public string MinValue { get; set; }

        public bool CreatedDynamically { get; set; }

        public bool IsAcceptDiscard { get; set; }

        public bool HideModifySymbol { get; set; }

        public bool ShowHelpSymbol { get; set; }

        public bool ShowParameter { get; set; }

        /// <summary>
        /// Typed characters matching ValidateChars are refused when set
        /// </summary>
        public bool ExcludeSpecialChars { get; set; }

        /// <summary>
        /// The special characters refused when ExcludeSpecialChars is set
        /// </summary>
        public Regex ValidateChars { get; set; }

        /// <summary>
        /// The warning shown for the parameter (a warning level of the panel's model)
        /// </summary>
        public object Warning { get; set; }

        public ValueControlType ValueControlType
        {
            get { return valueControlType; }
            set
            {
                valueControlType = value;
                // Each set, even to the same type, disposes the value control and builds a new
                // one.
                CreateValueControl();
            }
        }

        public string Value
        {
            // For an edit not yet written back, this is the user's text, not shownValue.
            get { return valueControl.Text; }
            set
            {
                shownValue = value;
                var comboBox = valueControl as ComboBox;
                // A DropDownList shows only its items, so a value not among them is added first.
                // With EnumItems {"Off","On"} and Value "Auto", the items become Off, On, Auto and
                // Auto is selected. A null value clears the selection.
                if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    if (value != null && !comboBox.Items.Contains(value))
                        comboBox.Items.Add(value);
                    comboBox.SelectedItem = value;
                }
                else
                {
                    valueControl.Text = value;
                }
            }
        }

        public string LabelText
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        public string Unit
        {
            get { return unitLabel.Text; }
            set
            {
                unitLabel.Text = value;
                // The layout depends on the unit text: ValueWithRange measures it.
                LayoutParts();
            }
        }

        public string WTooltipText
        {
            get { return toolTip.GetToolTip(valueControl); }
            set { toolTip.SetToolTip(valueControl, value); }
        }

        public Collection<string> EnumItems
        {
            get { return enumItems; }
            set
            {
                // A null list becomes an empty one, so FillEnumItems still runs and empties the
                // combo box.
                enumItems = value ?? new Collection<string>();
                FillEnumItems();
            }
        }

        public float LabelWidth
        {
            get { return labelWidth; }
            set
            {
                labelWidth = value;
                LayoutParts();
            }
        }

        public float ValueControlWidth
        {
            get { return valueControlWidth; }
            set
            {
                valueControlWidth = value;
                LayoutParts();
            }
        }

        public ContentAlignment TitleLabelContentAlignment
        {
            get { return titleLabel.TextAlign; }
            set { titleLabel.TextAlign = value; }
        }

        public ContentAlignment ValueLabelContentAlignment
        {
            get { return valueLabelContentAlignment; }
            set
            {
                valueLabelContentAlignment = value;
                var label = valueControl as Label;
                if (label != null)
                    label.TextAlign = value;
            }
        }

        public bool HideLongLabel
        {
            get { return hideLongLabel; }
            set
            {
                hideLongLabel = value;
                // LayoutParts reads the field, not the label's Visible, and then starts the value
                // control at the left edge.
                titleLabel.Visible = !value;
                LayoutParts();
            }
        }

        public bool VisibleEx
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public bool ValueControlEnabled
        {
            get { return valueControl.Enabled; }
            set { valueControl.Enabled = value; }
        }

        public bool ValueControlReadOly
        {
            get { return valueControlReadOnly; }
            set
            {
                valueControlReadOnly = value;
                // Only a text box takes read-only. The field also passes the setting to text boxes
                // created later.
                var textBox = valueControl as TextBox;
                if (textBox != null)
                    textBox.ReadOnly = value;
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            LayoutParts();
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            LayoutParts();
        }

        private void CreateValueControl()
        {
            // Carried over to the new control. On the first call there is no control, so the new
            // one starts empty and enabled.
            string text = valueControl != null ? valueControl.Text : string.Empty;
            bool enabled = valueControl == null || valueControl.Enabled;
            if (valueControl != null)
            {
                Controls.Remove(valueControl);
                valueControl.Dispose();
            }

            switch (valueControlType)
            {
                case ValueControlType.Label:
                    valueControl = new Label { AutoSize = false, TextAlign = valueLabelContentAlignment };
                    break;
                case ValueControlType.ComboBox:
                case ValueControlType.Combobox_Editable:
                    // ComboBox allows only listed items, and Combobox_Editable lets the user type
                    // a value.
                    var comboBox = new ComboBox { DropDownStyle = valueControlType == ValueControlType.ComboBox ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
                    // Deferred until the event has returned, so the compared text is that of the
                    // committed item.
                    comboBox.SelectionChangeCommitted += (sender, e) => BeginInvoke(new MethodInvoker(OnValueEdited));
                    // Mono raises SelectionChangeCommitted for a pick with the mouse only: a choice made with the keys is taken on Enter or when left
                    comboBox.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) OnValueEdited(); };
                    // Leaving after an edit already written finds no change: the writer restored
                    // the shown value, so ValueEdited is not raised twice.
                    comboBox.Leave += (sender, e) => OnValueEdited();
                    valueControl = comboBox;
                    break;
                case ValueControlType.ValueControlCheckbox:
                    valueControl = new CheckBox();
                    break;
                case ValueControlType.Button:
                    valueControl = new Button();
                    break;
                default:
                    // TextBox, MultiLineTextBox, ValueWithRange and any other type get a text box.
                    // A multiline one takes Enter as a new line, so its edits are taken only when
                    // it is left.
                    var textBox = new TextBox { Multiline = valueControlType == ValueControlType.MultiLineTextBox, AcceptsReturn = valueControlType == ValueControlType.MultiLineTextBox, ReadOnly = valueControlReadOnly };
                    textBox.TextChanged += ValueTextChanged;
                    textBox.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter && !textBox.Multiline) OnValueEdited(); };
                    textBox.Leave += (sender, e) => OnValueEdited();
                    valueControl = textBox;
                    break;
            }

            // Items come before the value, so a DropDownList can select it among them. Setting
            // Value makes the carried text the shown value, so it counts as no edit.
            valueControl.Enabled = enabled;
            Controls.Add(valueControl);
            FillEnumItems();
            Value = text;
            LayoutParts();
        }

        /// <summary>
        /// Shows again the last value the panel gave (a value the user edited was refused)
        /// </summary>
        public void RestoreShownValue()
        {
            // The panel set "10" and the user typed "999" and pressed Enter. After the write, "10"
            // shows again until the presenter sends the value the parameter holds.
            Value = shownValue;
        }

        private void OnValueEdited()
        {
            // A value never set counts as empty, so an empty control left untouched raises
            // nothing.
            if (valueControl.Text != (shownValue ?? string.Empty) && ValueEdited != null)
                ValueEdited(this, System.EventArgs.Empty);
        }

        private void FillEnumItems()
        {
            var comboBox = valueControl as ComboBox;
            if (comboBox != null)
            {
                // This drops any item Value added for a value outside the list.
                comboBox.Items.Clear();
                foreach (string item in enumItems)
                    comboBox.Items.Add(item);
            }
        }

        private void ValueTextChanged(object sender, System.EventArgs e)
        {
            var textBox = (TextBox)sender;
            if (ExcludeSpecialChars && ValidateChars != null && ValidateChars.IsMatch(textBox.Text))
            {
                // Setting Text raises TextChanged again. That second pass finds no match and
                // stops.
                int caret = textBox.SelectionStart;
                string text = textBox.Text;
                textBox.Text = ValidateChars.Replace(text, string.Empty);
                // The caret moves back by the number of characters removed. For "ab#c" with the
                // caret at 3 after typing '#', one character goes and the caret ends at 2.
                textBox.SelectionStart = System.Math.Max(0, caret - (text.Length - textBox.Text.Length));
            }
        }

        private void LayoutParts()
        {
            if (valueControl == null)
                return;

            // The value control's left edge: after the label, or 0 when the label is hidden.
            int left = 0;
            // The label's own state: its Visible is false too while the panel is not shown (a tab page not selected)
            if (!hideLongLabel)
            {
                titleLabel.SetBounds(0, 0, (int)labelWidth, Height);
                left = (int)labelWidth;
            }

            int valueWidth = (int)valueControlWidth;
            // The room left after a 3 px gap, never negative. For a Width of 300, a label of 150
            // and a value of 100, it is 47.
            int unitWidth = System.Math.Max(0, Width - left - valueWidth - 3);
            // A value shown with its range keeps its unit whole: the unit takes its text's width in the control's font, and the
            // value gives up what the room left beside it lacks. Measured on the window's thread only, once it exists.
            if (valueControlType == ValueControlType.ValueWithRange && IsHandleCreated && !InvokeRequired)
            {
                // If the unit needs 60 px where 47 are left, the value shrinks to 87 and the unit
                // takes 60.
                int textWidth = TextRenderer.MeasureText(unitLabel.Text, unitLabel.Font).Width;
                if (textWidth > unitWidth)
                {
                    valueWidth = System.Math.Max(0, valueWidth - (textWidth - unitWidth));
                    unitWidth = textWidth;
                }
            }

            // Only a multiline text box takes the full height. The unit label matches the value
            // control's height.
            valueControl.SetBounds(left, 0, valueWidth, valueControlType == ValueControlType.MultiLineTextBox ? Height : valueControl.Height);
            unitLabel.SetBounds(left + valueWidth + 3, 0, unitWidth, valueControl.Height);
        }
    }
}

namespace DtmCommonShared.Common
{
    /// <summary>
    /// Control showing the value of a parameter. The files name the same control in several ways: the aliases share the value.
    /// </summary>
    public enum ValueControlType
    {
        /// <summary> Text box </summary>
        TextBox,
        Text = TextBox,
        STRING = TextBox,
        EditTextBox = TextBox,

        /// <summary> Read-only label </summary>
        Label,
        LABEL = Label,
        LabelControl = Label,
        Readonly = Label,

        /// <summary> Combo box of the enumerated values </summary>
        ComboBox,
        COMBO_BOX = ComboBox,
        Enumeration = ComboBox,

        /// <summary> Combo box the user can also type in </summary>
        Combobox_Editable,

        /// <summary> Numeric value </summary>
        Numeric,
        NumericTextBox = Numeric,
        ValueControlNumeric = Numeric,
        TEXTBOXEDITNUMERIC = Numeric,

        /// <summary> Numeric up-down </summary>
        NumericUpDown,
        NUMERIC_UPDOWN = NumericUpDown,

        /// <summary> Numeric value shown with its range </summary>
        ValueWithRange,
        Textbox_with_Min_Max = ValueWithRange,

        /// <summary> Multi-line text box </summary>
        MultiLineTextBox,

        /// <summary> IP address </summary>
        IP,
        IPTextBox = IP,
        IpAddressControl = IP,

        /// <summary> Masked text box </summary>
        MaskedTextBox,

        /// <summary> Check box </summary>
        ValueControlCheckbox,

        /// <summary> Button </summary>
        Button,

        /// <summary> Controllable value with its unit label </summary>
        CONTROLLABLE_WITH_UNITS_LABEL,

        /// <summary> Control chosen from the data type of the parameter </summary>
        SMART,
    }
}

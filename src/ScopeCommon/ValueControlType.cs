namespace ScopeCommon
{
    /// <summary>
    /// Control showing a parameter value: a text box for numeric values, a combo box for enumerated values.
    /// The files name the same controls in several ways: the aliases share the value.
    /// </summary>
    public enum ValueControlType
    {
        TextBox = 0,
        TEXTBOX = TextBox,
        Numeric = TextBox,

        ComboBox = 1,
        COMBOBOX = ComboBox,
        Enum = ComboBox
    }
}

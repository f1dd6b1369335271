namespace GUIDeviceLibrary.TopologyPanel.TopologyControl
{
    /// <summary>
    /// The EditControlType enum determines what kind of control is drawn in an editable cell
    /// </summary>
    public enum EditControlType
    {
        /// <summary>
        /// A combobox edit control is drawn in the cell
        /// </summary> 
        ComboBox,

        /// <summary>
        /// A textbox edit control is drawn in the cell
        /// </summary> 
        TextBox,

        /// <summary>
        /// This is a check box arranged similar to a ListControl
        /// </summary> 
        CheckBox,

        /// <summary>
        /// A label edit control is drawn in the cell
        /// </summary> 
        Label
    }
}

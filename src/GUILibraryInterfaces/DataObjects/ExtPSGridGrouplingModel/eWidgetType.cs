namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Widget used to edit a grid cell.
    /// </summary>
    public enum eWidgetType
    {
        TextBox, ComboBox, NumericUpDown
    }
}

namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio combo box: Syncfusion's combo box.
    /// </summary>
    public class PSComboBoxAdv : global::Syncfusion.Windows.Forms.Tools.ComboBoxAdv
    {
    }
}

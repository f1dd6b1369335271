namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio grid-bag layout: Syncfusion's grid-bag layout manager.
    /// </summary>
    public class PSGridBagLayout : global::Syncfusion.Windows.Forms.Tools.GridBagLayout
    {
    }
}

namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio gradient label: Syncfusion's gradient label.
    /// </summary>
    public class PSGradientLabel : global::Syncfusion.Windows.Forms.Tools.GradientLabel
    {
    }
}

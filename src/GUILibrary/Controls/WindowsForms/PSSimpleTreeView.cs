namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio simple tree view: Syncfusion's tree view without the parameters manager links.
    /// </summary>
    public class PSSimpleTreeView : global::Syncfusion.Windows.Forms.Tools.TreeViewAdv
    {
    }
}

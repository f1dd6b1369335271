using System.Windows.Forms;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio table layout.
    /// </summary>
    public class PSTableLayout : TableLayoutPanel
    {
    }
}

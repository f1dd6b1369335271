using System.Windows.Forms;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio group box.
    /// </summary>
    public class PSGroupBox : GroupBox
    {
    }
}

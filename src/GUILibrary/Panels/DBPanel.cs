using System.Windows.Forms;

namespace GUILibrary.Panels
{
    /// <summary>
    /// A double-buffered panel, so that what it holds is drawn without flicker.
    /// </summary>
    public class DBPanel : Panel
    {
        public DBPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}

using System.Windows.Forms;

namespace GUILibraryInterfaces.Architecture
{
    /// <summary>
    /// Shows the contextual help of a control
    /// </summary>
    public interface IHelpManager
    {
        void ShowHelp(Control control, string helpContext);

        bool ShowHelp2(Control control, string helpContext);

        bool ShowHelp3(Control control, string helpContext, out int result);
    }
}

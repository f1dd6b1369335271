using System.Windows.Forms;

namespace GUILibraryInterfaces.BaseClassContainer
{
    /// <summary>
    /// A bar of command controls in a panel; F1 on one of them asks the help of the panel holding the bar
    /// </summary>
    public class CommandBar : Panel
    {
    }
}

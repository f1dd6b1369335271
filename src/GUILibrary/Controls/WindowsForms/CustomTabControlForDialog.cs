using System.Windows.Forms;

namespace GUILibrary.Controls.WindowsForms
{

    /// <summary>
    /// custom tab control
    /// </summary>
    public class CustomTabControlForDialog:TabControl
    {
        /// <summary>
        ///     Overridden
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x10000;  // Turn on WS_EX_CONTROLPARENT
                return cp;
            }
        }
    }
}

/*
 * A Windows Forms Control subclass that adds no behaviour; each constructor passes its arguments
 * unchanged to the matching Control constructor.
 */
using System.Windows.Forms;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Base control of the screens shown by the techno layer
    /// </summary>
    public class ComControl : Control
    {
        public ComControl()
            : base()
        {
        }

        public ComControl(string text)
            : base(text)
        {
        }

        /// <summary>
        /// left, top, width and height set the control's initial bounds, as Control's own
        /// constructor does.
        /// </summary>
        public ComControl(string text, int left, int top, int width, int height)
            : base(text, left, top, width, height)
        {
        }

        public ComControl(Control parent, string text)
            : base(parent, text)
        {
        }

        public ComControl(Control parent, string text, int left, int top, int width, int height)
            : base(parent, text, left, top, width, height)
        {
        }
    }
}

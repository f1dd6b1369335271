using System.Drawing;
using System.Windows.Forms;

namespace GarneVik
{
    /// <summary>
    /// The padding label placed before the devices of a physical view.
    /// </summary>
    public class DiagnosticPhysicalViewLabel : Label
    {
        public DiagnosticPhysicalViewLabel()
        {
            this.AutoSize = false;
            this.Size = new Size(10, 160);
        }
    }
}

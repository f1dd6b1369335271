using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;

namespace HMIDeviceLibrary.DeviceView
{
    /// <summary>
    /// The toolbars area of the device view (panel DeviceView.ToolBarsPanel): a tool strip, handed by the devices the
    /// Bin folder (functional property ABSOLUTE_BIN_PATH) and the id of their extra-data parameters manager
    /// (EXTRADATA_PM_ID).
    /// </summary>
    public class ToolBarsPanel : FunctionalPanel
    {
        public ToolBarsPanel()
        {
            ToolStrip toolStrip = new ToolStrip { Name = "toolStrip", Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
            this.Controls.Add(toolStrip);
            this.Size = new Size(300, 30);
        }
    }
}

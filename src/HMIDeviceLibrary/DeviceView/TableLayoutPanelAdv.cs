using System.Windows.Forms;

namespace HMIDeviceLibrary.DeviceView
{
    /// <summary>
    /// The table layout of the device view's tabs panel: a table layout panel drawn double-buffered, so the tab
    /// pages it hosts do not flicker while they are resized.
    /// </summary>
    public class TableLayoutPanelAdv : TableLayoutPanel
    {
        public TableLayoutPanelAdv()
        {
            this.DoubleBuffered = true;
        }
    }
}

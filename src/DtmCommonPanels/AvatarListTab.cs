using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;

namespace DtmCommonPanels
{
    /// <summary>
    /// The avatar list view of a tab whose business presenter is an avatar list view presenter (Settings, EnergyMonitor,
    /// Diagnostics): the avatars of the devices registered to the device view on the left, the panel of the selected avatar's
    /// link on the right.
    /// </summary>
    public class AvatarListTab : AvatarListView
    {
        private readonly SplitContainer avatarPanelHost;

        public AvatarListTab()
        {
            // Wide enough for the avatars' column before the tab is laid out: a splitter distance beyond the host's width is cut to it.
            Size = new Size(1081, 738);
            avatarPanelHost = new SplitContainer
            {
                Name = "avatarPanelHost",
                Dock = DockStyle.Fill,
                FixedPanel = FixedPanel.Panel1,
                BackColor = Color.FromArgb(247, 247, 247)
            };
            avatarListViewLayoutPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                WrapContents = false,
                FlowDirection = FlowDirection.TopDown,
                AutoScroll = true
            };
            avatarPanelHost.Panel1.Controls.Add(avatarListViewLayoutPanel);
            Controls.Add(avatarPanelHost);
            // Its avatars' tiles (250 px) whole, with their margins (3 px) and a vertical scroll bar.
            avatarPanelHost.SplitterDistance = 256 + SystemInformation.VerticalScrollBarWidth;
        }

        public override void DisplayPanel(IPanelContainer associatedPanel)
        {
            var panel = associatedPanel as Control;
            if (panel != null)
            {
                avatarPanelHost.Panel2.Controls.Clear();
                avatarPanelHost.Panel2.Controls.Add(panel);
                associatedPanel.BuildLayout(string.Empty);
                panel.Dock = DockStyle.Fill;
            }
        }
    }
}

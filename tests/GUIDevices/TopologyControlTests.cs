using System.Windows.Forms;
using GUIDeviceLibrary.TopologyPanel.TopologyControl;
using Xunit;

namespace DriveDtm.Tests.GUIDevices
{
    /// <summary>
    /// The topology control lays out its settings groups below the device type and name when it loads; updated
    /// afterwards, it shows its groups where they were laid out.
    /// </summary>
    public class TopologyControlTests
    {
        [Fact]
        public void AGroupStaysWhereTheLoadLaidItOutWhenTheControlIsUpdated()
        {
            TopologyControl control = new TopologyControl();
            SettingsGroup group = new SettingsGroup();
            ParameterItem item = new ParameterItem();
            item.DescriptionName = "Reference";
            group.ParameterItemsList.Add(item);
            control.DeviceSettingsCollection.Add(group);
            using (Form form = new Form())
            {
                form.Controls.Add(control);
                form.Show();
                int top = group.GroupBoxControl.Top;

                control.UpdatePanel();
                Assert.Equal(top, group.GroupBoxControl.Top);
            }
        }
    }
}

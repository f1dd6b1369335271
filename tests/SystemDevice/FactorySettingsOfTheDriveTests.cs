using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.TechnologicalKernel;
using GroupHierarchyTools.Screen;
using GroupHierarchyTools.Tools;
using ParametersManager.Valorizations.Attributes;
using IslandSystem = RENLAVO.SysDev.Architecture.SystemDeviceBrick;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// Factory settings (function 3) of the DTM the frame started, with its topology created: the drive's own model's
    /// FactorySettings group, checked and applied, puts its IP assignment mode back to DHCP in the project.
    /// </summary>
    public class FactorySettingsOfTheDriveTests
    {
        [Fact]
        public void TheDrivesFactorySettingsCheckedAndAppliedPutItsIpAssignmentModeBack()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            IslandSystem system = TopologyTests.System(dtm);
            // An edit applied (in blocked mode an edit is saved once applied).
            IAttribute mode = system.SubDevices["DEV#Drive"].ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D662|ATB#Value");
            Assert.True(mode.ChangeFromString(this, "Fixed Address", true));

            // As the factory settings screen does: the hierarchy in a checkbox tree, the user checks the drive's group, OK.
            ScreenTools tools = new ScreenTools();
            TreeNode root = tools.BuildHierarchyTreeNode(system.GetFactorySettings(null));
            TreeNode group = root.Nodes.Cast<TreeNode>().Single(node => node.Text == "DEV#Drive").Nodes.Cast<TreeNode>().Single();
            ((HierarchyTreeViewNodeData)group.Tag).IsSelected = true;
            system.ApplyFactorySettings(tools.GetHierarchyXml(root, true));

            Assert.Equal("DHCP", mode.PersistedValueAsString());
            Assert.True(dtm.PrepareToRelease());
        }
    }
}

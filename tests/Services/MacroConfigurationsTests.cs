using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using GroupHierarchyTools.Screen;
using GroupHierarchyTools.Tools;
using RENLAVO.SysDev.Architecture;
using IslandSystem = RENLAVO.SysDev.Architecture.SystemDeviceBrick;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.Services
{
    /// <summary>
    /// Macro configurations (function 4) of the DTM the frame started, with its topology created: the drive's shipped model's
    /// macro configuration is listed under the drive, and applying it checked copies its source values into the drive's values.
    /// </summary>
    public class MacroConfigurationsTests
    {
        [Fact]
        public void TheDrivesMacroConfigurationCheckedAndAppliedChangesItsValues()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            IslandSystem system = TopologyTests.System(dtm);

            // As the macro configurations screen does: the hierarchy in a checkbox tree, the user checks the drive's configuration.
            ScreenTools tools = new ScreenTools();
            TreeNode root = tools.BuildHierarchyTreeNode(system.GetMacroConfigurations(null));
            TreeNode macro = root.Nodes.Cast<TreeNode>().Single(node => node.Text == "DEV#Drive").Nodes.Cast<TreeNode>().Single();
            Assert.Equal("VerticalMounting", macro.Text);
            ((HierarchyTreeViewNodeData)macro.Tag).IsSelected = true;
            system.ApplyMacroConfigurations(tools.GetHierarchyXml(root, true));

            IDeviceBrick drive = system.SubDevices["DEV#Drive"];
            Assert.Equal("Vertical", drive.ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D523|ATB#Value").AsString());
            Assert.Equal("600", drive.ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D417|ATB#Value").AsString());
        }
    }
}

/*
 * Runs the factory settings services of a test drive in a test kernel that also holds a parameters
 * manager. It checks that applying a hierarchy XML resets a changed parameter only when its group
 * is selected, both on the drive directly and through a parent system device. Each test loads the
 * model and the hierarchy schema, moves AccelerationTime from 30 to 55, applies a hierarchy and
 * reads Value back. The last test also builds the hierarchy through the screen tools' checkbox
 * tree.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.HelpManager;
using GroupHierarchyTools.Screen;
using GroupHierarchyTools.Tools;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Parameters;
using Xunit;

namespace DriveDtm.Tests.FactorySettings
{
    /// <summary>
    /// Factory settings: a device run by the kernel with its parameters manager applies a factory settings hierarchy
    /// (DD.SysDev.SGH.xsd) through its ApplyFactorySettingsService; each selected group copies its source attribute
    /// (the parameter's default) into its target attribute (the parameter's value).
    /// </summary>
    public class FactorySettingsTests
    {
        /// <summary>
        /// AccelerationTime defaults to 30 in both Value and FactoryValue; the Ramps group names
        /// FactoryValue as its source and Value as its target, and lists the parameter by its
        /// configuration path.
        /// </summary>
        private const string DeviceParametersModel =
            "<Model id='DeviceParameters'><Attributes>" +
            "<Attribute id='Value' dataTypeId='UInt16' defaultValue='0'/><Attribute id='FactoryValue' dataTypeId='UInt16' defaultValue='0'/>" +
            "<Attribute id='FactorySetting_SourceAttribute' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='FactorySetting_TargetAttribute' dataTypeId='String' defaultValue=''/></Attributes>" +
            "<Parameters><Parameter id='AccelerationTime'><Attribute attributeId='Value' defaultValue='30'/>" +
            "<Attribute attributeId='FactoryValue' defaultValue='30'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='Settings'><Parameter parameterId='AccelerationTime'/></Configuration></Configurations>" +
            "<Groups><Group id='Ramps'><Attribute attributeId='FactorySetting_SourceAttribute' defaultValue='FactoryValue'/>" +
            "<Attribute attributeId='FactorySetting_TargetAttribute' defaultValue='Value'/>" +
            "<Parameter localId='Parameter 1' fullPath='CFG#Settings|PRM#AccelerationTime'/></Group></Groups></Model>";

        private const string SchemaFolder = "data/Schemas/DtmFmk/DeviceDomain/SystemDevice";

        /// <summary>
        /// Copies the hierarchy schema from the source tree, found four folders above the test
        /// assembly, into the same relative folder under the kernel's bin folder. It then loads the
        /// model and changes Value so that a reset can be seen.
        /// </summary>
        private static IParameter ChangedAcceleration(PmTestKernel kernel)
        {
            string shippedSchemas = Path.Combine(Path.GetDirectoryName(typeof(FactorySettingsTests).Assembly.Location),
                "../../../../src/DeviceDomain/FactorySettingsDefaultServices", SchemaFolder);
            Directory.CreateDirectory(Path.Combine(kernel.BinFolder, SchemaFolder));
            File.Copy(Path.Combine(shippedSchemas, "DD.SysDev.SGH.xsd"), Path.Combine(kernel.BinFolder, SchemaFolder, "DD.SysDev.SGH.xsd"));
            kernel.ParametersManager.LoadModelFromResource(DeviceParametersModel, null);
            IParameter acceleration = kernel.ParametersManager.GetModel("DeviceParameters").GetConfiguration("Settings").GetParameter("AccelerationTime");
            // 55 differs from the default 30, so the tests can tell a reset (30) from an untouched
            // value (55); ChangeFromString reports whether the change was accepted.
            Assert.True(acceleration.GetAttribute("Value").ChangeFromString(kernel, "55"));
            return acceleration;
        }

        /// <summary>
        /// The device node is always selected and only the Ramps group's selected attribute varies;
        /// its deviceId and groupId match the test device and the model group.
        /// </summary>
        private static string Hierarchy(string groupSelected)
        {
            return "<DeviceGroupHierarchy label='Drive' selected='true' deviceId='Drive' version='1.0.0.0'>" +
                "<Group label='Ramps' selected='" + groupSelected + "' groupId='Ramps'/></DeviceGroupHierarchy>";
        }

        [Fact]
        public void FactorySettingsPutAParameterBackToItsDefault()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(FactorySettingsTestDevice), "ParametersManager"))
            {
                IParameter acceleration = ChangedAcceleration(kernel);

                kernel.Brick<FactorySettingsTestDevice>("Drive").ApplyFactorySettings(false, Hierarchy("true"));

                Assert.Equal("30", acceleration.GetAttributeValue("Value"));
                Assert.Empty(kernel.TechnoLayer.Messages);
            }
        }

        [Fact]
        public void AGroupNotSelectedKeepsItsValues()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(FactorySettingsTestDevice), "ParametersManager"))
            {
                IParameter acceleration = ChangedAcceleration(kernel);

                kernel.Brick<FactorySettingsTestDevice>("Drive").ApplyFactorySettings(false, Hierarchy("false"));

                Assert.Equal("55", acceleration.GetAttributeValue("Value"));
            }
        }
    
        /// <summary>The system device above the drive: no factory settings of its own.</summary>
        private class SystemTestDevice : DeviceBrick
        {
            public SystemTestDevice(IKernel systemKernel)
            {
                this.kernel = systemKernel;
                this.deviceId = "System";
            }
        }

        [Fact]
        public void ADevicesFactorySettingsAreListedUnderItsParentAndTheCheckedOnesAppliedThroughIt()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(FactorySettingsTestDevice), "ParametersManager"))
            {
                IParameter acceleration = ChangedAcceleration(kernel);
                SystemTestDevice system = new SystemTestDevice((IKernel)kernel.Kernel);
                system.SetSubDevice("0", "Drive", kernel.Brick<FactorySettingsTestDevice>("Drive"));

                // As the factory settings screen does: the hierarchy in a checkbox tree, the user checks the drive's group.
                ScreenTools tools = new ScreenTools();
                // The system collects its sub-device's hierarchy, so the tree goes from the system
                // to the drive to its one group.
                TreeNode root = tools.BuildHierarchyTreeNode(system.GetFactorySettings(null));
                TreeNode drive = root.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Drive", drive.Text);
                TreeNode ramps = drive.Nodes.Cast<TreeNode>().Single();
                // The listed group comes unchecked, so nothing is applied unless it is selected.
                Assert.False(ramps.Checked);
                ((HierarchyTreeViewNodeData)ramps.Tag).IsSelected = true;
                // The XML built from the tree is applied through the system device, and the
                // drive's group is reset through its parent.
                system.ApplyFactorySettings(false, tools.GetHierarchyXml(root, true));

                Assert.Equal("30", acceleration.GetAttributeValue("Value"));
            }
        }
    }
}

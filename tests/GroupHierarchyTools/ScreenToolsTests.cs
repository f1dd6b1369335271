/*
 * Tests ScreenTools on a three-level hierarchy: device Island, group Motors with child Starters,
 * and unselected group Network. The first test reads the XML into TreeNodes and writes it back
 * once with selected groups only and once with all. The second unchecks the only selected leaf and
 * checks that parents follow and nothing is written. The third plugs in a label provider and
 * follows labels, a change notification and unsubscription on destroy.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GroupHierarchyTools.Screen;
using GroupHierarchyTools.Tools;
using Xunit;

namespace DriveDtm.Tests.GroupHierarchyTools
{
    // The device/group hierarchy XML read into tree nodes and written back, through 027's Tools.Xml
    // (Reading, CustomNodeReader, Writing) as 063's factory settings screens use it.
    public class ScreenToolsTests
    {
        /// <summary>
        /// Network is selected="false", so it must be left out when only selected groups are
        /// written.
        /// </summary>
        private const string Hierarchy =
            "<?xml version=\"1.0\"?>" +
            "<DeviceGroupHierarchy label=\"Island\" selected=\"true\" deviceId=\"D1\" version=\"1.0.0.0\">" +
            "<Group label=\"Motors\" selected=\"true\" groupId=\"G1\">" +
            "<Group label=\"Starters\" selected=\"true\" groupId=\"G11\" />" +
            "</Group>" +
            "<Group label=\"Network\" selected=\"false\" groupId=\"G2\" />" +
            "</DeviceGroupHierarchy>";

        [Fact]
        public void HierarchyIsReadIntoTreeNodesAndItsSelectedPartWrittenBack()
        {
            ScreenTools tools = new ScreenTools();

            TreeNode root = tools.BuildHierarchyTreeNode(Hierarchy);

            Assert.Equal("Island", root.Text);
            Assert.True(root.Checked);
            Assert.Equal(new[] { "Motors", "Network" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Starters", root.Nodes[0].Nodes[0].Text);
            Assert.False(root.Nodes[1].Checked);
            Assert.Equal("G11", ((IGroupNodeData)root.Nodes[0].Nodes[0].Tag).GroupId);

            // With true only selected groups are written, giving G1 then G11 in document order.
            // The root keeps its deviceId and version.
            XElement written = XElement.Parse(tools.GetHierarchyXml(root, true));
            Assert.Equal("DeviceGroupHierarchy", written.Name.LocalName);
            Assert.Equal("D1", written.Attribute("deviceId").Value);
            Assert.Equal("1.0.0.0", written.Attribute("version").Value);
            Assert.Equal(new[] { "G1", "G11" }, written.Descendants("Group").Select(g => g.Attribute("groupId").Value));

            // With false all three groups are written, G2 last and still marked selected="false".
            XElement all = XElement.Parse(tools.GetHierarchyXml(root, false));
            Assert.Equal(new[] { "G1", "G11", "G2" }, all.Descendants("Group").Select(g => g.Attribute("groupId").Value));
            Assert.Equal("false", all.Descendants("Group").Last().Attribute("selected").Value);
        }

        [Fact]
        public void UnselectingTheLastSelectedGroupUnselectsItsParentsAndNothingIsWritten()
        {
            ScreenTools tools = new ScreenTools();
            TreeNode root = tools.BuildHierarchyTreeNode(Hierarchy);

            ((IHierarchyNodeData)root.Nodes[0].Nodes[0].Tag).IsSelected = false;

            // Starters was Motors' only child, so clearing it unchecks Motors and then the root.
            Assert.False(root.Nodes[0].Checked);
            Assert.False(root.Checked);
            // With nothing selected, the selected-only output is null instead of an empty
            // hierarchy.
            Assert.Null(tools.GetHierarchyXml(root, true));
        }

        [Fact]
        public void LabelsComeFromTheDeviceDataProviderAndFollowItsChanges()
        {
            LabelProvider provider = new LabelProvider();
            // The provider is set before building, so node labels come from GetLabel instead of
            // the XML label attributes.
            ScreenTools tools = new ScreenTools { HierarchyDeviceDataProvidersProvider = provider };

            TreeNode root = tools.BuildHierarchyTreeNode(Hierarchy);

            Assert.Equal("label of Island", root.Text);
            Assert.Equal("label of Motors", root.Nodes[0].Text);

            // Invokes the delegate the Motors node subscribed, which must update that node's Text.
            provider.Changed("D1", "Motors", "Moteurs");
            Assert.Equal("Moteurs", root.Nodes[0].Text);

            tools.DestroyHierarchyTreeNode(root);
            // Destroying the tree must unsubscribe Motors' delegate, leaving Handler null.
            Assert.Null(provider.Handler);
        }

        /// <summary>
        /// Acts as both the provider of providers and the device provider for D1. It accepts a
        /// subscription only for "Motors" and records that label in handledLabel, so
        /// unsubscriptions for any other label are ignored.
        /// </summary>
        private class LabelProvider : IHierarchyDeviceDataProvidersProvider, IHierarchyDeviceDataProvider
        {
            public HierarchyLabelValueChangedDelegate Handler;
            private string handledLabel;

            public IHierarchyDeviceDataProvider GetDeviceDataProvider(string deviceId)
            {
                // Any device other than D1 gets no provider.
                return deviceId == "D1" ? this : null;
            }

            public string DeviceId { get { return "D1"; } }

            public string GetLabel(string labelId)
            {
                return "label of " + labelId;
            }

            public void SubscribeToLabelValueChanged(string labelId, HierarchyLabelValueChangedDelegate labelValueChangedDelegate)
            {
                if (labelId == "Motors")
                {
                    handledLabel = labelId;
                    Handler += labelValueChangedDelegate;
                }
            }

            public void UnSubscribeToLabelValueChanged(string labelId, HierarchyLabelValueChangedDelegate labelValueChangedDelegate)
            {
                if (labelId == handledLabel)
                {
                    Handler -= labelValueChangedDelegate;
                }
            }

            public void Changed(string deviceId, string labelId, string value)
            {
                // Calls Handler directly, so it throws NullReferenceException if nothing is
                // subscribed.
                Handler(deviceId, labelId, value);
            }

            public void Release()
            {
            }
        }
    }
}

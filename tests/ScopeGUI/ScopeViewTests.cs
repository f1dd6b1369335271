/*
 * Opens the slow scope's screen through the DTM's ScopeSlowService function and chooses a rate and
 * a duration the way a user would. It checks both in the DTM's extra data, then offers every
 * channel leaf and expects only two to be taken.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DriveDtm.Tests.DeviceViewTabsPanel;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using Jigfdt.Fdt100;
using ScopeGUI.ScopeViewBase;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.ScopeGUI
{
    /// <summary>The slow scope's screen, as its function opens it on a DTM with the drive: what the user chooses reaches the scope's data the capture reads.</summary>
    public class ScopeViewTests
    {
        /// <summary>
        /// Setting SelectedItem in code does not raise SelectionChangeCommitted, so the protected
        /// OnSelectionChangeCommitted is invoked by reflection to act as a user's choice. Single
        /// fails the test unless exactly one item shows the text.
        /// </summary>
        private static void Choose(ComboBox choices, string text)
        {
            choices.SelectedItem = choices.Items.Cast<object>().Single(item => item.ToString() == text);
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(choices, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TheChosenRateAndDurationReachTheCaptureAndTheChannelsStopAtTheDrivesLimit()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            // Takes the digits of the functionId given for the function named ScopeSlowService in
            // the functions XML the DTM returns.
            string functionId = Regex.Match(dtm.GetFunctions(""), "functionId=\"(\\d+)\" name=\"ScopeSlowService\"").Groups[1].Value;
            HMIActiveX screen = new HMIActiveX();
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>", dtm));
            ScopeView view = DeviceViewTabsTests.Find<ScopeView>(screen).Single();
            // Finds the only combo box in the view whose items include the given text.
            Func<string, ComboBox> offering = text => DeviceViewTabsTests.Find<ComboBox>(view).Single(c => c.Items.Cast<object>().Any(item => item.ToString() == text));

            // The drive model's rate and duration are offered; the ones chosen are the scope's sampling, which the device's capture reads.
            Choose(offering("100 ms"), "100 ms");
            Choose(offering("10 s"), "10 s");
            // The expected strings are the stored forms of the chosen 100 ms rate and 10 s
            // duration.
            Assert.Equal("100000", DeviceViewTabsTests.ExtraData(dtm).GetAttribute("MDL#ScopeDataPM|CFG#Slow|CFG#Sampling|ATB#SelectedRate").AsString());
            Assert.Equal("10000", DeviceViewTabsTests.ExtraData(dtm).GetAttribute("MDL#ScopeDataPM|CFG#Slow|CFG#Sampling|ATB#SelectedDuration").AsString());

            // The drive records two channels: a third is refused.
            TreeView offered = DeviceViewTabsTests.Find<TreeView>(view.Channels).Single();
            ListBox chosen = DeviceViewTabsTests.Find<ListBox>(view.Channels).Single();
            // Every leaf is tried, and the chosen list is expected to stop at two.
            foreach (TreeNode parameter in Leaves(offered.Nodes))
            {
                offered.SelectedNode = parameter;
                view.Channels.AddItem();
            }
            Assert.Equal(2, chosen.Items.Count);
            DeviceViewTabsTests.Close(dtm, screen);
        }

        /// <summary>
        /// Depth-first list of nodes without children: a group holding two parameter nodes yields
        /// the two parameters, never the group.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TreeNode> Leaves(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => node.Nodes.Count == 0 ? new[] { node } : Leaves(node.Nodes));
        }
    }
}

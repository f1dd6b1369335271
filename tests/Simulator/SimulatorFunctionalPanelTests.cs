/*
 * Creates the simulator panel by reflection and gives it a parameters manager that holds a model
 * with one parameter. It checks the manager list, the model tree and the attribute text, then
 * checks that Unload empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.HelpManager;
using GUILibraryInterfaces.BaseClassContainer;
using ParametersManager.Architecture;
using Xunit;

namespace DriveDtm.Tests.Simulator
{
    /// <summary>
    /// The simulator tab: the panel the GUI manager creates by class name is given the parameters managers and
    /// shows, for the one selected, its models, configurations, parameters and attribute values.
    /// </summary>
    public class SimulatorFunctionalPanelTests
    {
        /// <summary>
        /// One model, Drive, whose configuration Ramps holds the parameter Acceleration, with a
        /// Value that defaults to 3.5.
        /// </summary>
        private const string Model =
            "<Model id='Drive'><Attributes><Attribute id='Value' dataTypeId='String' defaultValue=''/></Attributes>" +
            "<Parameters><Parameter id='Acceleration'><Attribute attributeId='Value' defaultValue='3.5'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='Ramps'><Parameter parameterId='Acceleration'/></Configuration></Configurations></Model>";

        [Fact]
        public void TheSimulatorTabListsTheParametersOfALoadedModel()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                kernel.ParametersManager.LoadModelFromResource(Model, null);
                // The panel class is looked up by name in PanelContainer's assembly; passing true
                // to CreateInstance allows a non-public constructor.
                Type panelType = typeof(PanelContainer).Assembly.GetType("Simulator.SimulatorFunctionalPanel");
                using (PanelContainer panel = (PanelContainer)Activator.CreateInstance(panelType, true))
                {
                    panel.SetPropertyValue("ParametersManagerPorts", new List<IParametersManagerPort> { kernel.ParametersManager });
                    panel.BuildLayout(null);

                    ListBox managers = Find<ListBox>(panel);
                    // With one manager given, it is expected to be listed and selected, shown by
                    // its id.
                    Assert.Equal("TestDomain#SystemDeviceModule#" + PmTestKernel.PmBrickId, managers.GetItemText(managers.SelectedItem));
                    TreeNode model = Find<TreeView>(panel).Nodes.Cast<TreeNode>().Single(node => node.Text == "Drive");
                    TreeNode parameter = model.Nodes.Cast<TreeNode>().Single(node => node.Text == "Ramps").Nodes[0];
                    Assert.Equal("Acceleration", parameter.Text);
                    // Each attribute is shown as its name, then " = ", then its value.
                    Assert.Equal("Value = 3.5", parameter.Nodes[0].Text);

                    panel.Unload();
                    Assert.Empty(managers.Items);
                }
            }
        }

        /// <summary>
        /// Depth-first: each child is tested before its descendants and before later siblings, so
        /// the first match in control order wins; returns null when nothing matches.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

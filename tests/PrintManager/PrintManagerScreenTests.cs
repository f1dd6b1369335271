/*
 * Builds an in-memory printable data context with one set holding an enabled and a disabled
 * element, plus an empty set. It then creates the print manager screen by reflection, gives it a
 * context manager whose activated context is that one, and builds its layout. The test expects a
 * tree that holds only the enabled element under its set. Selecting that element is expected to
 * check its node, and destroying the layout is expected to empty the tree.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using SYSATIX.PrintManager.Services;
using Xunit;

namespace DriveDtm.Tests.PrintManager
{
    /// <summary>
    /// The print manager screen shows the printable datas of the activated context as a checkbox tree; checking a
    /// node selects its printable data, and selecting a printable data checks its node.
    /// </summary>
    public class PrintManagerScreenTests
    {
        [Fact]
        public void ThePrintableDatasOfTheActivatedContextAreChosenInATree()
        {
            PrintableDataSet parameters = new PrintableDataSet("Parameters");
            PrintableDataElement ramps = new PrintableDataElement(parameters, "Ramps");
            // Disabled element: the single child asserted under the root expects it to be left out
            // of the tree.
            PrintableDataElement hidden = new PrintableDataElement(parameters, "Factory settings") { IsEnabled = false };
            parameters.RootPrintableDataElement.Childs.Add(ramps);
            parameters.RootPrintableDataElement.Childs.Add(hidden);
            // A set with no elements; the single root asserted below expects it to be left out of
            // the tree as well.
            PrintableDataSet empty = new PrintableDataSet("Empty");
            PrintableDataSetContext context = new PrintableDataSetContext();
            context.RootPrintableDataSetList.Add(parameters);
            context.RootPrintableDataSetList.Add(empty);

            // The screen type is looked up by name in the assembly that holds PanelContainer, and
            // CreateInstance with true also accepts a non-public parameterless constructor.
            Type screenType = typeof(PanelContainer).Assembly.GetType("SYSATIX.PrintManagerScreen.display.PrintManagerScreen");
            using (PanelContainer screen = (PanelContainer)Activator.CreateInstance(screenType, true))
            {
                // The context manager is set before BuildLayout, since the assertions that follow
                // expect the layout to be built from its activated context.
                screen.SetPropertyValue("PrintableDataSetContextManager", new PrintableDataSetContextManager { ActivatedContext = context });
                screen.BuildLayout(null);

                TreeView tree = (TreeView)screen.Controls.Find("printableDatasTreeView", true)[0];
                TreeNode root = Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Equal("Parameters", root.Text);
                TreeNode rampsNode = Assert.Single(root.Nodes.Cast<TreeNode>());
                Assert.Equal("Ramps", rampsNode.Text);

                // The selection is made on the data element, not on the node, so the check mark
                // has to come from the element's side.
                ramps.IsSelected = true;
                Assert.True(rampsNode.Checked);

                // The tree reference taken before is kept, so the assertion sees the same control
                // emptied rather than a new one.
                screen.DestroyLayout();
                Assert.Empty(tree.Nodes);
            }
        }
    }
}

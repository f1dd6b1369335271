/*
 * Base for dialogs in which subclasses supply the hierarchy text and decide what applying a
 * selection means. BuildLayout turns GetHierarchy's result into a checkbox tree through
 * ScreenTools, and DestroyLayout releases it. Closing with OK turns the checked tree back into XML
 * for ApplyHierarchy. The system device is read from the dialog property each time it is needed,
 * so that property must be set before BuildLayout.
 */
using System.Drawing;
using System.Windows.Forms;
using GroupHierarchyTools.Screen;
using GUILibraryInterfaces.DialogBox;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Screens
{
    /// <summary>
    /// A dialog box showing a group hierarchy of the system device (the one its functional property SYSTEM_DEVICE gives)
    /// as a checkbox tree (046 ScreenTools); on OK the checked devices and groups are applied to the system device.
    /// </summary>
    public abstract class GroupHierarchyScreen : PSDialogBoxStandard
    {
        private const string _SystemDeviceProperty = "SYSTEM_DEVICE";

        private readonly TreeView hierarchyTreeView = new TreeView();
        private readonly ScreenTools screenTools = new ScreenTools();
        private TreeNode hierarchyTreeNode;

        protected GroupHierarchyScreen()
        {
            hierarchyTreeView.Name = "hierarchyTreeView";
            hierarchyTreeView.CheckBoxes = true;
            hierarchyTreeView.Dock = DockStyle.Fill;
            Controls.Add(hierarchyTreeView);
            // Index 0 puts the tree first in the Controls collection, which is docked last, so
            // with DockStyle.Fill it takes the space the dialog's other controls leave.
            Controls.SetChildIndex(hierarchyTreeView, 0);
            Size = new Size(400, 300);
        }

        protected abstract string GetHierarchy(SystemDeviceBrick systemDevice);

        protected abstract void ApplyHierarchy(SystemDeviceBrick systemDevice, string selectedHierarchy);

        private SystemDeviceBrick SystemDevice
        {
            get { return GetPropertyValue(_SystemDeviceProperty) as SystemDeviceBrick; }
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            screenTools.InitializeTreeView(hierarchyTreeView);
            hierarchyTreeNode = screenTools.BuildHierarchyTreeNode(GetHierarchy(SystemDevice));
            // If ScreenTools builds no node, the tree stays empty and OK applies nothing.
            if (hierarchyTreeNode != null)
            {
                hierarchyTreeView.Nodes.Add(hierarchyTreeNode);
                hierarchyTreeView.ExpandAll();
            }
        }

        public override void DestroyLayout()
        {
            screenTools.ReleaseTreeView(hierarchyTreeView);
            screenTools.DestroyHierarchyTreeNode(hierarchyTreeNode);
            hierarchyTreeView.Nodes.Clear();
            // Clearing the node means an OK after DestroyLayout, without a new BuildLayout,
            // applies nothing.
            hierarchyTreeNode = null;
            base.DestroyLayout();
        }

        protected override void OnDialogBoxClosing(DialogBoxResult result)
        {
            if (result == DialogBoxResult.Ok && hierarchyTreeNode != null)
            {
                ApplyHierarchy(SystemDevice, screenTools.GetHierarchyXml(hierarchyTreeNode, true));
            }
        }
    }
}

/*
 * Binds a hierarchy data node to one WinForms TreeNode and keeps the two in step. The constructor
 * stores the data in the TreeNode's Tag so UI handlers can get back to it. The ChildAdded and
 * ChildRemoved hooks copy each structural change of the data tree into the TreeNode's Nodes
 * collection, and the selection hook mirrors IsSelected into the check box.
 */
using System.Windows.Forms;

namespace GroupHierarchyTools.Screen
{
    public class HierarchyTreeViewNodeData : GroupHierarchyTools.Tools.HierarchyNodeDataBase
    {
        private readonly TreeNode treeViewNode;

        public HierarchyTreeViewNodeData(GroupHierarchyTools.Tools.HierarchyNodeType myNodeType, TreeNode myTreeNode)
            : base(myNodeType)
        {
            treeViewNode = myTreeNode;
            // ScreenTools' check handler and teardown cast this Tag back-reference to reach the
            // data object.
            treeViewNode.Tag = this;
        }

        public TreeNode TreeViewNode { get { return this.treeViewNode; } }

        protected override void ChildAdded(GroupHierarchyTools.Tools.IHierarchyNodeData child)
        {
            // Children of other IHierarchyNodeData types stay in the data tree but get no
            // TreeNode.
            if (child is HierarchyTreeViewNodeData)
            {
                TreeNode childTreeNode = ((HierarchyTreeViewNodeData)child).treeViewNode;

                if (treeViewNode != null && childTreeNode != null)
                {
                    this.treeViewNode.Nodes.Add(childTreeNode);
                }
            }
        }

        protected override void ChildRemoved(GroupHierarchyTools.Tools.IHierarchyNodeData child)
        {
            if (child is HierarchyTreeViewNodeData)
            {
                TreeNode childTreeNode = ((HierarchyTreeViewNodeData)child).treeViewNode;

                if (treeViewNode != null && childTreeNode != null)
                {
                    treeViewNode.Nodes.Remove(childTreeNode);
                }
            }
        }

        protected override void SelectedStateChanged(GroupHierarchyTools.Tools.IHierarchyNodeData changeSourceElement)
        {
            // Checked is written only when it differs from IsSelected, so an unchanged state
            // leaves the TreeNode untouched.
            if (treeViewNode != null && treeViewNode.Checked != IsSelected)
            {
                treeViewNode.Checked = IsSelected;
            }
        }
    }
}

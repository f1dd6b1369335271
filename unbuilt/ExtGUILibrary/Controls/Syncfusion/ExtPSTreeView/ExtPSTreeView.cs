/*
 * A tree view that builds its nodes from a hierarchy of groups, registered per owner id. Each tree
 * node is paired with a TreeViewStructureNode data object, and three maps tie them together: group
 * id to tree node, tree node to data node, and owner id to the nodes that owner created. Area
 * change events from the data nodes are posted to the UI thread, where they rewrite a node's text,
 * font, colours or image indices. The data node's flags (Selectable, MultiSelection, DragAllowed,
 * Expanded, Selected) gate selection, expansion, dragging and searching. Hiding a node sets its
 * height to 0 and saves the old height so it can be restored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using ExtGUILibrary.Common;

using GUILibrary.Controls.Syncfusion;

using ParametersManager.Architecture;
using ParametersManager.Valorizations.Groups;

using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Tools;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSTreeView
{
    /// <summary>
    /// Tree nodes created here carry their group id in Tag. Nodes not present in m_dataNodes are
    /// left alone by nearly every handler and method below.
    /// </summary>
    public class ExtPSTreeView : GUILibrary.Controls.Syncfusion.PSTreeView
    {
        /// <summary>
        /// Lets Dispose re-run itself synchronously on the UI thread through Invoke.
        /// </summary>
        private delegate void DisposeDelegate(bool disposing);

        /// <summary>
        /// Lets tvStructNode_AreaValueChanged re-post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void InvokeAreaValueChanged(object sender, AreaChangedEventArgs e);

        /// <summary>
        /// Lets tvStructNode_AreaStyleChanged re-post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void InvokeAreaStyleChanged(object sender, AreaChangedEventArgs e);

        /// <summary>
        /// Signature of NodeRegister, raised by scanAllNodes with each existing tree node and the
        /// subgroup it was built from.
        /// </summary>
        public delegate void NodeRegisterEventHandler(ExtPSTreeView treeview, TreeNodeAdv subNode, IGroup configGroup);

        /// <summary>
        /// Signature of NodeUnregister, raised by ReleaseByOwner with the node's Tag (its group id)
        /// before the data node is released.
        /// </summary>
        public delegate void NodeUnregisterEventHandler(string groupId);

        /// <summary>
        /// Serves as both the left and the right image list, so both sides share one index space.
        /// Index 0 is the resource image loaded in InitializeComponent, and GetImageIndex appends
        /// bitmaps keyed by path.
        /// </summary>
        private ImageList m_imageList;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Ensures Dispose unhooks the handlers and resets the drawing flags only once, however
        /// often it is called.
        /// </summary>
        private bool m_bDisposed;

        /// <summary>
        /// Turns a relative bitmap path into an absolute one. When it is null, paths are used
        /// exactly as given.
        /// </summary>
        private KernelGetFullAbsoluteBitmapsPath GetFullAbsoluteBitmapsPath;

        /// <summary>
        /// Group id of the last node examined by Search. Together with m_currentSearchValue, it
        /// lets a repeated search resume after that node.
        /// </summary>
        private string m_currentSearchNodeId = string.Empty;

        private string m_currentSearchValue = string.Empty;

        /// <summary>
        /// Owner id to the nodes that owner created, in creation order. Since creation is
        /// depth-first, parents always come before their descendants.
        /// </summary>
        private readonly Dictionary<string, IList<TreeNodeAdv>> m_treeViewNodeOwners = new Dictionary<string, IList<TreeNodeAdv>>();

        /// <summary>
        /// Group id to tree node for every node created by CreateAndUpdateNode, whatever its owner.
        /// SetAreaText, SetLabelFont and SetAreaBitmap look nodes up here by id.
        /// </summary>
        private readonly Dictionary<string, TreeNodeAdv> m_treeViewNodeControls = new Dictionary<string, TreeNodeAdv>();

        /// <summary>
        /// Tree node to its data node. Membership in this map is what marks a node as managed by
        /// this control.
        /// </summary>
        private Dictionary<TreeNodeAdv, TreeViewStructureNode> m_dataNodes = new Dictionary<TreeNodeAdv, TreeViewStructureNode>();

        /// <summary>
        /// Holds the dictionary last passed to UpdateStylesSettings.
        /// </summary>
        private Dictionary<string, StyleApplicationSetting> m_styleApplications = new Dictionary<string, StyleApplicationSetting>();

        /// <summary>
        /// Height each node had before it was hidden. Entries are kept after the node is shown
        /// again, and are overwritten on the next hide.
        /// </summary>
        private Dictionary<TreeNodeAdv, int> m_hiddenNodeHeights = new Dictionary<TreeNodeAdv, int>();

        /// <summary>
        /// The image lists and the delegate must be set before any node is built, because
        /// GetImageIndex depends on both. The background image is optional: a missing or unloadable
        /// file leaves the control with no background.
        /// </summary>
        public ExtPSTreeView(KernelGetFullAbsoluteBitmapsPath getFullAbsoluteBitmapsPath, string treeViewBackgroundImagePathName)
        {
            InitializeComponent();

            // Left and right images share one list, so an index returned by GetImageIndex is valid
            // on either side.
            this.LeftImageList = m_imageList;
            this.RightImageList = m_imageList;
            GetFullAbsoluteBitmapsPath = getFullAbsoluteBitmapsPath;

            this.FullRowSelect = true;
            // A transparent highlight lets each node's own Background show through. SetLabelFont
            // gives selected nodes a selection colour through that Background.
            this.SelectedNodeBackground = new BrushInfo(Color.Transparent);
            this.InactiveSelectedNodeBackground = this.SelectedNodeBackground;
            this.OwnerDrawNodes = true;
            this.KeepDragCapturePoint = true;
            this.AllowDrop = true;
            // The control accepts any multi-selection, and ExtPSTreeView_BeforeSelect then narrows
            // it node by node.
            this.SelectionMode = TreeSelectionMode.MultiSelectAll;

            // Dispose detaches exactly this set of handlers.
            this.BeforeSelect += ExtPSTreeView_BeforeSelect;
            this.AfterSelect += ExtPSTreeView_AfterSelect;

            this.BeforeExpand += ExtPSTreeView_BeforeExpand;
            this.AfterExpand += ExtPSTreeView_AfterExpand;

            this.BeforeCollapse += ExtPSTreeView_BeforeCollapse;
            this.AfterCollapse += ExtPSTreeView_AfterCollapse;

            this.Click += ExtPSTreeView_Click;

            this.ItemDrag += ExtPSTreeView_ItemDrag;

            this.BeforeNodePaint += ExtPSTreeView_BeforeNodePaint;

            // The path is resolved only when a resolver was supplied.
            if (GetFullAbsoluteBitmapsPath != null)
            {
                treeViewBackgroundImagePathName = GetFullAbsoluteBitmapsPath(treeViewBackgroundImagePathName);
            }
            // The File.Exists check and the caught exceptions leave a missing or unreadable image
            // silently ignored. Exceptions of other types still propagate out of the constructor.
            try
            {
                if (File.Exists(treeViewBackgroundImagePathName))
                {
                    this.BackgroundImage = Image.FromFile(treeViewBackgroundImagePathName);
                    this.BackgroundImageLayout = ImageLayout.Zoom;
                }
            }
            catch (OutOfMemoryException)
            {
                // don't throw any exception
            }
            catch (FileNotFoundException)
            {
                // don't throw any exception
            }
            catch (ArgumentException)
            {
                // don't throw any exception
            }
        }

        #region Custom Events

        /// <summary>
        /// Raised by the Click handler after ClickedNode has been set, so subscribers can read it.
        /// </summary>
        public event EventHandler AfterClick;
        public event NodeRegisterEventHandler NodeRegister;
        public event NodeUnregisterEventHandler NodeUnregister;

        #endregion

        #region Properties

        /// <summary>
        /// Node under the pointer at the last click that hit a node. Clicks on empty space leave
        /// the old value in place.
        /// </summary>
        public TreeNodeAdv ClickedNode { get; private set; }

        /// <summary>
        /// Returns a snapshot of the ids. Changing the list does not change the tree.
        /// </summary>
        public IList<string> NodeIdList
        {
            get
            {
                return new List<string>(m_treeViewNodeControls.Keys);
            }
        }

        /// <summary>
        /// Returns a snapshot of the nodes, in the same key order as NodeIdList.
        /// </summary>
        public IList<TreeNodeAdv> NodeList
        {
            get
            {
                return new List<TreeNodeAdv>(m_treeViewNodeControls.Values);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false for an id that was never registered, or that has been released.
        /// </summary>
        public bool SelectNode(string nodeId)
        {
            bool bRet = false;

            if (m_treeViewNodeControls.ContainsKey(nodeId))
            {
                bRet = SelectNode(m_treeViewNodeControls[nodeId]);
            }

            return bRet;
        }

        /// <summary>
        /// If nodes are already selected and this node allows multi-selection, it is added to the
        /// selection. Otherwise it replaces the selection. The result is read back from the control
        /// rather than assumed, so it is false when the selection did not take effect.
        /// </summary>
        public bool SelectNode(TreeNodeAdv node)
        {
            bool bRet = false;

            if (m_dataNodes.ContainsKey(node))
            {
                if ((this.SelectedNodes.Count > 0) && m_dataNodes[node].MultiSelection)
                {
                    this.SelectedNodes.Add(node);
                    bRet = this.SelectedNodes.Contains(node);
                }
                else
                {
                    this.SelectedNode = node;
                    bRet = this.SelectedNode == node;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Unknown ids are ignored.
        /// </summary>
        public bool EnableNode(string nodeId, bool bEnable)
        {
            bool bRet = false;

            if (m_treeViewNodeControls.ContainsKey(nodeId))
            {
                bRet = EnableNode(m_treeViewNodeControls[nodeId], bEnable);
            }

            return bRet;
        }

        /// <summary>
        /// Writes Selectable on the data node. A disabled node cannot be selected, cannot collapse,
        /// cannot expand unless its data says it is already expanded, and is skipped by Search.
        /// Disabling also drops the node from the current selection. Enabling does not reselect it.
        /// </summary>
        public bool EnableNode(TreeNodeAdv node, bool bEnable)
        {
            bool bRet = false;

            if (m_dataNodes.ContainsKey(node))
            {
                m_dataNodes[node].Selectable = bEnable;

                if (!bEnable)
                {
                    if (m_dataNodes[node].MultiSelection && this.SelectedNodes.Contains(node))
                    {
                        this.SelectedNodes.Remove(node);
                    }
                    else if (!(m_dataNodes[node].MultiSelection) && (this.SelectedNode == node))
                    {
                        this.SelectedNode = null;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Unknown ids are ignored.
        /// </summary>
        public bool HideNode(string nodeId, bool bHide)
        {
            bool bRet = false;

            if (m_treeViewNodeControls.ContainsKey(nodeId))
            {
                bRet = HideNode(m_treeViewNodeControls[nodeId], bHide);
            }

            return bRet;
        }

        /// <summary>
        /// Hiding saves the height only while it is above 0. Example: a node of height 20 is
        /// hidden, so 20 is saved and its height becomes 0. Hiding it again keeps the saved 20, and
        /// showing it restores 20. Showing a node that was never hidden changes nothing.
        /// </summary>
        public bool HideNode(TreeNodeAdv node, bool bHide)
        {
            bool bRet = false;

            if (m_dataNodes.ContainsKey(node))
            {
                if (bHide)
                {
                    if (node.Height > 0) // if node is non-hidden
                    {
                        // if key already exist
                        if (m_hiddenNodeHeights.ContainsKey(node))
                        {
                            // update node height in memory
                            m_hiddenNodeHeights[node] = node.Height;
                        }
                        else // if key doesn't exist
                        {
                            // add new key and value
                            m_hiddenNodeHeights.Add(node, node.Height);
                        }
                    }

                    // if node is hidden
                    node.Height = 0;
                }
                else if (m_hiddenNodeHeights.ContainsKey(node))
                {
                    // if node height is saved
                    node.Height = m_hiddenNodeHeights[node];
                }

                // Re-applies all areas after the height change. At height 0, SetAreaText and
                // SetAreaBitmap blank the text and reset the images. Once the height is restored,
                // they rebuild both.
                SetNodeAreasContent(m_dataNodes[node]);

                // A hidden node must not stay selected, so it leaves whichever selection mode it
                // is in.
                if (bHide)
                {
                    if (m_dataNodes[node].MultiSelection && this.SelectedNodes.Contains(node))
                    {
                        this.SelectedNodes.Remove(node);
                    }
                    else if (!(m_dataNodes[node].MultiSelection) && (this.SelectedNode == node))
                    {
                        this.SelectedNode = null;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Builds or extends the tree from the root group's descendants. The root group itself gets
        /// no node. Its subgroups become top-level nodes. A node with an id that already exists,
        /// even under another owner, is reused and not added to this owner's list.
        /// </summary>
        public void UpdateByOwner(string ownerId, IGroup trVStructureGroup)
        {
            if (trVStructureGroup != null)
            {
                if (!m_treeViewNodeOwners.ContainsKey(ownerId))
                {
                    m_treeViewNodeOwners.Add(ownerId, new List<TreeNodeAdv>());
                }

                CreateAndUpdateNode(ownerId, trVStructureGroup, this.Nodes);
            }
        }
        
        /// <summary>
        /// Does nothing for an owner that has no node list yet, so it only works after
        /// UpdateByOwner.
        /// </summary>
        public void scanAllNodes(string ownerId, IGroup trVStructureGroup)
        {
            if (trVStructureGroup != null)
            {
                if (m_treeViewNodeOwners.ContainsKey(ownerId))
                {
                    recursiveNodeScan(ownerId, trVStructureGroup, this.Nodes);
                }
            }
        }

        /// <summary>
        /// Descends only through subgroups that already have nodes. A subgroup with no node is
        /// skipped together with its whole subtree.
        /// </summary>
        private void recursiveNodeScan(string ownerId, IGroup rootGroup, TreeNodeAdvCollection rootChildren)
        {
            foreach (IGroup subGroup in rootGroup.GetSubgroups())
            {
                if (m_treeViewNodeControls.ContainsKey(subGroup.Id))
                {
                    TreeNodeAdv tvNode = m_treeViewNodeControls[subGroup.Id];

                    if (NodeRegister != null)
                    {
                        NodeRegister(this, tvNode, subGroup);
                    }

                    recursiveNodeScan(ownerId, subGroup, tvNode.Nodes);
                }
            }
        }

        /// <summary>
        /// Removes every node this owner created, along with its bookkeeping, and detaches the
        /// data-node handlers. The selection is cleared first so that no removed node stays
        /// selected.
        /// </summary>
        public void ReleaseByOwner(string ownerId)
        {
            if (m_treeViewNodeOwners.ContainsKey(ownerId))
            {
                this.SelectedNode = null;

                IList<TreeNodeAdv> tvStructureTreeNodes = m_treeViewNodeOwners[ownerId];
                // Walks the list backwards. Because nodes were recorded depth-first, each
                // descendant leaves before its parent.
                for (int iNode = tvStructureTreeNodes.Count; iNode > 0; iNode--)
                {
                    TreeNodeAdv tvStructureTreeNode = tvStructureTreeNodes[iNode - 1];

                    if (m_dataNodes.ContainsKey(tvStructureTreeNode))
                    {
                        TreeViewStructureNode dataNode = m_dataNodes[tvStructureTreeNode];

                        if (NodeUnregister != null)
                        {
                            // Subscribers receive the group id while the node and its data still
                            // exist.
                            NodeUnregister((string)tvStructureTreeNode.Tag);
                        }

                        dataNode.Release();
                        dataNode.AreaValueChanged -= tvStructNode_AreaValueChanged;
                        dataNode.AreaStyleChanged -= tvStructNode_AreaStyleChanged;

                        m_dataNodes.Remove(tvStructureTreeNode);

                        tvStructureTreeNode.Parent.Nodes.Remove(tvStructureTreeNode);
                    }
                    // The id mapping is dropped even when no data node was found.
                    m_treeViewNodeControls.Remove((string) tvStructureTreeNode.Tag);
                }

                tvStructureTreeNodes.Clear();
                m_treeViewNodeOwners.Remove(ownerId);
            }
        }

        /// <summary>
        /// Only node-level style applications whose node exists are forwarded to their data node.
        /// Any visible change comes back through AreaStyleChanged.
        /// </summary>
        public void UpdateStylesSettings(Dictionary<string, StyleApplicationSetting> styleApplications, IParametersManagerPort pmPort, string modelId)
        {
            m_styleApplications = styleApplications;
            foreach (StyleApplicationSetting styleApplication in styleApplications.Values)
            {
                if (styleApplication.Type == StyleApplicationSetting.eStyleApplicationType.NodeStyleApplication && m_treeViewNodeControls.ContainsKey(styleApplication.NodeId))
                {
                    TreeNodeAdv treeNode = m_treeViewNodeControls[styleApplication.NodeId];
                    // Every node registered in m_treeViewNodeControls has a data node, so this
                    // lookup succeeds.
                    TreeViewStructureNode dataNode = m_dataNodes[treeNode];

                    dataNode.SetStyleApplication(styleApplication, pmPort, modelId);
                }
            }
        }

        /// <summary>
        /// Returns true whenever the id is known. It does not read back whether the expand handlers
        /// let the node open.
        /// </summary>
        public bool Expand(string nodeId)
        {
            bool bExpanded = false;

            if (m_treeViewNodeControls.ContainsKey(nodeId))
            {
                m_treeViewNodeControls[nodeId].Expanded = true;
                bExpanded = true;
            }

            return bExpanded;
        }

        /// <summary>
        /// Finds the next leaf whose label contains dataValue, ignoring case, and selects it.
        /// Example: leaves A "pump1", B "valve", C "pump2". Search("pump") selects A. A second call
        /// resumes at index 1 and selects C. A third call starts past the end, finds nothing and
        /// clears the selection. A fourth call starts again from A. A new search value, or an id no
        /// longer registered, restarts at index 0.
        /// </summary>
        public bool Search(string dataValue)
        {
            bool bFound = false;

            lock (this)
            {
                int iNode;
                List<TreeNodeAdv> allNodes = null;
                if (!m_treeViewNodeControls.ContainsKey(m_currentSearchNodeId) || (m_currentSearchValue != dataValue))
                {
                    m_currentSearchValue = dataValue;
                    // Fresh search: the list holds all leaves and the start index is 0.
                    iNode = GetNodeRecordList(this.Nodes, ref allNodes);
                }
                else
                {
                    // Resumed search: look up the position of the last examined node and start one
                    // past it.
                    iNode = GetNodeRecordList(this.Nodes, m_currentSearchNodeId, ref allNodes);
                    iNode++;
                }

                for (int i = iNode; i < allNodes.Count; i++)
                {
                    TreeNodeAdv node = allNodes[i];

                    if (m_dataNodes.ContainsKey(node))
                    {
                        TreeViewStructureNode structNode = m_dataNodes[node];
                        // Updated for every data node examined, not only for matches. After a hit,
                        // it names the match.
                        m_currentSearchNodeId = structNode.Id;
                        if (structNode.Selectable && structNode.Label.ToLower(CultureInfo.InvariantCulture).Contains(dataValue.ToLower(CultureInfo.InvariantCulture)))
                        {
                            bFound = true;
                            // Replaces the current selection with just the match.
                            base.SetSelectedNode(new ArrayList(){node}, base.SelectedNodes, TreeViewAdvAction.ByKeyboard, true, true);
                            break;
                        }
                    }
                }

            }

            // On a miss, the resume point is reset so the next call starts over, and the selection
            // is emptied.
            if (!bFound)
            {
                m_currentSearchNodeId = string.Empty;
                base.SetSelectedNode(new ArrayList(), base.SelectedNodes, TreeViewAdvAction.ByKeyboard, true, true);
            }

            return bFound;
        }

        public bool Collapse(string nodeId)
        {
            bool bCollapsed = false;

            if (m_treeViewNodeControls.ContainsKey(nodeId))
            {
                m_treeViewNodeControls[nodeId].Expanded = false;
                bCollapsed = true;
            }

            return bCollapsed;
        }

        #endregion

        #region Events

        /// <summary>
        /// Nodes hidden through HideNode (height 0) are marked handled so they are not drawn. A
        /// selected node keeps its label style's font colour, or the control's ForeColor when it
        /// has no label or no label style.
        /// </summary>
        private void ExtPSTreeView_BeforeNodePaint(object sender, TreeNodeAdvPaintEventArgs e)
        {
            if (m_dataNodes.ContainsKey(e.Node))
            {
                if (e.Node.Height == 0)
                {
                    // handle paint by parent and don't draw node
                    e.Handled = true;
                }

                if (e.Selected)
                {
                    // get font color for label
                    StyleDefinitionSetting labelStyle = null;
                    int labelIndex = m_dataNodes[e.Node].LabelIndex;

                    if (labelIndex >= 0)
                    {
                        labelStyle = m_dataNodes[e.Node].Areas[labelIndex].Style;
                    }

                    if (labelStyle != null)
                    {
                        e.ForeColor = labelStyle.FontColor;
                    }
                    else
                    {
                        e.ForeColor = this.ForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag only when every dragged node is managed here and allows dragging. One
        /// unmanaged or non-draggable node blocks the whole drag.
        /// </summary>
        private void ExtPSTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNodeAdv[] itemNodes = e.Item as TreeNodeAdv[];
            bool bDraggable = true;

            foreach (TreeNodeAdv itemNode in itemNodes)
            {
                if (!m_dataNodes.ContainsKey(itemNode) || !m_dataNodes[itemNode].DragAllowed)
                {
                    bDraggable = false;
                    break;
                }
            }

            if (bDraggable)
            {
                this.DoDragDrop(itemNodes, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Only clicks that arrive as MouseEventArgs and hit a node update ClickedNode and raise
        /// AfterClick.
        /// </summary>
        private void ExtPSTreeView_Click(object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (me != null)
            {
                Point point = new Point(me.X, me.Y);
                TreeNodeAdv node = this.GetNodeAtPoint(point, true, true);
                if (node != null)
                {
                    this.ClickedNode = node;
                    if (this.AfterClick != null)
                    {
                        this.AfterClick(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// A disabled node is locked open.
        /// </summary>
        private void ExtPSTreeView_BeforeCollapse(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            if (m_dataNodes.ContainsKey(e.Node) && !(m_dataNodes[e.Node].Selectable))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A disabled node may still expand when its data says it is expanded. This lets the tree
        /// restore a saved expanded state.
        /// </summary>
        private void ExtPSTreeView_BeforeExpand(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            if (m_dataNodes.ContainsKey(e.Node) && !(m_dataNodes[e.Node].Selectable) && !(m_dataNodes[e.Node].Expanded))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Mirrors the collapse into the data node, so the state is there when the node is rebuilt.
        /// </summary>
        private void ExtPSTreeView_AfterCollapse(object sender, TreeViewAdvNodeEventArgs e)
        {
            if (m_dataNodes.ContainsKey(e.Node))
            {
                m_dataNodes[e.Node].Expanded = false;
            }
        }

        /// <summary>
        /// After the mirror update, descendants whose data still says Selected are put back into
        /// the control's selection.
        /// </summary>
        private void ExtPSTreeView_AfterExpand(object sender, TreeViewAdvNodeEventArgs e)
        {
            if (m_dataNodes.ContainsKey(e.Node))
            {
                m_dataNodes[e.Node].Expanded = true;

                SelectChildNodes(e.Node);
            }
        }

        /// <summary>
        /// Cancels the change if any incoming managed node is disabled, or if several nodes are
        /// selected and any of them disallows multi-selection. Otherwise the outgoing nodes'
        /// Selected flags are cleared here, and AfterSelect then sets the flags of the incoming
        /// ones. Unmanaged nodes never block a selection.
        /// </summary>
        private void ExtPSTreeView_BeforeSelect(object sender, TreeViewAdvCancelableSelectionEventArgs args)
        {
            bool bSelectable = true, bCanMultiSelect = true;

            foreach (TreeNodeAdv selectedNode in args.SelectedNodes)
            {
                if (m_dataNodes.ContainsKey(selectedNode))
                {
                    TreeViewStructureNode structNode = m_dataNodes[selectedNode];

                    if (!(structNode.Selectable))
                    {
                        bSelectable = false;
                    }

                    if (!(structNode.MultiSelection))
                    {
                        bCanMultiSelect = false;
                    }
                }
            }

            if (!bCanMultiSelect && (args.SelectedNodes.Count > 1))
            {
                bSelectable = false;
            }

            if (bSelectable)
            {
                SetSelectedNodes(false);
            }
            else
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Marks the now-selected nodes as Selected and repaints their labels with the selection
        /// background.
        /// </summary>
        private void ExtPSTreeView_AfterSelect(object sender, EventArgs e)
        {
            SetSelectedNodes(true);
        }

        /// <summary>
        /// Area changes may be raised off the UI thread. BeginInvoke re-posts the call
        /// asynchronously, and the re-posted call then applies the content. The sender must be a
        /// TreeViewStructureNode.
        /// </summary>
        private void tvStructNode_AreaValueChanged(object sender, AreaChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new InvokeAreaValueChanged(tvStructNode_AreaValueChanged), new object[] { sender, e });
            }
            else
            {
                TreeViewStructureNode structNode = (TreeViewStructureNode)sender;
                SetAreaContent(structNode, e.Area);
            }
        }

        /// <summary>
        /// Routes a style change by area type: label styles change the font and colours, bitmap
        /// styles change the images. Other area types are ignored. The change is marshalled to the
        /// UI thread the same way as value changes.
        /// </summary>
        private void tvStructNode_AreaStyleChanged(object sender, AreaChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new InvokeAreaStyleChanged(tvStructNode_AreaStyleChanged), new object[] { sender, e });
            }
            else
            {
                TreeViewStructureNode structNode = (TreeViewStructureNode)sender;
                StyleDefinitionSetting styleSetting = e.Area.Style;

                switch (e.Area.Type)
                {
                    case eAreaType.Label:
                        {
                            SetLabelFont(structNode, e.Area, e.Area.Style);
                            break;
                        }
                    case eAreaType.Bitmap:
                        {
                            SetAreaBitmap(structNode, e.Area, e.Area.Style);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        #endregion

        #region Public/Protected Methods

        /// <summary>
        /// Runs synchronously on the UI thread. Handlers are detached only on the first call, and
        /// base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DisposeDelegate(Dispose), new object[] { disposing });
                return;
            }

            if (!m_bDisposed)
            {
                this.BeforeSelect -= ExtPSTreeView_BeforeSelect;
                this.AfterSelect -= ExtPSTreeView_AfterSelect;

                this.BeforeExpand -= ExtPSTreeView_BeforeExpand;
                this.AfterExpand -= ExtPSTreeView_AfterExpand;

                this.BeforeCollapse -= ExtPSTreeView_BeforeCollapse;
                this.AfterCollapse -= ExtPSTreeView_AfterCollapse;

                this.Click -= ExtPSTreeView_Click;

                this.ItemDrag -= ExtPSTreeView_ItemDrag;

                this.BeforeNodePaint -= ExtPSTreeView_BeforeNodePaint;

                this.OwnerDrawNodes = false;
                this.KeepDragCapturePoint = false;
                this.AllowDrop = false;

                m_bDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the image list from the control's resources. Image 0 matters beyond its key:
        /// GetImageIndex returns 0 when a bitmap cannot be loaded, so failed bitmaps show this
        /// first image.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtPSTreeView));
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "Empty.ico");
            // 
            // HelpTextControl
            // 
            this.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.HelpTextControl.Location = new System.Drawing.Point(0, 0);
            this.HelpTextControl.Name = "helpText";
            this.HelpTextControl.Size = new System.Drawing.Size(49, 15);
            this.HelpTextControl.TabIndex = 0;
            this.HelpTextControl.Text = "help text";
            this.PSText.AttributeName = "";
            this.PSText.AttributeType = "";
            // 
            // ToolTipControl
            // 
            this.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ToolTipControl.Location = new System.Drawing.Point(0, 0);
            this.ToolTipControl.Name = "toolTip";
            this.ToolTipControl.Size = new System.Drawing.Size(41, 15);
            this.ToolTipControl.TabIndex = 1;
            this.ToolTipControl.Text = "toolTip";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Sets the Selected flag on every managed node in the current selection, then reapplies
        /// its label font. The background colour depends on Selected, so it switches to or from the
        /// selection colour.
        /// </summary>
        private void SetSelectedNodes(bool bSelected)
        {
            if (base.SelectedNodes != null)
            {
                foreach (TreeNodeAdv node in base.SelectedNodes)
                {
                    if (m_dataNodes.ContainsKey(node))
                    {
                        TreeViewStructureNode structNode = m_dataNodes[node];
                        structNode.Selected = bSelected;

                        // update font label
                        if (structNode.LabelIndex >= 0)
                        {
                            NodeArea labelArea = structNode.Areas[structNode.LabelIndex];
                            StyleDefinitionSetting styleSetting = labelArea.Style;
                            SetLabelFont(structNode, labelArea, styleSetting);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recurses into all descendants, including those under collapsed children.
        /// </summary>
        private void SelectChildNodes(TreeNodeAdv treeNode)
        {
            if (treeNode.HasChildren)
            {
                foreach (TreeNodeAdv node in treeNode.Nodes)
                {
                    if (m_dataNodes.ContainsKey(node) && m_dataNodes[node].Selected && !node.IsSelected)
                    {
                        base.SelectedNodes.Add(node);
                    }

                    SelectChildNodes(node);
                }
            }
        }

        #region Node Area operations

        /// <summary>
        /// Depth-first over the subgroups. An existing node is only descended into, and its areas
        /// are not reapplied. A new node is registered in both maps and in the owner list before
        /// SetNodeAreasContent runs, because the area setters look the node up by id. Expansion and
        /// selection are then restored from the data node.
        /// </summary>
        private void CreateAndUpdateNode(string ownerId, IGroup rootGroup, TreeNodeAdvCollection rootChildren)
        {
            IList<TreeNodeAdv> tvStructureTreeNodes = m_treeViewNodeOwners[ownerId];

            foreach (IGroup subGroup in rootGroup.GetSubgroups())
            {
                TreeNodeAdv tvNode = null;

                // update node
                if (m_treeViewNodeControls.ContainsKey(subGroup.Id))
                {
                    tvNode = m_treeViewNodeControls[subGroup.Id];
                }
                else
                {
                    // create node
                    TreeViewStructureNode dataNode = new TreeViewStructureNode(subGroup.Id, subGroup);
                    tvNode = new TreeNodeAdv();
                    tvNode.Tag = subGroup.Id;

                    m_dataNodes.Add(tvNode, dataNode);

                    dataNode.AreaValueChanged += new EventHandler<AreaChangedEventArgs>(tvStructNode_AreaValueChanged);
                    dataNode.AreaStyleChanged += new EventHandler<AreaChangedEventArgs>(tvStructNode_AreaStyleChanged);
                    
                    m_treeViewNodeControls.Add(subGroup.Id, tvNode);
                    tvStructureTreeNodes.Add(tvNode);
                    rootChildren.Add(tvNode);

                    // update data node
                    SetNodeAreasContent(dataNode);

                    // update expanded
                    tvNode.Expanded = dataNode.Expanded;

                    // update selected
                    if (dataNode.Selected)
                    {
                        // Assigning SelectedNode replaces any earlier selection. When several new
                        // nodes are flagged Selected, the last one created wins.
                        this.SelectedNode = tvNode;
                    }
                }

                CreateAndUpdateNode(ownerId, subGroup, tvNode.Nodes);
            }
        }

        /// <summary>
        /// Applies every area in list order. SetAreaBitmap places each image by the area's position
        /// in this list.
        /// </summary>
        private void SetNodeAreasContent(TreeViewStructureNode node)
        {
            foreach (NodeArea nodeArea in node.Areas)
            {
                SetAreaContent(node, nodeArea);
            }
        }

        /// <summary>
        /// Label areas set the node text. Bitmap areas use their own value as the path, and any
        /// styled bitmap is applied later through AreaStyleChanged. Other types are ignored.
        /// </summary>
        private void SetAreaContent(TreeViewStructureNode parentNode, NodeArea area)
        {
            switch (area.Type)
            {
                case eAreaType.Label:
                    {
                        SetAreaText(parentNode, area.Value);
                        break;
                    }
                case eAreaType.Bitmap:
                    {
                        SetAreaBitmap(parentNode, area, area.Value);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        #region Area Text Operations

        /// <summary>
        /// The id must already be registered in m_treeViewNodeControls, or the lookup throws. A
        /// hidden node gets empty text.
        /// </summary>
        private void SetAreaText(TreeViewStructureNode parentNode, string textValue)
        {
            TreeNodeAdv treeNode = m_treeViewNodeControls[parentNode.Id];

            if (treeNode.Height == 0)
            {
                treeNode.Text = string.Empty;
            }
            else
            {
                treeNode.Text = textValue;
            }
        }

        /// <summary>
        /// A style is used only when it is a text style with a font name and a size above 0.
        /// Otherwise the control's font and colours apply. In both cases a selected node's
        /// background goes through _GetSelectionBackColor. Non-label areas are ignored.
        /// </summary>
        private void SetLabelFont(TreeViewStructureNode parentNode, NodeArea area, StyleDefinitionSetting style)
        {
            switch (area.Type)
            {
                case eAreaType.Label:
                    {
                        if (style != null && (style.Type == StyleDefinitionSetting.eStyleType.TextStyle) && !string.IsNullOrEmpty(style.FontName) && style.FontSize > 0)
                        {
                            FontStyle fontStyle = FontStyle.Regular;
                            Color backColor = style.BackColor;

                            if (parentNode.Selected)
                            {
                                backColor = StyleDefinitionSetting._GetSelectionBackColor(backColor);
                            }

                            if (style.Bold)
                            {
                                fontStyle |= FontStyle.Bold;
                            }

                            if (style.Italic)
                            {
                                fontStyle |= FontStyle.Italic;
                            }

                            // A new Font is built on every call from the style's name, size and
                            // bold/italic flags.
                            SetLabelFont(parentNode, new Font(style.FontName, (float)style.FontSize, fontStyle), style.FontColor, backColor);
                        }
                        else
                        {
                            Color backColor = this.BackColor;

                            if (parentNode.Selected)
                            {
                                backColor = StyleDefinitionSetting._GetSelectionBackColor(backColor);
                            }

                            SetLabelFont(parentNode, this.Font, this.ForeColor, backColor);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the font, background brush and text colour onto the tree node registered under
        /// the data node's id.
        /// </summary>
        private void SetLabelFont(TreeViewStructureNode parentNode, Font font, Color textColor, Color backColor)
        {
            TreeNodeAdv treeNode = m_treeViewNodeControls[parentNode.Id];
            treeNode.Font = font;
            treeNode.Background = new BrushInfo(backColor);
            treeNode.TextColor = textColor;
        }

        #endregion

        #region Area bitmap operations

        /// <summary>
        /// Returns the cached index when the path is already a key. Otherwise it loads the file and
        /// appends it, so the new index equals the old count. Example: with only the resource image
        /// present, the first new bitmap gets index 1. A load failure returns 0, the resource
        /// image.
        /// </summary>
        private int GetImageIndex(string bitmapPath)
        {
            Image image = null;
            int imageIndex = 0;
            if (!m_imageList.Images.ContainsKey(bitmapPath))
            {
                if (GetFullAbsoluteBitmapsPath != null)
                {
                    bitmapPath = GetFullAbsoluteBitmapsPath(bitmapPath);
                }

                try
                {
                    image = Image.FromFile(bitmapPath);
                }
                catch (OutOfMemoryException)
                {
                    // don't throw any exception
                }
                catch (FileNotFoundException)
                {
                    // don't throw any exception
                }
                catch (ArgumentException)
                {
                    // don't throw any exception
                }

                if (image != null)
                {
                    imageIndex = m_imageList.Images.Count;
                    m_imageList.Images.Add(bitmapPath, image);
                }
            }
            else
            {
                imageIndex = m_imageList.Images.IndexOfKey(bitmapPath);
            }

            return imageIndex;
        }

        /// <summary>
        /// A null or non-bitmap style passes an empty path. The string overload then falls back to
        /// the area's own value.
        /// </summary>
        private void SetAreaBitmap(TreeViewStructureNode parentNode, NodeArea area, StyleDefinitionSetting style)
        {
            if (area.Type == eAreaType.Bitmap)
            {
                if (style == null || (style.Type != StyleDefinitionSetting.eStyleType.BmpStyle))
                {
                    SetAreaBitmap(parentNode, area, string.Empty);
                }
                else
                {
                    SetAreaBitmap(parentNode, area, style.BitmapPath);
                }
            }
        }

        /// <summary>
        /// At height 0, all images are removed. Otherwise areas after the label go to the right
        /// images at position iArea − (LabelIndex + 1), and all others to the left at iArea.
        /// Example: areas [bmp, label, bmp, bmp] with LabelIndex 1 put area 0 at left[0] and area 3
        /// at right[1]. With LabelIndex −1, every area goes to the right at its own index.
        /// </summary>
        private void SetAreaBitmap(TreeViewStructureNode parentNode, NodeArea area, string bitmapPath)
        {
            int iArea, iImage = 0;
            bool isStandardBitmap = false;
            TreeNodeAdv treeNode = m_treeViewNodeControls[parentNode.Id];

            if (treeNode.Height == 0)
            {
                treeNode.ResetLeftImageIndices();
                treeNode.ResetRightImageIndices();
            }
            else
            {
                if (string.IsNullOrEmpty(bitmapPath))
                {
                    bitmapPath = area.Value;
                    isStandardBitmap = true;
                }

                iImage = GetImageIndex(bitmapPath);
                // A styled bitmap that yields index 0 is retried with the area's own value.
                if (iImage == 0 && !isStandardBitmap)
                {
                    iImage = GetImageIndex(area.Value);
                }

                iArea = parentNode.Areas.IndexOf(area);

                if (iArea > parentNode.LabelIndex)
                {
                    int iAreaRight = iArea - (parentNode.LabelIndex + 1);
                    treeNode.RightImageIndices = _EnsureImageIndicesArraySize(treeNode.RightImageIndices, iAreaRight + 1);
                    treeNode.RightImageIndices[iAreaRight] = iImage;
                }
                else
                {
                    int iAreaLeft = iArea;
                    treeNode.LeftImageIndices = _EnsureImageIndicesArraySize(treeNode.LeftImageIndices, iAreaLeft + 1);
                    treeNode.LeftImageIndices[iAreaLeft] = iImage;
                }
            }


        }

        /// <summary>
        /// When the array is not longer than size, a copy of exactly size entries is returned, with
        /// new slots at 0 (the resource image). Otherwise the same array is returned. Example: [4]
        /// with size 2 gives [4, 0].
        /// </summary>
        private static int[] _EnsureImageIndicesArraySize(int[] imageIndices, int size)
        {
            int[] newImageIndices = imageIndices;
            if (imageIndices.Length <= size)
            {
                newImageIndices = new int[size];
                if (imageIndices.Length > 0)
                {
                    imageIndices.CopyTo(newImageIndices, 0);
                }
            }

            return newImageIndices;
        }

        #endregion

        #region Node search

        /// <summary>
        /// Collects every leaf without looking for a position, so the returned index stays 0.
        /// </summary>
        private int GetNodeRecordList(TreeNodeAdvCollection treeNodes, ref List<TreeNodeAdv> nodeList)
        {
            return GetNodeRecordList(treeNodes, null, ref nodeList);
        }

        private int GetNodeRecordList(TreeNodeAdvCollection treeNodes, string nodeId, ref List<TreeNodeAdv> nodeList)
        {
            return GetNodeRecordList(treeNodes, nodeId, 0, ref nodeList);
        }
        
        /// <summary>
        /// Adds only childless nodes, in depth-first order, so Search only ever matches leaves.
        /// nodeIndex is passed down and returned from each subtree, so a match found deep inside
        /// comes back out. With no match, the starting value of 0 is returned.
        /// </summary>
        private int GetNodeRecordList(TreeNodeAdvCollection treeNodes, string nodeId, int nodeIndex, ref List<TreeNodeAdv> nodeList)
        {
            if (nodeList == null)
            {
                nodeList = new List<TreeNodeAdv>();
            }

            foreach (TreeNodeAdv node in treeNodes)
            {
                if (!node.HasChildren)
                {
                    nodeList.Add(node);
                    if (!string.IsNullOrEmpty(nodeId) && node.Tag.ToString() == nodeId)
                    {
                        nodeIndex = nodeList.IndexOf(node);
                    }
                }
                else
                {
                    nodeIndex = GetNodeRecordList(node.Nodes, nodeId, nodeIndex, ref nodeList);
                }
            }

            return nodeIndex;
        }

        #endregion

        #endregion

        #endregion
    }
}

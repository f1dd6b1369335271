/*
 * Extends a Syncfusion-based tree view so that several owners can build parts of one tree from
 * TreeViewStructureNode hierarchies, each keyed by an id. Four dictionaries tie the pieces
 * together: owner to created nodes, id to node control, node control to its data node, and hidden
 * node to its saved height. Selection, expand, collapse, paint and drag events consult the data
 * node to allow or refuse an action and to keep the data flags in step with the control. Area
 * content (text and bitmaps) and label fonts are derived from the data node's areas, and bitmaps
 * are loaded into one shared image list. A search walks the leaves in order and keeps its position
 * between calls, so the same value moves on to the next match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Threading;

using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Tools;

using GUILibrary.Controls.Syncfusion;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSTreeView;

using StyleDefinitionSetting = GUILibraryInterfaces.DataObjects.Common.StyleDefinitionSetting;
using System.Globalization;

namespace CommonFmkHmiLib.Controls.ExtPSTreeView
{
    public sealed class ExtPSTreeView : PSTreeView
    {
        #region Atributes

        /// <summary>
        /// Shared by the left and right image slots of every node, so an index from GetImageIndex
        /// is valid on either side; index 0 is the first image from the resource stream, keyed
        /// "Empty.ico", and is the fallback when a bitmap cannot be loaded.
        /// </summary>
        private ImageList m_imageList;
        private IContainer components;
        private bool m_bDisposed;
        /// <summary>
        /// Search cursor: the id of the last leaf the search examined, together with the value
        /// searched; both are read on the next Search call to decide whether to resume or restart.
        /// </summary>
        private string m_currentSearchNodeId = String.Empty;
        private string m_currentSearchValue = String.Empty;
        private readonly string _fullAbsoluteBitmapsPath;
        private readonly string _treeViewBitmapsAbsolutePath;

        public event EventHandler AfterClick;
        public event NodeRegisterEventHandler NodeRegister;
        public event NodeUnregisterEventHandler NodeUnregister;
        public event GetTreeNodesEventHandler GetTreeNodesEvent;
        public event GetTreeNodeStructureHandler GetTreeNodeStructureEvent;
        public event GetSubGroupsHandler GetSubGroupsEvent;
        public event UpdateLoadedTreeNodeStructureHandler UpdateLoadedTreeNodeStructure;

        /// <summary>
        /// Owner id to the node controls created for that owner, in creation order; ReleaseByOwner
        /// walks this list to remove exactly those nodes.
        /// </summary>
        private readonly Dictionary<string, IList<TreeNodeAdv>> _mTreeViewNodeOwners = new Dictionary<string, IList<TreeNodeAdv>>();
        /// <summary>
        /// Node id to its control; the id is also stored in the control's Tag, which is how
        /// ReleaseByOwner and the search map a control back to its key.
        /// </summary>
        private readonly Dictionary<string, TreeNodeAdv> _mTreeViewNodeControls = new Dictionary<string, TreeNodeAdv>();
        /// <summary>
        /// Control to the data node that describes it; nodes missing from this map are ignored by
        /// every handler and by the select, enable and hide operations.
        /// </summary>
        private readonly Dictionary<TreeNodeAdv, TreeViewStructureNode> _mDataNodes = new Dictionary<TreeNodeAdv, TreeViewStructureNode>();
        /// <summary>
        /// Replaced wholesale by UpdateStylesSettings; the passed dictionary is kept by reference.
        /// </summary>
        private Dictionary<string, StyleApplicationSetting> _mStyleApplications = new Dictionary<string, StyleApplicationSetting>();
        /// <summary>
        /// Height each node had before it was hidden, so showing it again restores that height; a
        /// height of 0 is how this control marks a node as hidden.
        /// </summary>
        private readonly Dictionary<TreeNodeAdv, int> _mHiddenNodeHeights = new Dictionary<TreeNodeAdv, int>();
        #endregion

        #region Private operations
        /// <summary>
        /// The same image list is assigned to both image sides before any node is created. Any
        /// failure to load the background image is swallowed, leaving the control usable without a
        /// background.
        /// </summary>
        public ExtPSTreeView(string absoluteBitmapsPath, string treeViewBackgroundImagePathName)
        {
            InitializeComponent();

            LeftImageList = (m_imageList);
            RightImageList = (m_imageList);

            _fullAbsoluteBitmapsPath = absoluteBitmapsPath;

            FullRowSelect = true;
            SelectedNodeBackground = new BrushInfo(Color.Transparent);
            InactiveSelectedNodeBackground = SelectedNodeBackground;
            OwnerDrawNodes = true;
            KeepDragCapturePoint = true;
            AllowDrop = true;
            SelectionMode = TreeSelectionMode.MultiSelectAll;
            // Each handler attached here is detached in Dispose, guarded so it happens only once.
            BeforeSelect += ExtPSTreeView_BeforeSelect;
            AfterSelect += ExtPSTreeView_AfterSelect;
            BeforeExpand += ExtPSTreeView_BeforeExpand;
            AfterExpand += ExtPSTreeView_AfterExpand;
            BeforeCollapse += ExtPSTreeView_BeforeCollapse;
            AfterCollapse += ExtPSTreeView_AfterCollapse;
            Click += ExtPSTreeView_Click;
            ItemDrag += ExtPSTreeView_ItemDrag;
            BeforeNodePaint += ExtPSTreeView_BeforeNodePaint;

            try
            {
                if (File.Exists(treeViewBackgroundImagePathName))
                {
                    // The image is loaded from the bitmaps path joined with the given name, while
                    // the existence check above uses the name alone.
                    _treeViewBitmapsAbsolutePath = absoluteBitmapsPath + treeViewBackgroundImagePathName;
                    BackgroundImage = Image.FromFile(_treeViewBitmapsAbsolutePath);
                    BackgroundImageLayout = ImageLayout.Zoom;
                }
            }
            catch (OutOfMemoryException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Inicializacion de los componentes del control de PSTreeView
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExtPSTreeView));
            this.m_imageList = new ImageList(this.components);
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // m_imageList
            // 
            m_imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            m_imageList.TransparentColor = Color.Transparent;
            m_imageList.Images.SetKeyName(0, "Empty.ico");
            // 
            // TreeViewControl
            // 
            BorderColor = Color.FromArgb(159, 160, 164);
            BorderStyle = BorderStyle.FixedSingle;
            // 
            // HelpTextControl
            // 
            HelpTextControl.BorderStyle = BorderStyle.FixedSingle;
            HelpTextControl.Location = new Point(0, 0);
            HelpTextControl.Name = "helpText";
            HelpTextControl.Size = new Size(49, 15);
            HelpTextControl.TabIndex = 0;
            HelpTextControl.Text = "help text";
            // 
            // PSText
            // 
            this.PSText.AttributeName = "";
            this.PSText.AttributeType = "";
            this.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.actual;
            // 
            // ToolTipControl
            // 
            this.ToolTipControl.BackColor = SystemColors.Info;
            this.ToolTipControl.BorderStyle = BorderStyle.FixedSingle;
            this.ToolTipControl.Location = new Point(0, 0);
            this.ToolTipControl.Name = "toolTip";
            this.ToolTipControl.Size = new Size(41, 15);
            this.ToolTipControl.TabIndex = 1;
            this.ToolTipControl.Text = "toolTip";
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Lets Dispose re-invoke itself on the thread that owns the control handle.
        /// </summary>
        private delegate void DisposeDelegate(bool disposing);

        /// <summary>
        /// When called from another thread, the call is marshalled through Invoke and runs again on
        /// the control's thread. The handler detach and flag reset run only on the first call,
        /// while base.Dispose runs on every call that reaches the else branch.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (InvokeRequired)
            {
                object[] objArray = { disposing };
                Invoke(new DisposeDelegate(Dispose), objArray);
            }
            else
            {
                if (!m_bDisposed)
                {
                    BeforeSelect -= ExtPSTreeView_BeforeSelect;
                    AfterSelect -= ExtPSTreeView_AfterSelect;
                    BeforeExpand -= ExtPSTreeView_BeforeExpand;
                    AfterExpand -= ExtPSTreeView_AfterExpand;
                    BeforeCollapse -= ExtPSTreeView_BeforeCollapse;
                    AfterCollapse -= ExtPSTreeView_AfterCollapse;
                    Click -= ExtPSTreeView_Click;
                    ItemDrag -= ExtPSTreeView_ItemDrag;
                    BeforeNodePaint -= ExtPSTreeView_BeforeNodePaint;
                    OwnerDrawNodes = false;
                    KeepDragCapturePoint = false;
                    AllowDrop = false;
                    m_bDisposed = true;
                }

                base.Dispose(disposing);
            }
        }

        #endregion

        #region Public propperties

        /// <summary>
        /// Node under the mouse at the last click on a node; AfterClick carries empty arguments, so
        /// subscribers read this property to learn which node was clicked.
        /// </summary>
        public TreeNodeAdv ClickedNode
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a new list built from the keys, so callers can modify it or hold it while nodes
        /// are added or released without touching the internal map.
        /// </summary>
        public IList<string> NodeIdList
        {
            get
            {
                return new List<string>(_mTreeViewNodeControls.Keys);
            }
        }

        public IList<TreeNodeAdv> NodeList
        {
            get
            {
                return new List<TreeNodeAdv>(_mTreeViewNodeControls.Values);
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Unknown ids return false without touching the selection.
        /// </summary>
        public bool SelectNode(string nodeId)
        {
            bool bRes = false;

            if (_mTreeViewNodeControls.ContainsKey(nodeId))
            {
                bRes = SelectNode(_mTreeViewNodeControls[nodeId]);
            }

            return bRes;
        }

        /// <summary>
        /// If something is already selected and this node allows multi-selection, the node is added
        /// to the selection; otherwise it replaces the selection. The result is read back from the
        /// selection rather than assumed, so it is false when the change did not take effect, and
        /// false for any node not in the data map.
        /// </summary>
        public bool SelectNode(TreeNodeAdv node)
        {
            bool bRes = false;

            if (_mDataNodes.ContainsKey(node))
            {
                if ((SelectedNodes.Count > 0) && _mDataNodes[node].MultiSelection)
                {
                    SelectedNodes.Add(node);
                    bRes = SelectedNodes.Contains(node);
                }
                else
                {
                    SelectedNode = (node);
                    bRes = (SelectedNode == node);
                }
            }

            return bRes;
        }

        /// <summary>
        /// Unknown ids return false.
        /// </summary>
        public bool EnableNode(string nodeId, bool bEnable)
        {
            bool bRes = false;

            if (_mTreeViewNodeControls.ContainsKey(nodeId))
            {
                bRes = EnableNode(_mTreeViewNodeControls[nodeId], bEnable);
            }

            return bRes;
        }

        /// <summary>
        /// Only the data flag Selectable is changed; the control's Enabled is left as it is.
        /// Disabling also drops the node from the selection, by removing it from the
        /// multi-selection or by clearing SelectedNode. The BeforeSelect handler later refuses any
        /// selection that includes a node with Selectable false.
        /// </summary>
        public bool EnableNode(TreeNodeAdv node, bool bEnable)
        {
            bool bRes = false;

            if (_mDataNodes.ContainsKey(node))
            {
                _mDataNodes[node].Selectable = bEnable;

                if (!bEnable)
                {
                    if (_mDataNodes[node].MultiSelection && SelectedNodes.Contains(node))
                    {
                        SelectedNodes.Remove(node);

                        return bRes;
                    }
                    if (!_mDataNodes[node].MultiSelection && SelectedNode == node)
                    {
                        SelectedNode = null;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Unknown ids return false.
        /// </summary>
        public bool HideNode(string nodeId, bool bHide)
        {
            bool bRes = false;

            if (_mTreeViewNodeControls.ContainsKey(nodeId))
            {
                bRes = HideNode(_mTreeViewNodeControls[nodeId], bHide);
            }

            return bRes;
        }

        /// <summary>
        /// Hiding sets the node's height to 0, which the paint handler treats as "do not draw".
        /// Showing it again restores the stored height, and SetNodeAreasContent then rebuilds text
        /// and images, which are blanked while the height is 0. Hiding also removes the node from
        /// the selection in the same way as EnableNode.
        /// </summary>
        public bool HideNode(TreeNodeAdv node, bool bHide)
        {
            bool bRes = false;

            if (_mDataNodes.ContainsKey(node))
            {
                if (bHide)
                {
                    // Se desactiva el sub-arbol del nodo
                    if (node.Height > 0)
                    {
                        // Only a positive height is saved, so hiding an already hidden node keeps
                        // the earlier height instead of overwriting it with 0.
                        if (_mHiddenNodeHeights.ContainsKey(node))
                        {
                            _mHiddenNodeHeights[node] = node.Height;
                        }
                        else
                        {
                            _mHiddenNodeHeights.Add(node, node.Height);
                        }
                    }
                    node.Height = 0;
                }
                else
                {
                    // Se activa el sub-arbol del nodo

                    if (_mHiddenNodeHeights.ContainsKey(node))
                    {
                        // A node never hidden through here has no saved height and keeps its
                        // current one.
                        node.Height = _mHiddenNodeHeights[node];
                    }
                }

                // Runs after the height change because SetAreaText and SetAreaBitmap read the
                // height: 0 clears the text and image indices, and any other value restores them
                // from the areas.
                SetNodeAreasContent(_mDataNodes[node]);

                if (bHide)
                {
                    if (_mDataNodes[node].MultiSelection && SelectedNodes.Contains(node))
                    {
                        SelectedNodes.Remove(node);

                        return bRes;
                    }
                    if (!_mDataNodes[node].MultiSelection && SelectedNode == node)
                    {
                        SelectedNode = null;
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Null or empty owner ids and null structures are ignored. The owner list must exist
        /// before CreateAndUpdateNode, which indexes it directly. The root structure node itself
        /// gets no control; its children are added to the top level.
        /// </summary>
        public void UpdateByOwner(string ownerId, TreeViewStructureNode treeViewStructureNodes)
        {
            if (!String.IsNullOrEmpty(ownerId) && treeViewStructureNodes != null)
            {
                if (!_mTreeViewNodeOwners.ContainsKey(ownerId))
                {
                    _mTreeViewNodeOwners.Add(ownerId, new List<TreeNodeAdv>());
                }

                CreateAndUpdateNode(ownerId, treeViewStructureNodes, Nodes);
            }
        }

        /// <summary>
        /// Nothing happens for owners that were never registered through UpdateByOwner.
        /// </summary>
        public void ScanAllNodes(string ownerId, TreeViewStructureNode rootGroupId)
        {
            if (!String.IsNullOrEmpty(ownerId)
                && rootGroupId != null
                && _mTreeViewNodeOwners.ContainsKey(ownerId))
            {
                // Wdigets recursive scan
                RecursiveNodeScan(ownerId, rootGroupId);
            }
        }

        /// <summary>
        /// Depth-first: raises NodeRegister for each descendant that has a control, then descends
        /// into it. A child without a control is skipped together with its whole subtree, and the
        /// starting node is never reported.
        /// </summary>
        private void RecursiveNodeScan(string ownerId, TreeViewStructureNode treeViewStructureNode)
        {
            foreach (TreeViewStructureNode node in treeViewStructureNode.ChildNodes)
            {
                if (_mTreeViewNodeControls.ContainsKey(node.Id))
                {
                    TreeNodeAdv subNode = _mTreeViewNodeControls[node.Id];

                    if (NodeRegister != null)
                    {
                        NodeRegister(this, subNode, node.Id);
                    }
                    RecursiveNodeScan(ownerId, node);
                }
            }
        }

        /// <summary>
        /// The selection is cleared first so that no removed node stays selected. Nodes are then
        /// removed last-created first, so children, which are created after their parents, leave
        /// before them. Each removed node raises NodeUnregister with its id and is dropped from the
        /// data map, its parent's collection and the id map, and then the owner entry itself is
        /// removed.
        /// </summary>
        public void ReleaseByOwner(string ownerId)
        {
            if (_mTreeViewNodeOwners.ContainsKey(ownerId))
            {
                SelectedNode = null;

                IList<TreeNodeAdv> collNodes = _mTreeViewNodeOwners[ownerId];

                // Counts down from Count to 1 and reads index - 1. For three nodes it visits
                // indices 2, 1 and 0.
                for (var index = collNodes.Count; index > 0; index--)
                {
                    var node = collNodes[index - 1];

                    if (_mDataNodes.ContainsKey(node))
                    {
                        if (NodeUnregister != null)
                        {
                            NodeUnregister((string)node.Tag);
                        }

                        _mDataNodes.Remove(node);
                        node.Parent.Nodes.Remove(node);
                    }

                    _mTreeViewNodeControls.Remove((string)node.Tag);
                }

                collNodes.Clear();

                _mTreeViewNodeOwners.Remove(ownerId);
            }
        }

        /// <summary>
        /// Only settings of the area type whose node id is registered are applied to the data
        /// nodes. This updates the areas' stored style settings and does not repaint or reapply
        /// fonts here.
        /// </summary>
        public void UpdateStylesSettings(Dictionary<string, StyleApplicationSetting> styleApplications)
        {
            _mStyleApplications = styleApplications;

            foreach (StyleApplicationSetting styleApplicationSetting in styleApplications.Values)
            {
                if (styleApplicationSetting.Type == eStyleApplicationType.StyleApplicationTypeArea
                    && _mTreeViewNodeControls.ContainsKey(styleApplicationSetting.NodeId))
                {
                    TreeNodeAdv node = _mTreeViewNodeControls[styleApplicationSetting.NodeId];
                    TreeViewStructureNode treeViewStructureNode = _mDataNodes[node];

                    SetStyleApplication(treeViewStructureNode, styleApplicationSetting);
                }
            }
        }

        /// <summary>
        /// AreaNumber is 1-based: AreaNumber 2 writes into Areas[1]. Values of 0 or below, or above
        /// the area count, are ignored. An existing entry for the same StyleElementValue is removed
        /// first, so the new style replaces it instead of making Add throw on a duplicate key.
        /// </summary>
        private void SetStyleApplication(TreeViewStructureNode treeViewStructureNode, StyleApplicationSetting styleApplicationSetting)
        {
            if (treeViewStructureNode.Areas.Count > 0
                && styleApplicationSetting.AreaNumber > 0
                && styleApplicationSetting.AreaNumber <= treeViewStructureNode.Areas.Count)
            {
                NodeArea area = treeViewStructureNode.Areas[styleApplicationSetting.AreaNumber - 1];

                if (area.StyleDefinitionSettings.ContainsKey(styleApplicationSetting.StyleElementValue))
                {
                    area.StyleDefinitionSettings.Remove(styleApplicationSetting.StyleElementValue);
                }

                area.StyleDefinitionSettings.Add(styleApplicationSetting.StyleElementValue, styleApplicationSetting.Style);
            }
        }

        /// <summary>
        /// Returns true whenever the id is registered, regardless of whether a BeforeExpand handler
        /// let the node open.
        /// </summary>
        public bool Expand(string nodeId)
        {
            bool bRes = false;

            if (_mTreeViewNodeControls.ContainsKey(nodeId))
            {
                _mTreeViewNodeControls[nodeId].Expanded = true;

                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Only leaves are searched, in depth-first order, matching Selectable nodes whose label
        /// contains the value case-insensitively under the invariant culture. A new value, or a
        /// cursor id that is no longer registered, starts from the first leaf; repeating the same
        /// value resumes after the last examined leaf. Example: leaves A, B, C with A and C
        /// matching. The first call selects A. The second resumes at index 0 + 1 and selects C. The
        /// third resumes at 3, finds nothing, clears the selection and resets the cursor, so a
        /// fourth call selects A again.
        /// </summary>
        public bool Search(string dataValue)
        {
            bool bRes = false;

            lock (this)
            {
                List<TreeNodeAdv> nodeList = null;
                int nodeIndex;

                if (!_mTreeViewNodeControls.ContainsKey(m_currentSearchNodeId) || (m_currentSearchValue != dataValue))
                {
                    m_currentSearchValue = dataValue;

                    nodeIndex = GetNodeRecordList(Nodes, ref nodeList);
                }
                else
                {
                    // GetNodeRecordList returns the position of the cursor leaf in the flattened
                    // list, and the scan starts just after it.
                    nodeIndex = GetNodeRecordList(Nodes, m_currentSearchNodeId, ref nodeList) + 1;
                }

                for (int index = nodeIndex; index < nodeList.Count; index++)
                {
                    if (_mDataNodes.ContainsKey(nodeList[index]))
                    {
                        var secondData = _mDataNodes[nodeList[index]];

                        // The cursor moves on every examined leaf, matching or not.
                        m_currentSearchNodeId = secondData.Id;

                        if (secondData.Selectable
                            && secondData.Label.ToLower(CultureInfo.InvariantCulture).Contains(dataValue.ToLower(CultureInfo.InvariantCulture)))
                        {
                            bRes = true;

                            // The match is set as the only selected node.
                            SetSelectedNode(new ArrayList { nodeList[index] }, SelectedNodes, TreeViewAdvAction.ByKeyboard, true, true);

                            break;
                        }
                    }
                }
            }

            // No match: the cursor is cleared so the next call starts from the top, and the
            // selection is emptied.
            if (!bRes)
            {
                m_currentSearchNodeId = String.Empty;

                SetSelectedNode(new ArrayList(), SelectedNodes, TreeViewAdvAction.ByKeyboard, true, true);
            }

            return bRes;
        }

        /// <summary>
        /// Returns true whenever the id is registered, like Expand.
        /// </summary>
        public bool Collapse(string nodeId)
        {
            bool bRes = false;

            if (_mTreeViewNodeControls.ContainsKey(nodeId))
            {
                _mTreeViewNodeControls[nodeId].Expanded = false;

                bRes = true;
            }

            return bRes;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Zero-height nodes are marked handled so they are not drawn. For a selected, selectable
        /// node, the text color comes from the label area's style, or from the control's ForeColor
        /// when there is no label area (LabelIndex below 0) or that area has no style.
        /// </summary>
        private void ExtPSTreeView_BeforeNodePaint(object sender, TreeNodeAdvPaintEventArgs e)
        {
            // Check the data context of the node
            if (_mDataNodes.ContainsKey(e.Node))
            {
                if (e.Node.Height == 0)
                {
                    e.Handled = true;
                }

                if (_mDataNodes[e.Node].Selectable
                    && e.Selected)
                {
                    StyleDefinitionSetting style = null;
                    int labelIndex = _mDataNodes[e.Node].LabelIndex;

                    if (labelIndex >= 0)
                    {
                        style = _mDataNodes[e.Node].Areas[labelIndex].Style;
                    }

                    if (style != null)
                    {
                        e.ForeColor = (style.FontColor);
                    }
                    else
                    {
                        e.ForeColor = ForeColor;
                    }
                }
            }
        }

        /// <summary>
        /// The drag starts only if every dragged node is registered and allows dragging; a single
        /// node that fails this cancels the whole drag.
        /// </summary>
        private void ExtPSTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNodeAdv[] nodes = e.Item as TreeNodeAdv[];
            bool bStartDrag = true;

            foreach (TreeNodeAdv node in nodes)
            {
                if (!_mDataNodes.ContainsKey(node) || !_mDataNodes[node].DragAllowed)
                {
                    bStartDrag = false;

                    break;
                }
            }

            if (bStartDrag)
            {
                DoDragDrop(nodes, (DragDropEffects.Copy | DragDropEffects.Move));
            }
        }

        /// <summary>
        /// Click events whose arguments are not MouseEventArgs are ignored, and so are clicks that
        /// hit no node. ClickedNode is set before AfterClick is raised so subscribers can read it.
        /// </summary>
        private void ExtPSTreeView_Click(object sender, EventArgs e)
        {
            MouseEventArgs mouseEvent = e as MouseEventArgs;

            if (mouseEvent != null)
            {
                var point = new Point(mouseEvent.X, mouseEvent.Y);
                var node = GetNodeAtPoint(point, true, true);

                if (node != null)
                {
                    ClickedNode = node;

                    if (AfterClick != null)
                    {
                        AfterClick(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// A node whose data says it is not selectable cannot be collapsed by the user.
        /// </summary>
        private void ExtPSTreeView_BeforeCollapse(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            if (_mDataNodes.ContainsKey(e.Node)
                && !_mDataNodes[e.Node].Selectable)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A non-selectable node can be expanded only when its data already marks it as expanded;
        /// otherwise the expansion is cancelled.
        /// </summary>
        private void ExtPSTreeView_BeforeExpand(object sender, TreeViewAdvCancelableNodeEventArgs e)
        {
            if (_mDataNodes.ContainsKey(e.Node)
                && !_mDataNodes[e.Node].Selectable
                && !_mDataNodes[e.Node].Expanded)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keeps the data node's Expanded flag equal to the control's state.
        /// </summary>
        private void ExtPSTreeView_AfterCollapse(object sender, TreeViewAdvNodeEventArgs e)
        {
            if (_mDataNodes.ContainsKey(e.Node))
            {
                _mDataNodes[e.Node].Expanded = false;
            }
        }

        /// <summary>
        /// Besides syncing the flag, descendants whose data says Selected are added back to the
        /// selection, so a previous selection reappears when the branch is opened.
        /// </summary>
        private void ExtPSTreeView_AfterExpand(object sender, TreeViewAdvNodeEventArgs e)
        {
            if (_mDataNodes.ContainsKey(e.Node))
            {
                _mDataNodes[e.Node].Expanded = true;

                SelectChildNodes(e.Node);
            }
        }

        /// <summary>
        /// Cancels the change when any registered node in the new selection is not selectable, or
        /// when more than one node is selected and at least one of them does not allow
        /// multi-selection. Unregistered nodes do not affect the decision. When the change is
        /// allowed, SetSelectedNodes(false) runs on the selection as it stands before the change,
        /// unmarking those nodes and restoring their label colors; AfterSelect then marks the new
        /// ones.
        /// </summary>
        private void ExtPSTreeView_BeforeSelect(object sender, TreeViewAdvCancelableSelectionEventArgs args)
        {
            bool bValid = true;
            bool bMultiSelect = true;

            foreach (TreeNodeAdv node in args.SelectedNodes)
            {
                if (_mDataNodes.ContainsKey(node))
                {
                    TreeViewStructureNode treeViewStructureNode = _mDataNodes[node];

                    if (!treeViewStructureNode.Selectable)
                    {
                        bValid = false;
                    }

                    if (!treeViewStructureNode.MultiSelection)
                    {
                        bMultiSelect = false;
                    }
                }
            }

            // Caso en el que estemos seleccionando varios nodos y alguno
            // de ellos no es apto para la seleccion multiple
            if (!bMultiSelect && args.SelectedNodes.Count > 1)
            {
                bValid = false;
            }

            //Si es que los nodos seleccioandos son validos el evento aparece
            if (bValid)
            {
                SetSelectedNodes(false);
            }
            else
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Marks the nodes now selected and reapplies their label fonts with the blended selection
        /// background.
        /// </summary>
        private void ExtPSTreeView_AfterSelect(object sender, EventArgs e)
        {
            SetSelectedNodes(true);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Walks the children of the given structure node depth-first. An id that already has a
        /// control is updated in place: Expanded and Enabled both follow Selectable, its visibility
        /// is reapplied, and the stored data node's Selectable and Visibility are overwritten with
        /// the new values. A new id gets a control tagged with the id, recorded in all three maps
        /// and in the owner's list, and added under the parent collection passed in. An existing id
        /// is not added to this owner's list, so only the owner that created a node removes it on
        /// release.
        /// </summary>
        private void CreateAndUpdateNode(string ownerId, TreeViewStructureNode treeViewStructureNode, TreeNodeAdvCollection rootChildren)
        {
            // Throws if the owner was not registered; UpdateByOwner adds the owner entry before
            // the first call.
            IList<TreeNodeAdv> nodeList = _mTreeViewNodeOwners[ownerId];

            foreach (TreeViewStructureNode node in treeViewStructureNode.ChildNodes)
            {
                TreeNodeAdv treeNodeAdv = null;

                if (_mTreeViewNodeControls.ContainsKey(node.Id))
                {
                    _mTreeViewNodeControls[node.Id].Expanded = node.Selectable;
                    _mTreeViewNodeControls[node.Id].Enabled = node.Selectable;

                    HideNode(_mTreeViewNodeControls[node.Id], !node.Visibility);

                    treeNodeAdv = _mTreeViewNodeControls[node.Id];

                    if (_mDataNodes.ContainsKey(_mTreeViewNodeControls[node.Id]))
                    {
                        _mDataNodes[_mTreeViewNodeControls[node.Id]].Selectable = node.Selectable;
                        _mDataNodes[_mTreeViewNodeControls[node.Id]].Visibility = node.Visibility;
                    }
                }
                else
                {
                    treeNodeAdv = new TreeNodeAdv { Tag = node.Id };

                    // The data node is registered before HideNode below, which does nothing for
                    // nodes missing from this map.
                    _mDataNodes.Add(treeNodeAdv, node);
                    _mTreeViewNodeControls.Add(node.Id, treeNodeAdv);
                    nodeList.Add(treeNodeAdv);

                    rootChildren.Add(treeNodeAdv);
                    treeNodeAdv.Expanded = node.Expanded;
                    treeNodeAdv.Enabled = node.Selectable;

                    HideNode(treeNodeAdv, !node.Visibility);
                }

                // Areas are taken from the incoming structure node, while for an existing id the
                // data map keeps its previous data node.
                SetNodeAreasContent(node);

                if (node.Selected)
                {
                    SelectedNode = treeNodeAdv;
                }

                // Recurses with this node's own collection so the children are created underneath
                // it.
                CreateAndUpdateNode(ownerId, node, treeNodeAdv.Nodes);
            }
        }

        /// <summary>
        /// Updates the Selected flag of each registered selected node and re-renders its label
        /// area, whose background depends on that flag.
        /// </summary>
        private void SetSelectedNodes(bool bSelected)
        {
            if (SelectedNodes != null)/*Se realiza el seteo de selected en todos los nodos (padre e hijos) si el TreeView permite la selección múltiple*/
            {
                foreach (TreeNodeAdv node in SelectedNodes)
                {
                    if (_mDataNodes.ContainsKey(node))
                    {
                        TreeViewStructureNode treeViewStructureNode = _mDataNodes[node];
                        treeViewStructureNode.Selected = bSelected;

                        if (treeViewStructureNode.LabelIndex >= 0)
                        {
                            NodeArea area = treeViewStructureNode.Areas[treeViewStructureNode.LabelIndex];
                            StyleDefinitionSetting style = area.Style;

                            SetLabelFont(treeViewStructureNode, area, style);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursive over the whole subtree; a node already selected is not added again.
        /// </summary>
        private void SelectChildNodes(TreeNodeAdv treeNode)
        {
            if (treeNode.HasChildren)
            {
                foreach (TreeNodeAdv subTreeNode in treeNode.Nodes)
                {
                    if (_mDataNodes.ContainsKey(subTreeNode)
                        && _mDataNodes[subTreeNode].Selected
                        && !subTreeNode.IsSelected)
                    {
                        SelectedNodes.Add(subTreeNode);
                    }

                    SelectChildNodes(subTreeNode);
                }
            }
        }

        /// <summary>
        /// Each area is rendered in list order; text areas set the node text, so with several text
        /// areas the last one wins.
        /// </summary>
        private void SetNodeAreasContent(TreeViewStructureNode node)
        {
            foreach (NodeArea area in node.Areas)
            {
                SetAreaContent(node, area);
            }
        }

        private void SetAreaContent(TreeViewStructureNode parentNode, NodeArea area)
        {
            if (area.Type == AreaType.AreaTypeText)
            {
                SetAreaText(parentNode, area.AttribValue);
            }

            else if (area.Type == AreaType.AreaTypeBitmap)
            {
                SetAreaBitmap(parentNode, area, area.AttribValue);
            }
        }

        /// <summary>
        /// A hidden node (height 0) shows no text.
        /// </summary>
        private void SetAreaText(TreeViewStructureNode parentNode, string textValue)
        {
            TreeNodeAdv treeNode = _mTreeViewNodeControls[parentNode.Id];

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
        /// Falls back to the control's Font and ForeColor when the style is missing, is not a font
        /// style, has no font name or has a size of 0 or below. In both branches the background is
        /// blended with the highlight color when the node is selected. Non-text areas are left
        /// unchanged.
        /// </summary>
        private void SetLabelFont(TreeViewStructureNode parentNode, NodeArea area, StyleDefinitionSetting style)
        {
            if (area.Type == AreaType.AreaTypeText)
            {
                if (style == null
                    || style.StyleType != eStyleType.StyleTypeFont
                    || String.IsNullOrEmpty(style.FontName)
                    || style.FontSize <= 0)
                {
                    Color backColor = BackColor;

                    if (parentNode.Selected)
                    {
                        backColor = GetSelectionBackColor(backColor);
                    }
                    SetLabelFont(parentNode, Font, ForeColor, backColor);
                }
                else
                {
                    FontStyle fontStyle = FontStyle.Regular;
                    Color backColor = style.BackColor;

                    if (parentNode.Selected)
                    {
                        backColor = GetSelectionBackColor(backColor);
                    }
                    if (style.Bold)
                    {
                        fontStyle |= FontStyle.Bold;
                    }
                    if (style.Italic)
                    {
                        fontStyle |= FontStyle.Italic;
                    }

                    // A new Font is created on each call.
                    SetLabelFont(parentNode, new Font(style.FontName, style.FontSize, fontStyle), style.FontColor, backColor);
                }
            }
        }
        /// <summary>
        /// Weighted mix of two parts cell color and one part system highlight, with alpha left at
        /// 255. Example: white (255,255,255) with a highlight of (0,120,215) gives (170,210,241).
        /// </summary>
        public Color GetSelectionBackColor(Color cellBackColor)
        {
            var selectedColor = Color.FromArgb((cellBackColor.R * 2 + SystemColors.Highlight.R) / 3,
                                               (cellBackColor.G * 2 + SystemColors.Highlight.G) / 3,
                                               (cellBackColor.B * 2 + SystemColors.Highlight.B) / 3);

            return selectedColor;
        }

        /// <summary>
        /// Expects the node id to be registered; the id lookup throws otherwise.
        /// </summary>
        private void SetLabelFont(TreeViewStructureNode parentNode, Font font, Color textColor, Color backColor)
        {
            TreeNodeAdv treeNode = _mTreeViewNodeControls[parentNode.Id];
            treeNode.Font = font;
            treeNode.Background = new BrushInfo(backColor);
            treeNode.TextColor = textColor;
        }

        /// <summary>
        /// Images are cached in the shared list under their relative path, so each file is loaded
        /// only once. A path that is not cached and has no file on disk returns 0, the first image,
        /// and is not cached, so it is looked up again on the next call. A new image's index is
        /// taken from the count before adding, which is the position Add places it at.
        /// </summary>
        private int GetImageIndex(string bitmapPath)
        {
            int imageIndex = 0;

            if (!m_imageList.Images.ContainsKey(bitmapPath))
            {
                Image image = null;

                string fullBitmapPath = _fullAbsoluteBitmapsPath + bitmapPath;

                // recupera el bitmap de la pila, si existe o lo incluye si no existe
                if (!String.IsNullOrEmpty(fullBitmapPath) && File.Exists(fullBitmapPath))
                {
                    image = Image.FromFile(fullBitmapPath);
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
        /// Bitmap areas with a bitmap style use the style's path; otherwise an empty path is
        /// passed, which makes the string overload use the area's own value.
        /// </summary>
        private void SetAreaBitmap(TreeViewStructureNode parentNode, NodeArea area, StyleDefinitionSetting style)
        {
            if (area.Type == AreaType.AreaTypeBitmap)
            {
                if (style == null || style.StyleType != eStyleType.StyleTypeBitmap)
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
        /// A hidden node has its image indices reset and nothing else is done. An empty path means
        /// the area's own value is used. If a styled path resolves to 0, the area's own value is
        /// tried as a fallback. The image slot depends on where the area sits relative to the label
        /// area.
        /// </summary>
        private void SetAreaBitmap(TreeViewStructureNode parentNode, NodeArea area, string bitmapPath)
        {
            int index;
            int imageIndex = 0;
            bool bDefaultPath = false;
            TreeNodeAdv treeNode = _mTreeViewNodeControls[parentNode.Id];

            if (treeNode.Height == 0)
            {
                treeNode.ResetLeftImageIndices();
                treeNode.ResetRightImageIndices();

                return;
            }

            if (String.IsNullOrEmpty(bitmapPath))
            {
                bitmapPath = area.AttribValue;
                bDefaultPath = true;
            }

            imageIndex = GetImageIndex(bitmapPath);

            // 0 is also what GetImageIndex returns when nothing could be loaded, so it is taken as
            // "not found".
            if (imageIndex == 0 && !bDefaultPath)
            {
                imageIndex = GetImageIndex(area.AttribValue);
            }

            index = parentNode.Areas.IndexOf(area);

            // Example with areas [bitmap, label, bitmap, bitmap] and LabelIndex 1: area 0 goes to
            // left slot 0, and areas 2 and 3 go to right slots 0 and 1. With LabelIndex -1, every
            // area goes right, and area 0 lands in right slot 0.
            if (index > parentNode.LabelIndex) //Si el área está a la derecha del label
            {
                int aux = index - parentNode.LabelIndex - 1;
                treeNode.RightImageIndices = _EnsureImageIndicesArraySize(treeNode.RightImageIndices, aux + 1);
                treeNode.RightImageIndices[aux] = imageIndex;
            }
            else
            {
                int aux = index;
                treeNode.LeftImageIndices = _EnsureImageIndicesArraySize(treeNode.LeftImageIndices, aux + 1);
                treeNode.LeftImageIndices[aux] = imageIndex;
            }
        }

        /// <summary>
        /// Grows the array to exactly size, keeping existing entries; new entries are 0, the first
        /// image. Arrays longer than size are returned as they are. Example: length 2 and size 3
        /// give a new int[3] whose first two entries are copied. An array whose length already
        /// equals size is also replaced by a fresh copy.
        /// </summary>
        private static int[] _EnsureImageIndicesArraySize(int[] imageIndices, int size)
        {
            int[] result = imageIndices;

            if (imageIndices.Length <= size)
            {
                result = new int[size];

                if (imageIndices.Length != 0)
                {
                    imageIndices.CopyTo(result, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Flattens the tree without looking for any id; the returned index is then 0.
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
        /// Appends only leaf nodes, in depth-first order, into nodeList, creating it if null. It
        /// returns the index in that list of the leaf whose Tag equals nodeId, or the incoming
        /// index (0 at the top level) when no leaf matches or nodeId is empty. The index is passed
        /// through the recursion so a match found in a deeper branch is kept.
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

                    // Tag.ToString() is used here, so every leaf reached is expected to have a
                    // non-null Tag.
                    if (!String.IsNullOrEmpty(nodeId) && node.Tag.ToString() == nodeId)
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

        #region Thread Handling Functions

        /// <summary>
        /// Sets the control's Enabled and the data node's Selectable together. The id must be
        /// registered, or the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public void SetNodeAppearenceBySelectableFlag(string nodeId, bool nodeState)
        {
            //Este fragmento de código modifica en respectivos diccionarios el valor de la propiedad Selectable
            _mTreeViewNodeControls[nodeId].Enabled = nodeState;
            _mDataNodes[_mTreeViewNodeControls[nodeId]].Selectable = nodeState;
        }

        /// <summary>
        /// Sets the control's Expanded before the data flag, so the expand and collapse handlers
        /// run against the old data value. The id must be registered, or the lookup throws.
        /// </summary>
        public void ExpandOrCollapseNode(string nodeId, bool nodeState)
        {
            //Este fragmento de código modifica en respectivos diccionarios el valor de la propiedad Expanded
            _mTreeViewNodeControls[nodeId].Expanded = nodeState;
            _mDataNodes[_mTreeViewNodeControls[nodeId]].Expanded = nodeState;
        }

        #endregion

        #region Events Declarations

        #region Delegates Declarations

        /// <summary>
        /// NodeRegister passes the tree, the node control and its id, and is raised by
        /// ScanAllNodes; NodeUnregister passes only the id, and is raised by ReleaseByOwner.
        /// </summary>
        public delegate void NodeRegisterEventHandler(ExtPSTreeView treeview, TreeNodeAdv subNode, string groupId);
        public delegate void NodeUnregisterEventHandler(string groupId);
        public delegate void GetTreeNodesEventHandler(TreeNodesEventArgs args);
        public delegate void GetTreeNodeStructureHandler(TreeNodeStructureEventArgs args);
        public delegate void GetSubGroupsHandler(GetSubGroupsEventArgs args);
        public delegate void UpdateLoadedTreeNodeStructureHandler(UpdateTreeNodeEventArgs eventArgs);

        #endregion

        #endregion
    }
}

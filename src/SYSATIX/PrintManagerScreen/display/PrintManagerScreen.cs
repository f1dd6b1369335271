/*
 * Shows the printable data of a PrintableDataSetContextManager as a checkbox tree and keeps each
 * node's check state and its element's IsSelected in step, both ways. BuildLayout fetches the
 * manager from the dialog's property model and, if one is found, adds one root node per usable
 * data set of the activated context, recursing through the element hierarchy. Each node's Tag
 * holds a PrintableDatasTreeViewNodeData that links node and element. User checks write to the
 * element, and the element's selectedStateChangedEvent writes back to the node. DestroyLayout
 * clears the nodes before the base teardown, so BuildLayout and DestroyLayout are meant to
 * alternate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SYSATIX.PrintManager.Services;
using GUILibraryInterfaces;

namespace SYSATIX.PrintManagerScreen.display
{
  using GUILibraryInterfaces.Common.PropertyModel;

  internal class PrintManagerScreen : GUILibraryInterfaces.DialogBox.PSDialogBoxStandard
  {
    /// <summary>
    /// Format arguments are the type name and the function name, as passed to Trace.TraceError in
    /// BuildLayout.
    /// </summary>
    protected const string _ErrorMsgNoPrintableDataSetContextManager = "{0}-{1} : no PrintableDataSetContextManager available.";
    protected const string _FunctionNameBuildLayout = "BuildLayout";
    protected const string _ParameterNameMyPrintableDataSetManager = "myPrintableDataSetManager";

    /// <summary>
    /// Key passed to GetPropertyValue in BuildLayout to fetch the manager.
    /// </summary>
    public readonly string printableDataSetContextManagerProperty = "PrintableDataSetContextManager";

    public PrintManagerScreen()
    {
      this.InitializeComponent();
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SYSATIX.PrintManagerScreen.display.PrintManagerScreen));
      this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.printableDatasTreeView = new System.Windows.Forms.TreeView();
      this.layoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // layoutPanel
      // 
      resources.ApplyResources(this.layoutPanel, "layoutPanel");
      this.layoutPanel.Controls.Add(this.printableDatasTreeView, 0, 0);
      this.layoutPanel.Name = "layoutPanel";
      // 
      // printableDatasTreeView
      // 
      this.printableDatasTreeView.CheckBoxes = true;
      resources.ApplyResources(this.printableDatasTreeView, "printableDatasTreeView");
      this.printableDatasTreeView.Name = "printableDatasTreeView";
      this.printableDatasTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this._PrintableDatasTreeViewItemSelection);
      // 
      // PrintManagerScreen
      // 
      this.Controls.Add(this.layoutPanel);
      this.Name = "PrintManagerScreen";
      this.PSBackColor.AttributeName = "";
      this.PSBackColor.AttributeType = "";
      this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.OPERATION_UNDEFINED;
      this.PSVisible.AttributeName = "";
      this.PSVisible.AttributeType = "";
      this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.OPERATION_UNDEFINED;
      this.PSWidgetIdentifer.AttributeName = "";
      this.PSWidgetIdentifer.AttributeType = "";
      this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.OPERATION_UNDEFINED;
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.layoutPanel, 0);
      this.layoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private void _PrintableDatasTreeViewItemSelection(object sender, TreeViewEventArgs eventDatas)
    {
      // Setting Checked from code, as the node data does when its element changes, raises
      // AfterCheck with Action Unknown. Skipping that case keeps a change that came from the
      // element from being written back to it.
      if(System.Windows.Forms.TreeViewAction.Unknown!=eventDatas.Action)
      {
        TreeNode myTreeNode=eventDatas.Node;
        // Every node built by _BuildPrintableDataTreeViewNodes gets this Tag, so the cast holds
        // for each node added to this tree.
        PrintableDatasTreeViewNodeData myNodeData=(PrintableDatasTreeViewNodeData)myTreeNode.Tag;
        myNodeData.MyPrintableDataElement.IsSelected=myTreeNode.Checked;
      }
    }

    /// <summary>
    /// Nodes are appended, not replaced, so the tree is expected to be empty, as
    /// ReleasePrintableDatasTreeView leaves it. With no activated context nothing is added.
    /// </summary>
    protected void BuildPrintableDatasTreeView()
    {
      PrintableDataSetContext myContext=this.printableDataSetContextManager.ActivatedContext;
      if(null!=myContext)
      {
        IList<PrintableDataSet> rootPrintableDataSets=myContext.RootPrintableDataSetList;
        int rootCount=rootPrintableDataSets.Count;
        TreeNode rootTreeViewNodes;
        for(int i=0 ; i<rootCount ; i++)
        {
          // A data set that is disabled or has nothing printable yields null and is left out, so
          // the tree may have fewer roots than the list.
          rootTreeViewNodes=PrintManagerScreen._BuildPrintableDataSetTreeViewNodes(rootPrintableDataSets[i]);
          if(null!=rootTreeViewNodes)
          {
            this.printableDatasTreeView.Nodes.Add(rootTreeViewNodes);
          }
        }
      }

      // Runs even when no context is active, and then acts on an empty tree.
      this.printableDatasTreeView.ExpandAll();
    }
    protected void ReleasePrintableDatasTreeView()
    {
      this.printableDatasTreeView.Nodes.Clear();
    }

    /// <summary>
    /// Returns null when the set is disabled, has no printable datas, or its root group is null or
    /// disabled. Otherwise it returns the node tree of the root group.
    /// </summary>
    protected static TreeNode _BuildPrintableDataSetTreeViewNodes(PrintableDataSet printableDataSet)
    {
      System.Diagnostics.Debug.Assert(null!=printableDataSet);

      TreeNode result=null;
      if(printableDataSet.IsEnabled && printableDataSet.HasPrintableDatas)
      {
        PrintableDataGroup rootPrintableDatas=printableDataSet.RootPrintableDataElement;
        System.Diagnostics.Debug.Assert(null!=rootPrintableDatas);
        if(null!=rootPrintableDatas && rootPrintableDatas.IsEnabled)
        {
          result=_BuildPrintableDataTreeViewNodes(rootPrintableDatas);
        }
      }

      return result;
    }
    /// <summary>
    /// Builds a node only for an enabled element whose owner is enabled, subscribes the node data
    /// to the element's selection changes, then recurses into the children. Example: a group with
    /// three children, one of them disabled, gets two child nodes.
    /// </summary>
    protected static TreeNode _BuildPrintableDataTreeViewNodes(PrintableDataElement printableDataElement)
    {
      System.Diagnostics.Debug.Assert(null!=printableDataElement);

      TreeNode result=null;

      if(printableDataElement.IsEnabled && printableDataElement.Owner.IsEnabled)
      {
        result=new TreeNode(printableDataElement.Title);
        PrintableDatasTreeViewNodeData resultNodeData=new PrintableDatasTreeViewNodeData(printableDataElement,result);
        result.Tag=resultNodeData;
        // Set before the node joins a tree, so the initial check state comes from the element.
        result.Checked=printableDataElement.IsSelected;
        printableDataElement.selectedStateChangedEvent+=new PrintableDataElement.SelectedStateChangedHandler(resultNodeData.UpdateTreeNodeFromPrintableDataElementSelectedState);

        TreeNode childsTreeViewNode;
        IList<PrintableDataElement> childs=printableDataElement.Childs;
        int childsCount=childs.Count;
        for(int i=0 ; i<childsCount ; i++)
        {
          PrintableDataElement child=childs[i];
          // Children are also filtered on their owner having printable datas. The recursive call
          // then checks again that the child and its owner are enabled.
          if(child.IsEnabled && child.Owner.HasPrintableDatas)
          {
            childsTreeViewNode=_BuildPrintableDataTreeViewNodes(child);
            if(null!=childsTreeViewNode)
            {
              result.Nodes.Add(childsTreeViewNode);
            }
          }
        }
      }

      return result;
    }

    public override void BuildLayout(string context)
    {
      const string functionName=_FunctionNameBuildLayout;

			base.BuildLayout(context);
      
      // The cast throws InvalidCastException if the property holds another type. A null value only
      // traces an error and leaves the tree empty.
      this.printableDataSetContextManager=(PrintableDataSetContextManager)GetPropertyValue(printableDataSetContextManagerProperty);
      if(null==printableDataSetContextManager)
      {
        System.Diagnostics.Trace.TraceError(_ErrorMsgNoPrintableDataSetContextManager,GetType().Name,functionName);
      }

      /*
       * Remove following lines to enable synchronized
       * GUI updating. WARNING : updating must be done
       * from the GUI thread !
       */
      this.SuspendLayout();
      this.layoutPanel.SuspendLayout();
      this.printableDatasTreeView.SuspendLayout();

      if(null!=printableDataSetContextManager)
      {
        this.BuildPrintableDatasTreeView();
      }
      
      /*
       * Remove following lines to enable synchronized
       * GUI updating. WARNING : updating must be done
       * from the GUI thread !
       */      
      this.printableDatasTreeView.ResumeLayout();
      this.layoutPanel.ResumeLayout();
      this.ResumeLayout();
    }
    /// <summary>
    /// Clears the tree while layout is suspended, then lets the base class tear down.
    /// </summary>
    public override void DestroyLayout()
    {
      /*
       * Remove following lines to enable synchronized
       * GUI updating. WARNING : updating must be done
       * from the GUI thread !
       */
      this.SuspendLayout();
      this.layoutPanel.SuspendLayout();
      this.printableDatasTreeView.SuspendLayout();

      this.ReleasePrintableDatasTreeView();

      /*
       * Remove following lines to enable synchronized
       * GUI updating. WARNING : updating must be done
       * from the GUI thread !
       */
      this.printableDatasTreeView.ResumeLayout();
      this.layoutPanel.ResumeLayout();
      this.ResumeLayout();

      base.DestroyLayout();
    }
    
    /// <summary>
    /// Set on each BuildLayout call. It may be null when the property has no value.
    /// </summary>
    private PrintableDataSetContextManager printableDataSetContextManager;
    private System.Windows.Forms.TableLayoutPanel layoutPanel;
    private System.Windows.Forms.TreeView printableDatasTreeView;

    /// <summary>
    /// Pairs one element with its tree node so that a change on either side can reach the other.
    /// </summary>
    private class PrintableDatasTreeViewNodeData
    {
      protected const string _ErrorMsgInvalidPrintableDataElement="{0}-{1} : the given printable data element (parameter \"{2}\") is not the one managed by this instance : \"{3}\" is not valid, \"{4}\" is expected.";
      protected const string _ErrorMsgNullParameter="{0}-{1} : null is not allowed for parameter : \"{2}\".";
      protected const string _FunctionNamePrintableDatasTreeViewNodeData="PrintableDatasTreeViewNodeData";
      protected const string _FunctionNameUpdateTreeNodeFromPrintableDataElementSelectedState="UpdateTreeNodeFromPrintableDataElementSelectedState";
      protected const string _ParameterNameChangedElement="changedElement";
      protected const string _ParameterNameMyElement="myElement";
      protected const string _ParameterNameMyElementTreeNode="myElementTreeNode";

      public PrintableDatasTreeViewNodeData(PrintableDataElement myElement,TreeNode myElementTreeNode)
      {
        const string functionName=_FunctionNamePrintableDatasTreeViewNodeData;
        System.Diagnostics.Debug.Assert(null!=myElement,string.Format(_ErrorMsgNullParameter,this.GetType().Name,functionName,_ParameterNameMyElement));
        System.Diagnostics.Debug.Assert(null!=myElementTreeNode,string.Format(_ErrorMsgNullParameter,this.GetType().Name,functionName,_ParameterNameMyElementTreeNode));

        this.printableDataElement=myElement;
        this.treeNode=myElementTreeNode;
      }
      public PrintableDataElement MyPrintableDataElement
      {
        get
        {
          return this.printableDataElement;
        }
      }

      /// <summary>
      /// Handler for the element's selectedStateChangedEvent. The assert checks that the event came
      /// from the paired element.
      /// </summary>
      public void UpdateTreeNodeFromPrintableDataElementSelectedState(PrintableDataElement changedElement,bool isSelected)
      {
        const string functionName=_FunctionNameUpdateTreeNodeFromPrintableDataElementSelectedState;
        System.Diagnostics.Debug.Assert(null!=changedElement,string.Format(_ErrorMsgNullParameter,this.GetType().Name,functionName,_ParameterNameChangedElement));
        System.Diagnostics.Debug.Assert(changedElement==this.printableDataElement,string.Format(_ErrorMsgInvalidPrintableDataElement,GetType().Name,functionName,_ParameterNameChangedElement,changedElement,this.printableDataElement));

        // Assigns only on a real change, so no AfterCheck is raised when the states already match.
        if(this.treeNode.Checked!=isSelected)
        {
          this.treeNode.Checked=isSelected;
        }
      }

      private readonly PrintableDataElement printableDataElement;
      private readonly TreeNode treeNode;
    }

	}
}

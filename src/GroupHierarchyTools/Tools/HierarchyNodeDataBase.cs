/*
 * Generic node of a selectable tree holding label, type, parent and children, with selection kept
 * consistent in both directions. Selecting or clearing a node pushes the same state to all
 * descendants. A parent then follows its children: it becomes selected when any child is selected
 * and cleared when none is. Every state change runs the SelectedStateChanged hook and then raises
 * selectedStateChangedEvent, while ChildAdded and ChildRemoved let subclasses mirror structure.
 */
using System;
using System.Collections.Generic;

namespace GroupHierarchyTools.Tools
{
	public class HierarchyNodeDataBase : IHierarchyNodeData
	{
		public delegate void SelectedStateChangedHandler(IHierarchyNodeData changedElement, bool isSelected);
		public event SelectedStateChangedHandler selectedStateChangedEvent;

		public HierarchyNodeDataBase(HierarchyNodeType myNodeType)
		{
			nodeType = myNodeType;
		}
		
		public string MyLabel { get { return label; } set { label = value; } }
		/// <summary>
		/// The setter resolves to the private two-argument overload with this node as the source;
		/// the getter reads the stored flag.
		/// </summary>
		public bool IsSelected { get { return isSelected; } set { SelectedStateChanged(this, value); } }

		public HierarchyNodeType NodeType { get { return nodeType; } }

		public IHierarchyNodeData Parent { get { return parent; } set { parent = value; } }
		public IList<IHierarchyNodeData> Childs { get { return childs; } }

		public void AddChild(IHierarchyNodeData child)
		{
			// Duplicate adds are ignored. The child must derive from HierarchyNodeDataBase, or the
			// cast below throws.
			if (!Childs.Contains(child))
			{
				Childs.Add(child);
				child.Parent = this;
				this.ChildAdded(child);
				// Registers the child's state with this node. Adding an unselected first child to
				// a selected parent clears the parent, and adding a selected child to an
				// unselected parent selects it.
				SelectedStateChanged((HierarchyNodeDataBase)child, child.IsSelected);
			}
		}
		
		protected virtual void ChildAdded(IHierarchyNodeData child)
		{
		}

		public void RemoveChild(IHierarchyNodeData child)
		{
			if (Childs.Contains(child))
			{
				// The child is counted as cleared before it is detached. Removing the last
				// selected child therefore clears this node and its ancestors first.
				SelectedStateChanged((HierarchyNodeDataBase)child, false);
				ChildRemoved(child);
				child.Parent = null;
				Childs.Remove(child);
			}
		}
		
		protected virtual void ChildRemoved(IHierarchyNodeData child)
		{
		}

		public void RemoveChilds()
		{
			while(Childs.Count > 0)
			{
				// Always index 0, since each RemoveChild shrinks the list.
				RemoveChild(Childs[0]);
			}
		}

		private void NotifySelectedStateChanged()
		{
			if(selectedStateChangedEvent != null)
			{
				selectedStateChangedEvent(this, isSelected);
			}
		}

		protected virtual void SelectedStateChanged(IHierarchyNodeData changeSourceElement)
		{
		}

		private void ChangeSelectedState(bool selectedState, IHierarchyNodeData changeSourceElement)
		{
			this.isSelected = selectedState;
			this.SelectedStateChanged(changeSourceElement);
			this.NotifySelectedStateChanged();
		}

		private void SelectedStateChanged(HierarchyNodeDataBase changedNode, bool selectedState)
		{
			// A change from this node or its parent: adopt the state and push it to every child,
			// even when this node's own state did not change.
			if (changedNode == Parent || changedNode == this)
			{
				if (selectedState != IsSelected)
				{
					ChangeSelectedState(selectedState, changedNode);
					if (Parent != null && Parent is HierarchyNodeDataBase)
					{
						((HierarchyNodeDataBase)Parent).SelectedStateChanged(this, IsSelected);
					}
				}

				for (int i = childs.Count, j = 0; j < i; j ++)
				{
					if (childs[j] is HierarchyNodeDataBase)
					{
						((HierarchyNodeDataBase)childs[j]).SelectedStateChanged(this, selectedState);
					}
				}
			}
			else
			{
				// A change reported by a direct child, tracked in selectedChilds. Example: a
				// selected group has two selected children. Clearing one leaves a count of 1 and
				// the group stays selected. Clearing the other drops the count to 0, so the group
				// clears and reports to its parent.
				if (childs.Contains(changedNode))
				{
					bool isRegistered = selectedChilds.Contains(changedNode);

					if (selectedState)
					{
						if (!isRegistered)
						{
							selectedChilds.Add(changedNode);
						}
					}
					else
					{
						if (isRegistered)
						{
							selectedChilds.Remove(changedNode);
						}
					}

					if (selectedChilds.Count == 0 && IsSelected)
					{
						ChangeSelectedState(false, changedNode);
						if (Parent != null && Parent is HierarchyNodeDataBase)
						{
							((HierarchyNodeDataBase)Parent).SelectedStateChanged(this, IsSelected);
						}
					}
					else
					{
						if (selectedChilds.Count > 0 && !IsSelected)
						{
							ChangeSelectedState(true, changedNode);
							if (Parent != null && Parent is HierarchyNodeDataBase)
							{
								((HierarchyNodeDataBase)Parent).SelectedStateChanged(this, IsSelected);
							}
						}
					}
				}
			}
		}

		protected const string _FunctionNameSelectedStateChanged = "SelectedStateChanged";
		protected const string _FunctionNameAddChild = "AddChild";
		protected const string _FunctionNameRemoveChild = "RemoveChild";
		protected const string _ParameterNameChild = "child";
		protected const string _ErrorMsgCanBeCalledFromThisOrParentOrChild = "{0}-{1} : this method can only be called from the object itself or its parent or its childs.";
		protected const string _ErrorMsgNullParameter = "{0}-{1} : null is not allowed for parameter : \"{2}\".";
		protected const string _ErrorMsgChildAlreadyRegistered = "{0}-{1} : this child is already registered : \"{2}\".";
		protected const string _ErrorMsgChildDoesNotExists = "{0}-{1} : this child doesn't exists : \"{2}\".";

		private readonly HierarchyNodeType nodeType;

		private string label;
		private bool isSelected;

		private IHierarchyNodeData parent;
		private readonly List<IHierarchyNodeData> childs = new List<IHierarchyNodeData>();
		/// <summary>
		/// The subset of childs currently selected, updated only through child notifications.
		/// </summary>
		private readonly List<IHierarchyNodeData> selectedChilds = new List<IHierarchyNodeData>();
	}
}

/*
 * Turns an XML device/group hierarchy into a WinForms TreeNode tree, keeps its check boxes and
 * labels live while it is shown, and writes it back to XML. BuildHierarchyTreeNode positions an
 * XmlReader on the first DeviceGroupHierarchy element. Nested reader classes then build one data
 * node and one TreeNode per element, sharing a context that holds the device data provider lookup
 * and a stack of enclosing device ids. InitializeTreeView routes user check-box changes into the
 * data nodes' IsSelected, which cascades the selection through the tree. GetHierarchyXml
 * serialises through one shared writer, DestroyHierarchyTreeNode undoes Tag links and label
 * subscriptions, and ReleaseTreeView detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Tools.Xml;
using GroupHierarchyTools.Tools;

namespace GroupHierarchyTools.Screen
{
	public class ScreenTools
	{
		public const string _CurrentXmlVersion = "1.0.0.0";
		public const string _DeviceXmlNodeName = "DeviceGroupHierarchy";
		public const string _GroupXmlNodeName = "Group";
		public const string _GroupIdXmlAttributeName = "groupId";
		public const string _VersionXmlAttributeName = "version";
		public const string _LabelXmlAttributeName = "label";
		public const string _SelectedXmlAttributeName = "selected";

		protected const string _FunctionNameBuildFactorySettingsTreeView = "BuildFactorySettingsTreeView";
		protected const string _ErrorMsgNoFactorySettingsHierarchyToDisplay = "{0}-{1} : no factory settings hierarchy to display.";

		/// <summary>
		/// Captured into the reader context at each BuildHierarchyTreeNode call. When it is null,
		/// labels come straight from the XML and no label-change subscriptions are made.
		/// DestroyHierarchyTreeNode looks it up again to unsubscribe.
		/// </summary>
		public GroupHierarchyTools.Tools.IHierarchyDeviceDataProvidersProvider HierarchyDeviceDataProvidersProvider { get { return hierarchyDeviceDataProvidersProvider; } set { hierarchyDeviceDataProvidersProvider = value; } }

		public void InitializeTreeView(TreeView treeView)
		{
			if (treeView != null)
			{
				// The handler is static and finds the node data through each TreeNode's Tag, so
				// one ScreenTools can serve several tree views; pair each call with
				// ReleaseTreeView.
				treeView.AfterCheck += _HierarchyTreeViewItemChecked;
			}
		}

		public void ReleaseTreeView(TreeView treeView)
		{
			if (treeView != null)
			{
				treeView.AfterCheck -= _HierarchyTreeViewItemChecked;
			}
		}

		/// <summary>
		/// Returns null for a null or empty string. Otherwise it returns the root TreeNode, not yet
		/// added to any TreeView, whose Tag holds its data node.
		/// </summary>
		public TreeNode BuildHierarchyTreeNode(string groupHierarchy)
		{
			TreeNode rootTreeNode = null;

			if (!string.IsNullOrEmpty(groupHierarchy))
			{
				XmlReader xmlReader = Reading.CreateXmlReader(groupHierarchy, true, true, null);

				// Position on the first node that should be the ScreenTools._DeviceXmlNodeName
				xmlReader.ReadToFollowing(ScreenTools._DeviceXmlNodeName);

				// A fresh reader and context are made per call, so the device-id stack starts
				// empty for each parse.
				CustomNodeReader deviceXmlReader = CreateDeviceXmlReader();

				// Registers the child readers for nested DeviceGroupHierarchy and Group elements
				// before reading starts.
				deviceXmlReader.Initialize();

				// The cast assumes the root element is a device element. By the time Read returns,
				// every descendant TreeNode is already linked under the root's TreeNode.
				HierarchyTreeViewNodeData hierarchyTreeViewNodeData = (HierarchyTreeViewNodeData)deviceXmlReader.Read(xmlReader);

				rootTreeNode = hierarchyTreeViewNodeData.TreeViewNode;

				deviceXmlReader.Release();
			}

			return rootTreeNode;
		}

		/// <summary>
		/// Virtual so a subclass can supply its own reader and context types; the default context
		/// captures the current provider.
		/// </summary>
		protected virtual CustomNodeReader CreateDeviceXmlReader()
		{
			return new ScreenToolsDeviceHierarchyXmlReaderDefault(new ScreenToolsHierarchyXmlReaderContextBase(hierarchyDeviceDataProvidersProvider));
		}

		/// <summary>
		/// Only TreeNodes whose Tag holds this class's node data are torn down; any other node is
		/// ignored.
		/// </summary>
		public void DestroyHierarchyTreeNode(TreeNode hierarchyTreeNode)
		{
			if (hierarchyTreeNode != null && hierarchyTreeNode.Tag is HierarchyNodeDataBase)
			{
				DestroyHierarchyNode((HierarchyNodeDataBase)hierarchyTreeNode.Tag);
			}
		}

		protected virtual void DestroyHierarchyNode(HierarchyNodeDataBase hierarchyNode)
		{
			// Clearing Tag first means later GetHierarchyXml or teardown calls on this TreeNode no
			// longer reach the data.
			hierarchyNode.TreeViewNode.Tag = null;

			if (hierarchyDeviceDataProvidersProvider != null)
			{
				IHierarchyDeviceDataProvider deviceDataProvider = hierarchyDeviceDataProvidersProvider.GetDeviceDataProvider(hierarchyNode.DeviceId);

				// LabelId holds the same raw label the reader subscribed with, so this removal
				// matches that subscription. The flag keeps the removal from running twice.
				if (deviceDataProvider != null && hierarchyNode.HasSubscribeToLabelChange)
				{
					deviceDataProvider.UnSubscribeToLabelValueChanged(hierarchyNode.LabelId, hierarchyNode.LabelChangedHandler);
					hierarchyNode.HasSubscribeToLabelChange = false;
				}
			}

			// Children are torn down depth-first before being detached. RemoveChilds then unlinks
			// their TreeNodes and may clear this node's selection as each selected child leaves.
			IList<IHierarchyNodeData> hierarchyNodeDataChilds = hierarchyNode.Childs;
			
			for (int i = 0, count = hierarchyNodeDataChilds.Count; i < count; i++)
			{
				DestroyHierarchyNode((HierarchyNodeDataBase)hierarchyNodeDataChilds[i]);
			}

			hierarchyNode.RemoveChilds();
		}

		/// <summary>
		/// Returns null when the node is null or its Tag holds no tree data. It also returns null
		/// when buildSelectedOnly is set and the root is unselected, so nothing was written.
		/// </summary>
		public string GetHierarchyXml(TreeNode hierarchyTreeNode, bool buildSelectedOnly)
		{
			string factorySettingsHierarchyXml = null;

			if (hierarchyTreeNode != null)
			{
				// The writer is a single instance field, so this flag stays on it and applies to
				// every later call until changed.
				hierarchyXmlWriter.BuilSelectedOnly = buildSelectedOnly;

				if (hierarchyTreeNode.Tag != null && hierarchyTreeNode.Tag is HierarchyTreeViewNodeData)
				{
					// 4096 characters is only the starting capacity; the StringBuilder grows as
					// needed.
					StringBuilder factorySettingsTreeViewNodeStringBuilder = new StringBuilder(_HierarchyStringDefaultLength);

					XmlWriter factorySettingsTreeViewNodeXmlWriter = Writing.CreateXmlWriter(true, true, factorySettingsTreeViewNodeStringBuilder);

					factorySettingsTreeViewNodeXmlWriter.WriteStartDocument();
	
					hierarchyXmlWriter.BuildSelectedFactorySettingsXmlNode(factorySettingsTreeViewNodeXmlWriter, (HierarchyTreeViewNodeData)hierarchyTreeNode.Tag);
	
					// After WriteStartDocument the state is Prolog. It stays there only if the
					// hierarchy writer emitted no element, for example an unselected root with
					// buildSelectedOnly true.
					if (factorySettingsTreeViewNodeXmlWriter.WriteState != WriteState.Prolog)
					{
						// There is a selected element
						factorySettingsTreeViewNodeXmlWriter.WriteEndDocument();
						factorySettingsTreeViewNodeXmlWriter.Flush();
						factorySettingsTreeViewNodeXmlWriter.Close();

						factorySettingsHierarchyXml = factorySettingsTreeViewNodeStringBuilder.ToString();
					}
					else
					{
						factorySettingsTreeViewNodeXmlWriter.Close();
					}
				}
			}
			return factorySettingsHierarchyXml;
		}

		#region Protected and Private implementation

		/// <summary>
		/// Requires every TreeNode whose check changes to carry a HierarchyTreeViewNodeData in its
		/// Tag, or the cast throws.
		/// </summary>
		public static void _HierarchyTreeViewItemChecked(object sender, TreeViewEventArgs eventDatas)
		{
			// To avoid being called on tree item creation
			if (eventDatas.Action != TreeViewAction.Unknown)
			{
				// Only user-driven changes reach this line. Checked values set in code, including
				// the sync done by HierarchyTreeViewNodeData, raise Action Unknown and are skipped
				// above. Setting IsSelected then cascades through the data tree and updates the
				// other check boxes.
				TreeNode node = eventDatas.Node;
	
				((HierarchyTreeViewNodeData)node.Tag).IsSelected = node.Checked;
			}
		}
		
		private GroupHierarchyTools.Tools.IHierarchyDeviceDataProvidersProvider hierarchyDeviceDataProvidersProvider;
		/// <summary>
		/// Shared by every GetHierarchyXml call on this instance.
		/// </summary>
		private readonly GroupHierarchyXmlWriterDefault hierarchyXmlWriter = new GroupHierarchyXmlWriterDefault();

		private const int _HierarchyStringDefaultLength = 4096;

		/// <summary>
		/// Display node data that adds two identifiers. The device id is used to find the device
		/// data provider, and the raw label id is used to subscribe to and unsubscribe from label
		/// changes. Inside ScreenTools this name hides
		/// GroupHierarchyTools.Tools.HierarchyNodeDataBase.
		/// </summary>
		public class HierarchyNodeDataBase : HierarchyTreeViewNodeData, IDeviceNodeData
		{
			private readonly string deviceId;
			private readonly string labelId;
			private bool hasSubscribeToLabelChange;

			public HierarchyNodeDataBase(HierarchyNodeType nodeType, TreeNode myTreeNode, string myDeviceId, string myLabelId) : base(nodeType, myTreeNode)
			{
				deviceId = myDeviceId;
				labelId = myLabelId;
			}

			public string LabelId { get { return labelId; } }

			/// <summary>
			/// Set by the readers when a subscription is made and cleared on teardown, so
			/// DestroyHierarchyNode unsubscribes at most once.
			/// </summary>
			public bool HasSubscribeToLabelChange { get { return hasSubscribeToLabelChange; } set { hasSubscribeToLabelChange = value; } }

			public string DeviceId { get { return deviceId; } }

			/// <summary>
			/// Only the TreeNode text changes; MyLabel, which the XML writer emits, keeps the value
			/// set at load time.
			/// </summary>
			public void LabelChangedHandler(string theDeviceId, string theLabelId, string theLabelValue)
			{
				this.TreeViewNode.Text = theLabelValue;
			}
		}

		public class DeviceHierarchyNodeData : HierarchyNodeDataBase
		{

			public DeviceHierarchyNodeData(TreeNode myTreeNode, string myDeviceId, string myLabelId)
				: base(HierarchyNodeType.Device, myTreeNode, myDeviceId, myLabelId)
			{
			}
		}

		public class GroupHierarchyNodeData : HierarchyNodeDataBase, IGroupNodeData
		{
			private string groupId;

			/// <summary>
			/// For groups, myDeviceId is the nearest enclosing device's id, taken from the reader
			/// context.
			/// </summary>
			public GroupHierarchyNodeData(TreeNode myTreeNode, string myDeviceId, string myGroupId, string myLabelId)
				: base(HierarchyNodeType.Group, myTreeNode, myDeviceId, myLabelId)
			{
				groupId = myGroupId;
			}

			public string GroupId { get { return groupId; } }
		}

		#region Default implementation

		/// <summary>
		/// Context shared by all readers of one parse. The stack gives each Group the id of its
		/// nearest enclosing device. For Device A containing Device B containing Group G, G sees B,
		/// and once B ends the top is A again.
		/// </summary>
		protected class ScreenToolsHierarchyXmlReaderContextBase : HierarchyXmlReaderContextBase
		{
			private readonly IHierarchyDeviceDataProvidersProvider hierarchyDeviceDataProvidersProvider;
			private readonly Stack<string> deviceIds = new Stack<string>();

			public ScreenToolsHierarchyXmlReaderContextBase(IHierarchyDeviceDataProvidersProvider myHierarchyDeviceDataProvidersProvider)
			{
				hierarchyDeviceDataProvidersProvider = myHierarchyDeviceDataProvidersProvider;
			}

			public IHierarchyDeviceDataProvidersProvider HierarchyDeviceDataProvidersProvider
			{
				get
				{
					return hierarchyDeviceDataProvidersProvider;
				}
			}

			public void SetCurrentDeviceId(string deviceId)
			{
				deviceIds.Push(deviceId);
			}

			public void RemoveCurrentDeviceId()
			{
				deviceIds.Pop();
			}

			public string CurrentDeviceId
			{
				get
				{
					// Peek throws InvalidOperationException on an empty stack, so Group elements
					// are readable only inside a device element.
					return deviceIds.Peek();
				}
			}
		}

		/// <summary>
		/// Reader for one device element. ReadRoot resolves its label and builds its TreeNode and
		/// data node, ChildEndRead attaches child results, and EndRead returns the data node.
		/// </summary>
		protected abstract class ScreenToolsDeviceHierarchyXmlReaderBase<DeviceNodeDataType, ReaderContextType> : DeviceHierarchyXmlReaderBase<ReaderContextType>
			where DeviceNodeDataType : DeviceHierarchyNodeData
			where ReaderContextType : ScreenToolsHierarchyXmlReaderContextBase
		{
			private TreeNode treeViewNode;
			private DeviceNodeDataType hierarchyNodeData;
			private string labelText;

			protected abstract DeviceNodeDataType CreateDeviceNodeData();

			protected ScreenToolsDeviceHierarchyXmlReaderBase(ReaderContextType myContext)
				: base(myContext)
			{
				HasChilds = true;
			}

			protected TreeNode TreeViewNode { get { return treeViewNode; } set { treeViewNode = value; } }

			protected DeviceNodeDataType HierarchyNodeData { get { return hierarchyNodeData; } set { hierarchyNodeData = value; } }

			protected string MyLabelText { get { return labelText; } }

			protected override void ReadRoot()
			{
				base.ReadRoot();

				IHierarchyDeviceDataProvider deviceDataProvider = null;

				if (Context.HierarchyDeviceDataProvidersProvider != null)
				{
					deviceDataProvider = Context.HierarchyDeviceDataProvidersProvider.GetDeviceDataProvider(this.DeviceId);
				}

				// Pushed here and popped in EndRead, so Group readers for this element's children
				// see this device id.
				Context.SetCurrentDeviceId(this.DeviceId);
				
				string localizedLabel = null;

				if (deviceDataProvider != null)
				{
					localizedLabel = deviceDataProvider.GetLabel(MyLabel);
				}

				// True only when a provider exists and returned a non-empty label. A missing
				// provider or an empty result falls back to the raw label attribute.
				bool hasDeviceProvider = !string.IsNullOrEmpty(localizedLabel);

				if (!hasDeviceProvider)
				{
					labelText = MyLabel;
				}
				else
				{
					labelText = localizedLabel;
				}

				// The TreeNode must exist before CreateDeviceNodeData, whose constructor takes it
				// and sets its Tag.
				treeViewNode = new TreeNode(labelText);
				treeViewNode.Checked = IsSelected;

				hierarchyNodeData = CreateDeviceNodeData();

				// Goes through the selection logic, which also mirrors the value into the
				// TreeNode's Checked.
				hierarchyNodeData.IsSelected = IsSelected;

				if (deviceDataProvider != null)
				{
					// A subscription is made only when a localized label was found, and it is
					// keyed by the raw label; LabelId holds the same key for later removal.
					if (hasDeviceProvider)
					{
						deviceDataProvider.SubscribeToLabelValueChanged(MyLabel, hierarchyNodeData.LabelChangedHandler);
						hierarchyNodeData.HasSubscribeToLabelChange = true;
					}
				}
			}

			protected override void ChildEndRead(CustomNodeReader.IReaderProvider readerProvider, object childEndReadData)
			{
				// Each finished child element's data node is attached here. AddChild nests its
				// TreeNode and lets the child's selection adjust this node's selection.
				hierarchyNodeData.AddChild((HierarchyTreeViewNodeData)childEndReadData);
			}

			protected override object EndRead()
			{
				// Pops the id pushed in ReadRoot, so later siblings see the outer device again.
				Context.RemoveCurrentDeviceId();

				return hierarchyNodeData;
			}
		}

		protected class ScreenToolsDeviceHierarchyXmlReaderDefault : ScreenToolsDeviceHierarchyXmlReaderBase<DeviceHierarchyNodeData, ScreenToolsHierarchyXmlReaderContextBase>
		{

			public ScreenToolsDeviceHierarchyXmlReaderDefault(ScreenToolsHierarchyXmlReaderContextBase myContext)
				: base(myContext)
			{
			}

			/// <summary>
			/// Device elements may contain both nested device elements and Group elements.
			/// </summary>
			public override void Initialize()
			{
				DeviceHierarchyXmlReaderProvider deviceHierarchyXmlReaderProvider = new DeviceHierarchyXmlReaderProvider(Context);

				deviceHierarchyXmlReaderProvider.NodeName = _DeviceXmlNodeName;
				deviceHierarchyXmlReaderProvider.MustCheckNodeName = true;

				this.RegisterChildReader(deviceHierarchyXmlReaderProvider);

				ScreenToolsGroupHierarchyXmlReaderDefault.GroupHierarchyXmlReaderProvider groupHierarchyXmlReaderProvider = new ScreenToolsGroupHierarchyXmlReaderDefault.GroupHierarchyXmlReaderProvider(Context);

				groupHierarchyXmlReaderProvider.NodeName = _GroupXmlNodeName;
				groupHierarchyXmlReaderProvider.MustCheckNodeName = true;

				this.RegisterChildReader(groupHierarchyXmlReaderProvider);
			}

			protected override DeviceHierarchyNodeData CreateDeviceNodeData()
			{
				// The raw label becomes the label id for subscriptions. MyLabel gets the displayed
				// text, localized when found, which is what the writer emits.
				return new DeviceHierarchyNodeData(TreeViewNode, DeviceId, MyLabel) { MyLabel = MyLabelText };
			}

			public class DeviceHierarchyXmlReaderProvider : CustomNodeReader.ContextualDynamicReaderProviderBase<ScreenToolsHierarchyXmlReaderContextBase>
			{
				public DeviceHierarchyXmlReaderProvider(ScreenToolsHierarchyXmlReaderContextBase loadingContext)
					: base(loadingContext)
				{
					AllowPersistentReader = true;
				}

				protected override CustomNodeReader CreateReader()
				{
					return new ScreenToolsDeviceHierarchyXmlReaderDefault(ReaderContext);
				}
			}
		}

		/// <summary>
		/// Group counterpart of the device reader. It uses the context's current device id both to
		/// find the provider and to fill the node data.
		/// </summary>
		protected abstract class ScreenToolsGroupHierarchyXmlReaderBase<GroupNodeDataType, ReaderContextType> : GroupHierarchyXmlReaderBase<ReaderContextType>
			where GroupNodeDataType : GroupHierarchyNodeData
			where ReaderContextType : ScreenToolsHierarchyXmlReaderContextBase
		{
			protected const string _ErrorMsgCanNotFindLabel = "{0}-{1} : can not find the label for the label id \"{2}\".";

			private TreeNode treeViewNode;
			private GroupNodeDataType hierarchyNodeData;
			private string labelText;

			protected abstract GroupNodeDataType CreateGroupNodeData();

			protected ScreenToolsGroupHierarchyXmlReaderBase(ReaderContextType myContext)
				: base(myContext)
			{
				HasChilds = true;
			}

			protected TreeNode TreeViewNode { get { return treeViewNode; } set { treeViewNode = value; } }

			protected GroupNodeDataType HierarchyNodeData { get { return hierarchyNodeData; } set { hierarchyNodeData = value; } }

			protected string MyLabelText { get { return labelText; } }

			protected override void ReadRoot()
			{
				base.ReadRoot();

				IHierarchyDeviceDataProvider deviceDataProvider = null;

				if (Context.HierarchyDeviceDataProvidersProvider != null)
				{
					// Needs a device on the context stack; see CurrentDeviceId.
					deviceDataProvider = Context.HierarchyDeviceDataProvidersProvider.GetDeviceDataProvider(Context.CurrentDeviceId);
				}

				string localizedLabel = null;

				if (deviceDataProvider != null)
				{
					localizedLabel = deviceDataProvider.GetLabel(MyLabel);
				}

				bool hasDeviceProvider = !string.IsNullOrEmpty(localizedLabel);

				if (!hasDeviceProvider)
				{
					labelText = MyLabel;
				}
				else
				{
					labelText = localizedLabel;
				}

				treeViewNode = new TreeNode(labelText);
				treeViewNode.Checked = IsSelected;

				hierarchyNodeData = CreateGroupNodeData();

				hierarchyNodeData.IsSelected = IsSelected;

				if (deviceDataProvider != null)
				{
					if (hasDeviceProvider)
					{
						deviceDataProvider.SubscribeToLabelValueChanged(MyLabel, hierarchyNodeData.LabelChangedHandler);
						hierarchyNodeData.HasSubscribeToLabelChange = true;
					}
				}
			}

			protected override void ChildEndRead(CustomNodeReader.IReaderProvider readerProvider, object childEndReadData)
			{
				hierarchyNodeData.AddChild((HierarchyTreeViewNodeData)childEndReadData);
			}

			protected override object EndRead()
			{
				return hierarchyNodeData;
			}
		}

		protected class ScreenToolsGroupHierarchyXmlReaderDefault : ScreenToolsGroupHierarchyXmlReaderBase<GroupHierarchyNodeData, ScreenToolsHierarchyXmlReaderContextBase>
		{

			public ScreenToolsGroupHierarchyXmlReaderDefault(ScreenToolsHierarchyXmlReaderContextBase myContext)
				: base(myContext)
			{
			}

			/// <summary>
			/// Group elements register only a Group child reader here, so a device element inside a
			/// Group has no reader.
			/// </summary>
			public override void Initialize()
			{
				GroupHierarchyXmlReaderProvider groupHierarchyXmlReaderProvider = new GroupHierarchyXmlReaderProvider(Context);

				groupHierarchyXmlReaderProvider.NodeName = ScreenTools._GroupXmlNodeName;
				groupHierarchyXmlReaderProvider.MustCheckNodeName = true;

				this.RegisterChildReader(groupHierarchyXmlReaderProvider);
			}

			protected override GroupHierarchyNodeData CreateGroupNodeData()
			{
				return new GroupHierarchyNodeData(TreeViewNode, Context.CurrentDeviceId, GroupId, MyLabel) { MyLabel = MyLabelText };
			}

			public class GroupHierarchyXmlReaderProvider : CustomNodeReader.ContextualDynamicReaderProviderBase<ScreenToolsHierarchyXmlReaderContextBase>
			{
				public GroupHierarchyXmlReaderProvider(ScreenToolsHierarchyXmlReaderContextBase loadingContext)
					: base(loadingContext)
				{
					AllowPersistentReader = true;
				}

				protected override CustomNodeReader CreateReader()
				{
					return new ScreenToolsGroupHierarchyXmlReaderDefault(ReaderContext);
				}
			}
		}

		#endregion

		#endregion
	}
}

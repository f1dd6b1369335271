/*
 * Serialises a hierarchy data tree to XML by recursive descent, writing children inside their
 * parent. Device nodes become DeviceGroupHierarchy elements with label, selected, deviceId and
 * version attributes. Group nodes become Group elements with label, selected and groupId.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GroupHierarchyTools.Tools
{
	public class GroupHierarchyXmlWriterDefault
	{
		public bool BuilSelectedOnly { get { return builSelectedOnly; } set { builSelectedOnly = value; } }

		/// <summary>
		/// With BuilSelectedOnly true, an unselected node is skipped along with its whole subtree.
		/// For example, a selected device with a selected G1 and an unselected G2 yields a device
		/// element containing only G1. Node types other than Device and Group write nothing.
		/// </summary>
		public void BuildSelectedFactorySettingsXmlNode(XmlWriter xmlWriter, IHierarchyNodeData hierarchyNodeData)
		{
			HierarchyNodeType nodeType = hierarchyNodeData.NodeType;

			switch( nodeType)
			{
				case HierarchyNodeType.Device:
					if (builSelectedOnly && !hierarchyNodeData.IsSelected)
					{
						return;
					}

					xmlWriter.WriteStartElement(_DeviceXmlNodeName);

					_WriteCommonGroupHierarchyXmlNodeAttributes(xmlWriter, hierarchyNodeData);
					// The cast requires Device nodes to implement IDeviceNodeData; the Group
					// branch likewise needs IGroupNodeData.
					xmlWriter.WriteAttributeString(_DeviceIdXmlAttributeName, ((IDeviceNodeData)hierarchyNodeData).DeviceId);

					xmlWriter.WriteAttributeString(_VersionXmlAttributeName, _CurrentXmlVersion);

					IList<IHierarchyNodeData> hierarchyNodeDataChilds = hierarchyNodeData.Childs;
			
					for (int i = 0, count = hierarchyNodeDataChilds.Count; i < count; i++)
					{
						BuildSelectedFactorySettingsXmlNode(xmlWriter, hierarchyNodeDataChilds[i]);
					}

					xmlWriter.WriteEndElement();
					return;

				case HierarchyNodeType.Group:
					if (builSelectedOnly && !hierarchyNodeData.IsSelected)
					{
						return;
					}

					xmlWriter.WriteStartElement(_GroupXmlNodeName);

					_WriteCommonGroupHierarchyXmlNodeAttributes(xmlWriter, hierarchyNodeData);
					xmlWriter.WriteAttributeString(_GroupIdXmlAttributeName, ((IGroupNodeData)hierarchyNodeData).GroupId);

					IList<IHierarchyNodeData> hierarchyNodeDataChildsG = hierarchyNodeData.Childs;
			
					for (int i = 0, count = hierarchyNodeDataChildsG.Count; i < count; i++)
					{
						BuildSelectedFactorySettingsXmlNode(xmlWriter, hierarchyNodeDataChildsG[i]);
					}

					xmlWriter.WriteEndElement();
				return;
			}
		}

		private static void _WriteCommonGroupHierarchyXmlNodeAttributes(XmlWriter xmlWriter, IHierarchyNodeData hierarchyNodeData)
		{
			xmlWriter.WriteAttributeString(_LabelXmlAttributeName, hierarchyNodeData.MyLabel);
			// Boolean.ToString gives "True" or "False", lowered here to "true" or "false", which
			// the reader's Boolean.TryParse accepts.
			xmlWriter.WriteAttributeString(_SelectedXmlAttributeName, hierarchyNodeData.IsSelected.ToString().ToLower());
		}

		private const string _DeviceXmlNodeName = "DeviceGroupHierarchy";
		private const string _LabelXmlAttributeName = "label";
		private const string _SelectedXmlAttributeName = "selected";
		private const string _VersionXmlAttributeName = "version";
		private const string _CurrentXmlVersion = "1.0.0.0";
		private const string _DeviceIdXmlAttributeName = "deviceId";
		private const string _GroupXmlNodeName = "Group";
		private const string _GroupIdXmlAttributeName = "groupId";

		/// <summary>
		/// Output is selected-only by default.
		/// </summary>
		private bool builSelectedOnly = true;
	}
}

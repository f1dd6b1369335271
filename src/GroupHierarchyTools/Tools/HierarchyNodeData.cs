/*
 * Tree model for a device and group hierarchy: each node carries a type, label, selection flag,
 * parent link and child list, and device and group nodes add their identifiers.
 */
using System.Collections.Generic;

namespace GroupHierarchyTools.Tools
{
    public enum HierarchyNodeType
    {
        /// <summary>
        /// None is the type for nodes that are neither a device nor a group.
        /// </summary>
        None,
        Device,
        Group
    }

    public interface IHierarchyNodeData
    {
        string MyLabel { get; set; }
        bool IsSelected { get; set; }
        HierarchyNodeType NodeType { get; }
        IHierarchyNodeData Parent { get; set; }
        IList<IHierarchyNodeData> Childs { get; }
        void AddChild(IHierarchyNodeData child);
        void RemoveChild(IHierarchyNodeData child);
        void RemoveChilds();
    }

    public interface IDeviceNodeData:IHierarchyNodeData
    {
        string DeviceId { get; }
    }

    public interface IGroupNodeData:IHierarchyNodeData
    {
        string GroupId { get; }
    }
}

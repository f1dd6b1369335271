using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Describes the arguments of UpdateUpdaterTreeView Request event 
    /// </summary>
    public class UpdateTreeNodeEventArgs : EventArgs
    {
        /// <summary>
        /// Client owner id
        /// </summary>
        public string ClientOwnerId { get; set; }
        /// <summary>
        /// Current node's (parent) tree structure 
        /// </summary>
        public TreeViewStructureNode CurrentTreeViewStructure { get; set; }
        /// <summary>
        /// Tab identifier
        /// </summary>
        public string TabId { get; set; }
    }
}

using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Tree view node updated arguments(info)
    /// </summary>
    public class TreeNodeStructureEventArgs : EventArgs
    {
        /// <summary>
        /// Group data requested
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// Client owner identifier
        /// </summary>
        public string ClientOwnerId { get; set; }
        /// <summary>
        /// Node's tree view structure
        /// </summary>
        public TreeViewStructureNode TreeViewStructure { get; set; }
    }

}

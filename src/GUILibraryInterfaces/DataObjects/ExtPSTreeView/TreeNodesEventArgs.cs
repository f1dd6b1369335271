using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Describes the GetTreeNodes event arguments
    /// </summary>
    public class TreeNodesEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the Group identifier requested
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// Gets or sets the client owner identifier
        /// </summary>
        public string ClientOwnerId { get; set; }
        /// <summary>
        /// Gets or sets the identifiers list of tree node
        /// </summary>
        public IList<string> TreeNodes { get; set; }
    }
}

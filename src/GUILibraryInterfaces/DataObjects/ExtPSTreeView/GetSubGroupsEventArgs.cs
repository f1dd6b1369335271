using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Describes the arguments of GetSubGroups Event Handler
    /// </summary>
    public class GetSubGroupsEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the requested group id
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// The client owner id
        /// </summary>
        public string ClientOwnerId { get; set; }
        /// <summary>
        /// Gets or sets the sub groups available
        /// </summary>
        public IList<string> SubGroupIds { get; set; }
    }
}

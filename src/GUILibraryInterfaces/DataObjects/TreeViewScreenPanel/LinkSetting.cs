using System;

namespace GUILibraryInterfaces.DataObjects.TreeViewScreenPanel
{
    /// <summary>
    /// Link between a tree view structure node and the data source browsed in a representation.
    /// </summary>
    [Serializable]
    public class LinkSetting
    {
        public string ClientOwnerId { get; set; }            // identifier of this link client owner

        public string Id { get; set; }                       // identifier of this link

        public string TabId { get; set; }                    // identifier of the tab containing this link

        public string RepresentationId { get; set; }         // identifier of the representation to browse

        public string TreeViewStructureNodeId { get; set; }  // identifier of the tree view structure node concerned by this link

        public string DataSourceId { get; set; }             // identifier of the data source to browse

        public string DataSourceLabelAttrValue { get; set; } // label of the data source

        public string PanelId { get; set; }                  // concerned tree view screen panel instance identifier
    }
}

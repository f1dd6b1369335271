using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Describes a tree node structure
    /// </summary>
    [Serializable]
    public sealed class TreeViewStructureNode
    {
        #region Private Constants

        /// <summary>
        /// Constant for Areas
        /// </summary>
        private const string _AREA = "area";

        /// <summary>
        /// Area number variable placeholder
        /// </summary>
        private const string _AREA_X_ARG = "%1";

        /// <summary>
        /// Attribute area type
        /// </summary>
        private const string _ATTRIB_AREATYPE = "area%1Type";

        /// <summary>
        /// Attribute area value
        /// </summary>
        private const string _ATTRIB_AREAVALUE = "area%1Value";

        /// <summary>
        /// Attribute area custom style
        /// </summary>
        private const string _ATTRIB_STYLEELEMPATH = "area%1StyleElementPath";

        /// <summary>
        /// Attribute node type
        /// </summary>
        private const string _ATTRIB_NODETYPE = "nodeType";

        /// <summary>
        /// Attribute for multi selection
        /// </summary>
        private const string _ATTRIB_MULTISELECT = "MultiSelection";

        /// <summary>
        /// Attribute for selectable node
        /// </summary>
        private const string _ATTRIB_SELECTABLE = "Selectable";

        /// <summary>
        /// attribute selected state
        /// </summary>
        private const string _ATTRIB_SELECTED = "Selected";

        /// <summary>
        /// Attribute expanded state
        /// </summary>
        private const string _ATTRIB_EXPANDED = "Expanded";

        /// <summary>
        /// Attribute drag allowed
        /// </summary>
        private const string _ATTRIB_DRAGALLOWED = "DragAllowed";

        /// <summary>
        /// First area position
        /// </summary>
        private const int _FIRST_AREA_INDEX = 1;

        /// <summary>
        /// Maximum area count
        /// </summary>
        private const int _MAX_AREA_COUNT = 6;
        #endregion

        /// <summary>
        /// On AreaValue Changed
        /// </summary>
        public event EventHandler<AreaChangedEventArgs> AreaValueChanged;

        /// <summary>
        /// On AreaStyle changed
        /// </summary>
        public event EventHandler<AreaChangedEventArgs> AreaStyleChanged;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nodeId">Node identifier</param>
        public TreeViewStructureNode(string nodeId)
        {
            Id = nodeId;
            Selectable = true;
            Areas = new List<NodeArea>();
        }

        /// <summary>
        /// Node identifier
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the node areas
        /// </summary>
        public IList<NodeArea> Areas { get; set; }

        /// <summary>
        /// Node type
        /// </summary>
        public string NodeType { get; set; }

        /// <summary>
        /// Multi selection allowed
        /// </summary>
        public bool MultiSelection { get; set; }

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; }

        /// <summary>
        /// Selected
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Visibility
        /// </summary>
        public bool Visibility { get; set; }

        /// <summary>
        /// Expanded state
        /// </summary>
        public bool Expanded { get; set; }

        /// <summary>
        /// Drag and drop allowed
        /// </summary>
        public bool DragAllowed { get; set; }

        /// <summary>
        /// Label index
        /// </summary>
        public int LabelIndex{ get; set; }

        /// <summary>
        /// Default text
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Child nodes.
        /// </summary>
        public IList<TreeViewStructureNode> ChildNodes { get; set;}
    }
}

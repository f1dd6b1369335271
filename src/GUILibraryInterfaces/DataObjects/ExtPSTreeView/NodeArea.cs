using System;
using System.Collections.Generic;
using GUILibraryInterfaces.DataObjects.Common;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Node Area
    /// </summary>
    [Serializable]
    public sealed class NodeArea
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NodeArea()
        {

        }

        /// <summary>
        /// Style definition settings
        /// </summary>
        public IDictionary<string, StyleDefinitionSetting> StyleDefinitionSettings { get; set; }

        /// <summary>
        /// Area Type
        /// </summary>
        public AreaType Type { get; set; }

        /// <summary>
        /// Area value
        /// </summary>
        public string AttribValue { get; set; }
                
        /// <summary>
        /// Style
        /// </summary>
        public StyleDefinitionSetting Style { get; set; }

        /// <summary>
        /// Style element path
        /// </summary>
        public string StyleElementPath
        {
            get;
            set;
        }
    }
}

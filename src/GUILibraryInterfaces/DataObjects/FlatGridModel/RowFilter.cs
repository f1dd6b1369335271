using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    /// <summary>
    /// Application row filter information
    /// </summary>
    [Serializable]
    public class RowFilter
    {
        /// <summary>
        /// Filter Column
        /// </summary>
        public string FilterColumn { get; set; }
        /// <summary>
        /// Filter Target Columns
        /// </summary>
        public IList<string> TargetColumns { get; set; }
        /// <summary>
        /// Value to filter
        /// </summary>
        public IDictionary<string,string> Value { get; set; }
        /// <summary>
        /// Connexion key
        /// </summary>
        public string Key { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Tree Hierarchy Node Info implementation
    /// </summary>
    [Serializable]
    public class NodeInfo
    {
        /// <summary>
        /// node path
        /// </summary>
        public string NodePath { get; set; }
        /// <summary>
        /// node parent path
        /// </summary>
        public string NodeParentPath { get; set; }
        /// <summary>
        /// node id
        /// </summary>
        public string NodeId { get; set; }
        /// <summary>
        /// node name
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Override of Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            NodeInfo nodeInfo = obj as NodeInfo;
            if (nodeInfo != null)
            {
                return string.Equals(nodeInfo.NodeId, this.NodeId) && string.Equals(nodeInfo.NodePath, this.NodePath);
            }
            return false;
        }

        public override int GetHashCode()
        {
            if(this.NodeId == null)
            {
                return 0;
            }
            return this.NodeId.GetHashCode() + (this.NodePath == null ? 0 : this.NodePath.GetHashCode());
        }

    }

    /// <summary>
    /// RowInfo implementation
    /// </summary>
    [Serializable]
    public class RowInfo
    {
        /// <summary>
        /// Default constructor to instatiate the CellElements List
        /// </summary>
        public RowInfo()
        {
            CellElements = new List<CellElementInfo>();
        }

        /// <summary>
        /// The parameter path that uniquely identifies a parameter. It is the path from the root of the tree to the node
        /// </summary>
        public string ParameterPath { get; set; }

        /// <summary>
        /// The parent path of the parameter indicates the branch of the hierarchy node to which it belongs to
        /// </summary>
        public string ParentPath { get; set; }

        /// <summary>
        /// ParameterId
        /// </summary>
        public string ParameterId { get; set; }

        /// <summary>
        /// The list of CellElementInfo in each of the rows
        /// </summary>
        public List<CellElementInfo> CellElements { get; set; }

        /// <summary>
        /// An indexer to retrieve a CellElementInfo referenced by a RowId and ColumnId
        /// </summary>
        /// <param name="rowId">rowId</param>
        /// <param name="columnId">columnId (mostly the parameter Id)</param>
        /// <returns></returns>
        public CellElementInfo this[string rowId, string columnId]
        {
            get
            {
                foreach (CellElementInfo element in CellElements)
                {
                    if (element.RowId.Equals(rowId) && element.ColumnId.Equals(columnId))
                        return element;
                }
                return null;
            }
        }

        /// <summary>
        /// An indexer to retrieve a CellElementInfo referenced by a ColumnId
        /// </summary>
        /// <param name="columnId">columnId (mostly the parameter Id)</param>
        /// <returns></returns>
        public CellElementInfo this[string columnId]
        {
            get
            {
                foreach (CellElementInfo element in CellElements)
                {
                    if (element.ColumnId.Equals(columnId))
                        return element;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// RowsInfo implementation
    /// </summary>
    [Serializable]
    public class RowsInfo : List<RowInfo>
    {
    }

    /// <summary>
    /// Grid setting information
    /// </summary>
    [Serializable]
    public class PSGridSettingInfo
    {
        #region Properties

        /// <summary>
        /// Grid View mode
        /// </summary>
        public eGridMode GridMode { get; set; }

        /// <summary>
        /// Readonly cell background color
        /// </summary>
        public System.Drawing.Color ReadOnlyCellBackColor { get; set; }

        /// <summary>
        /// Readonly column background color
        /// </summary>
        public System.Drawing.Color ReadOnlyColumnBackColor { get; set; }

        /// <summary>
        /// DoEvents mechanism enabled ?
        /// </summary>
        public bool DoEventsEnabled { get; set; }

        /// <summary>
        /// Borders enabled ?
        /// </summary>
        public bool ShowParameterTableBorders { get; set; }

        #endregion
    }
}

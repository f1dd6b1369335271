/*
 * Stores the node rows of the grouped grid, each holding a NodeElement in its data column. GetNode
 * resolves a grid cell to its NodeElement when the cell is a record field cell of this table or of
 * an optional second NodeDataTable. Release calls Release on each stored NodeElement and then
 * empties the table.
 */
using Syncfusion.Windows.Forms.Grid.Grouping;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels;
using System.Data;
using Syncfusion.Grouping;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables
{
    sealed class NodeDataTable : BaseDataTable
    {
        public const string _TABLE_NAME = "ExtPSGridGrouping_NodeTable";
        public const string _NODEELEM_COLUMN = "ExtPSGridGrouping_NodeElement";

        public NodeDataTable()
            : base(NodeDataTable._TABLE_NAME, _NODEELEM_COLUMN, typeof(NodeElement))
        {
        }

        public void Release()
        {
            foreach (DataRow row in InnerTable.Rows)
            {
                if (row[_NODEELEM_COLUMN] is NodeElement nodeElement)
                    nodeElement.Release();
            }
            // Clearing comes after the loop because the loop enumerates these same rows.
            InnerTable.Clear();
        }

        public NodeElement GetNode(GridTableCellStyleInfoIdentity cellIdentity, NodeDataTable additionalTable)
        {
            NodeElement nodeElement = null;
            bool bFound = false;
            SourceListDescriptor slDesc = (SourceListDescriptor)cellIdentity.DisplayElement.ParentTableDescriptor;
            if (slDesc.Name == InnerTable.TableName)
                bFound = true;
            else if (additionalTable != null && slDesc.Name == additionalTable.InnerTable.TableName)
                bFound = true;
            if (bFound)
            {
                if ((cellIdentity.TableCellType == GridTableCellType.RecordFieldCell) || (cellIdentity.TableCellType == GridTableCellType.AlternateRecordFieldCell))
                {
                    Record rec = (Record)Element.GetRecord(cellIdentity.DisplayElement);
                    string id = string.Empty;
                    if (rec.PrimaryKeys.Length > 0)
                        id = rec.PrimaryKeys[0].ToString();
                    DataRow nodeRow = FindRow(id);
                    // The id is looked up here first and in the second table only on a miss, so an
                    // id present in both resolves to this table's row.
                    if (nodeRow == null && additionalTable != null)
                        nodeRow = additionalTable.FindRow(id);
                    if (nodeRow != null)
                        nodeElement = nodeRow[_NODEELEM_COLUMN] as NodeElement;
                }
            }
            return nodeElement;
        }
    }
}

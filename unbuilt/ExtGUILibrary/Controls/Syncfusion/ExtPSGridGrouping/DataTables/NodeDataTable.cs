/*
 * Keeps the node rows of the grouping grid, one NodeElement per row, and maps grid cells to their
 * node. GetNode accepts cells from this table or from a second NodeDataTable passed in. It finds
 * the row through the record's first primary key, searching this table before the other, and reads
 * the NodeElement from that row. Release releases every node and then empties the table.
 */
using System.Data;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.DataTables
{
    internal sealed class NodeDataTable : BaseDataTable
    {
        public const string _TABLE_NAME = "ExtPSGridGrouping_NodeTable";
        /// <summary>
        /// Column holding each row's NodeElement; it is read with an as cast, so any other value
        /// yields no node.
        /// </summary>
        public const string _NODEELEM_COLUMN = "ExtPSGridGrouping_NodeElement";

        public NodeDataTable()
            : base(_TABLE_NAME, _NODEELEM_COLUMN, typeof(NodeElement))
        {
        }

        public void Release()
        {
            // release the node elements
            foreach (DataRow dataRow in InnerTable.Rows)
            {
                NodeElement nodeElement = dataRow[_NODEELEM_COLUMN] as NodeElement;
                if (nodeElement != null)
                {
                    nodeElement.Release();
                }
            }
            // After this clear, GetNode finds no rows until new ones are added.
            InnerTable.Clear();
        }


        /// <summary>
        /// Returns null for cells of any other table, for cell types other than record field or
        /// caption, and when neither table has a row for the id. Even a cell from additionalTable
        /// is looked up here first, so a matching id in this table wins.
        /// </summary>
        public NodeElement GetNode(GridTableCellStyleInfoIdentity cellIdentity,NodeDataTable additionalTable)
        {
            NodeElement node = null;
            DataRow dataRow = null;
            bool bAddInNodeCell = false;
            if (cellIdentity.DisplayElement.ParentTableDescriptor.Name == InnerTable.TableName)
            {
                bAddInNodeCell = true;
            }
            else if (additionalTable != null &&
                cellIdentity.DisplayElement.ParentTableDescriptor.Name == additionalTable.InnerTable.TableName)
            {
                bAddInNodeCell = true;
            }

            if (bAddInNodeCell)
            {
                if (cellIdentity.TableCellType == GridTableCellType.RecordField || cellIdentity.TableCellType == GridTableCellType.RecordFieldCaption)
                {
                    // get the row
                    Record record = Element.GetRecord(cellIdentity.DisplayElement);
                    string itemId = string.Empty;
                    if (record.PrimaryKeys.Length > 0)
                    {
                        itemId = record.PrimaryKeys[0].ToString();
                    }
                    dataRow = FindRow(itemId);
                    if (dataRow == null &&
                        additionalTable != null)
                    {
                        dataRow = additionalTable.FindRow(itemId);
                    }
                    if (dataRow != null)
                    {
                        node = dataRow[_NODEELEM_COLUMN] as NodeElement;
                    }
                }
            }

            return node;
        }
    }
}

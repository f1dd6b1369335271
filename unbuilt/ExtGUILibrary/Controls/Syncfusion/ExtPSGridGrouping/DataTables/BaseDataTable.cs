/*
 * Keeps a keyed table of hierarchical items. Each row holds an item id, a parent id, one typed
 * data column chosen by the caller, a display name and a rank string. The item id column is the
 * primary key, so FindRow, ContainsRow and AddRow look rows up through it, and AddRow updates an
 * existing row instead of adding a second one. RemoveRow normally detaches a row by clearing its
 * parent id and keeps it in the table; AddRow then treats such a row as re-inserted and gives it a
 * fresh rank.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.DataTables
{
    internal abstract class BaseDataTable
    {
        private const string _TABLE_NAME = "ExtPSGridGrouping_BaseTable";
        public const string _ITEMID_COLUMN = "ExtPSGridGrouping_ItemId";
        public const string _PARENTID_COLUMN = "ExtPSGridGrouping_ParentId";
        public const string _NAME_COLUMN = "ExtPSGridGrouping_Name";
        public const string _RANK_COLUMN = "ExtPSGridGrouping_Rank";
        /// <summary>
        /// Ranks are written as 16-digit uppercase hex, so their string order matches numeric
        /// order; rank 10 becomes "000000000000000A".
        /// </summary>
        private const string _RANK_FORMAT = "X16";

        private int m_iInternalColumnsCount;
        /// <summary>
        /// Counter for the next rank; it only grows, so each rank handed out is larger than the
        /// earlier ones.
        /// </summary>
        private ulong m_iCurrentRank;
        private DataTable m_dataTable = new DataTable(_TABLE_NAME);

        public BaseDataTable(string tableName,string dataColumn,Type dataType)
        {
            DataColumnName = dataColumn;
            m_dataTable.TableName = tableName;
            m_dataTable.Columns.Add(_ITEMID_COLUMN);
            m_dataTable.Columns.Add(_PARENTID_COLUMN);
            m_dataTable.Columns.Add(dataColumn, dataType);
            m_dataTable.Columns.Add(_NAME_COLUMN);
            m_dataTable.Columns.Add(_RANK_COLUMN);

            // Counted right after the five columns above are added, so it is five for every
            // instance.
            m_iInternalColumnsCount = m_dataTable.Columns.Count;
            m_dataTable.PrimaryKey = new DataColumn[] { m_dataTable.Columns[_ITEMID_COLUMN] };
        }

        public int InternalColumnsCount
        {
            get
            {
                return m_iInternalColumnsCount;
            }
        }

        public string DataColumnName
        {
            get;
            private set;
        }
        public DataTable InnerTable
        {
            get
            {
                return m_dataTable;
            }
        }

        public bool ContainsRow(string itemId)
        {
            return m_dataTable.Rows.Contains(itemId);
        }

        public DataRow FindRow(string itemId)
        {
            return m_dataTable.Rows.Find(itemId);
        }

        /// <summary>
        /// Scans every row linearly. Detached rows carry an empty parent id, so passing an empty
        /// string returns them.
        /// </summary>
        public RowDescriptorCollection SelectRowFromParentId(string parentId)
        {
            RowDescriptorCollection rowCollection = new RowDescriptorCollection();
            foreach (DataRow dataRow in m_dataTable.Rows)
            {
                if ((dataRow[_PARENTID_COLUMN] as string) == parentId)
                {
                    rowCollection.Add(new RowDescriptor(dataRow[_ITEMID_COLUMN] as string));
                }
            }
            return rowCollection;
        }

        public DataRow AddRow(string itemId, string parentId, string name)
        {
            bool bNewRow = false;
            DataRow dataRow = FindRow(itemId);
            if (dataRow == null)
            {
                dataRow = m_dataTable.NewRow();
                bNewRow = true;
            }
            if (dataRow != null)
            {
                // A rank is assigned for a brand-new row, or for an existing row whose parent id
                // is empty, which is how RemoveRow leaves a detached row. An existing row that
                // still has a parent keeps its rank.
                if (bNewRow || string.IsNullOrEmpty(dataRow[_PARENTID_COLUMN] as string))
                {
                    dataRow[_RANK_COLUMN] = m_iCurrentRank.ToString(_RANK_FORMAT);
                    m_iCurrentRank++;
                }
                dataRow[_ITEMID_COLUMN] = itemId;
                dataRow[_PARENTID_COLUMN] = parentId;
                dataRow[_NAME_COLUMN] = name;
                if (bNewRow)
                {
                    m_dataTable.Rows.Add(dataRow);
                }
            }

            return dataRow;
        }

        public void RemoveRow(string itemId)
        {
            RemoveRow(itemId, false);
        }

        /// <summary>
        /// Without bForceRemove the row stays in the table with an empty parent id, so AddRow can
        /// later revive the same id. An unknown id is ignored.
        /// </summary>
        public void RemoveRow(string itemId, bool bForceRemove)
        {
            DataRow row = FindRow(itemId);
            if (row != null)
            {
                row[_PARENTID_COLUMN] = string.Empty;
                if (bForceRemove)
                {
                    m_dataTable.Rows.Remove(row);
                }
            }
        }

        public RowDescriptorCollection RowDescriptors
        {
            get
            {
                RowDescriptorCollection rowCollection = new RowDescriptorCollection();
                foreach (DataRow dataRow in m_dataTable.Rows)
                {
                    rowCollection.Add(new RowDescriptor(dataRow[_ITEMID_COLUMN] as string));
                }
                return rowCollection;
            }
        }
    }
}

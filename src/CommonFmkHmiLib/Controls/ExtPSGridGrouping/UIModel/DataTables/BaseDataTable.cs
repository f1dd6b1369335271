/*
 * Wraps an ADO.NET DataTable with five fixed columns: an item id used as primary key, a parent id,
 * one typed data column chosen by the subclass, a name and a rank. Rows are addressed by item id.
 * FindRow keeps the last looked-up id and row as a one-entry cache, AddRow inserts or updates a
 * row and gives it a sortable rank, and RemoveRow either detaches a row by clearing its parent id
 * or deletes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syncfusion.Grouping;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables
{
    abstract class BaseDataTable
    {
        private DataTable m_dataTable = new DataTable("ExtPSGridGrouping_BaseTable");
        public BaseDataTable(string tableName, string dataColumn, Type dataType)
        {
            DataColumnName = dataColumn;
            m_dataTable.TableName = tableName;
            m_dataTable.Columns.Add("ExtPSGridGrouping_ItemId");
            m_dataTable.Columns.Add("ExtPSGridGrouping_ParentId");
            m_dataTable.Columns.Add(dataColumn, dataType);
            m_dataTable.Columns.Add("ExtPSGridGrouping_Name");
            m_dataTable.Columns.Add("ExtPSGridGrouping_Rank");
            // Recorded right after the fixed columns are added, so it is 5; columns added later
            // can be told apart by index.
            m_iInternalColumnsCount = m_dataTable.Columns.Count;
            // The primary key makes Rows.Find and Rows.Contains work by item id, and makes
            // Rows.Add reject a second row with the same id.
            m_dataTable.PrimaryKey = new DataColumn[] { m_dataTable.Columns["ExtPSGridGrouping_ItemId"] };
        }

        private int m_iInternalColumnsCount;
        public int InternalColumnsCount
        {
            get { return m_iInternalColumnsCount; }
        }

        public string DataColumnName
        {
            get; 
            private set;
        }
        public DataTable InnerTable
        {
            get { return m_dataTable; }
        }
        /// <summary>
        /// Next rank to hand out; it only grows, so each rank is given once.
        /// </summary>
        ulong m_iCurrentRank = 0;
        string itemIdUsedToFindTheRowLastTime;
        DataRow lastFoundRow;
        public bool ContainsRow(string itemId)
        {
            return m_dataTable.Rows.Contains(itemId);
        }

        public DataRow FindRow(string itemId)
        {
            DataRow rowOK = null;
            // A cached null does not count as a hit, so a missing id is searched again and a row
            // added since then is found.
            if (itemIdUsedToFindTheRowLastTime == itemId)
            {
                rowOK = lastFoundRow;
                if (rowOK != null)
                    return rowOK;
            }
            itemIdUsedToFindTheRowLastTime = itemId;
            rowOK = m_dataTable.Rows.Find(itemId);
            lastFoundRow = rowOK;
            return rowOK;
        }

        public RowDescriptorCollection SelectRowFromParentId(string parentId)
        {
            RowDescriptorCollection rowDescriptorCollection = new RowDescriptorCollection();
            foreach (DataRow row in m_dataTable.Rows)
            {
                // A DBNull parent id gives null here and a row detached by RemoveRow holds an
                // empty string, so either can be selected by passing the matching value.
                string rowParentId = row["ExtPSGridGrouping_ParentId"] as string;
                if (rowParentId == parentId)
                    rowDescriptorCollection.Add(new RowDescriptor(row["ExtPSGridGrouping_ItemId"] as string));
            }
            return rowDescriptorCollection;
        }

        public DataRow AddRow(string itemId, string parentId, string name)
        {
            bool isNewRow = false;
            DataRow row = FindRow(itemId);
            if (row == null)
            {
                row = m_dataTable.NewRow();
                isNewRow = true;
            }
            if (row != null)
            {
                // Ranks go to new rows and to rows detached by RemoveRow, so a re-added row moves
                // to the end while an update of an attached row keeps its rank. X16 pads to 16 hex
                // digits so text order matches numeric order: rank 10 becomes 000000000000000A and
                // sorts before 255, 00000000000000FF.
                if (isNewRow || string.IsNullOrEmpty(row["ExtPSGridGrouping_ParentId"] as string))
                {
                    row["ExtPSGridGrouping_Rank"] = m_iCurrentRank.ToString("X16");
                    m_iCurrentRank++;
                }
                row["ExtPSGridGrouping_ItemId"] = itemId;
                row["ExtPSGridGrouping_ParentId"] = parentId;
                row["ExtPSGridGrouping_Name"] = name;
                if (isNewRow)
                    m_dataTable.Rows.Add(row);
            }
            return row;
        }

        public void RemoveRow(string itemId)
        {
            RemoveRow(itemId, false);
        }

        /// <summary>
        /// Without bForceRemove the row stays in the table with an empty parent id. With it, the
        /// row is deleted and the lookup cache is cleared if it points at that id.
        /// </summary>
        public void RemoveRow(string itemId, bool bForceRemove)
        {
            DataRow row = FindRow(itemId);
            if (row != null)
            {
                row["ExtPSGridGrouping_ParentId"] = string.Empty;
                if (bForceRemove)
                {
                    m_dataTable.Rows.Remove(row);
                    if (itemIdUsedToFindTheRowLastTime.Equals(itemId))
                    {
                        itemIdUsedToFindTheRowLastTime = string.Empty;
                        lastFoundRow = null;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a new collection on each access.
        /// </summary>
        public RowDescriptorCollection RowDescriptors
        {
            get
            {
                RowDescriptorCollection rowCollection = new RowDescriptorCollection();
                foreach (DataRow row in m_dataTable.Rows)
                    rowCollection.Add(new RowDescriptor(row["ExtPSGridGrouping_ItemId"] as string));
                return rowCollection;
            }
        }
    }
}

/*
 * Maps string keys to the CellElement objects of one leaf row, which LeafDataTable looks up by
 * column name or id, and carries path and id strings for that row.
 */
using System.Collections.Generic;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.Dictionaries
{
    public class RowCellDictionary
    {
        private Dictionary<string, CellElement> m_Dictionary;

        public string ParameterPath { get; set; }
        public string ParentPath { get; set; }
        public string ParameterId { get; set; }

        public RowCellDictionary()
        {
            m_Dictionary = new Dictionary<string, CellElement>();
        }

        public Dictionary<string, CellElement> Dictionary
        {
            get { return m_Dictionary; }
        }
    }
}

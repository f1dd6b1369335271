using System.Collections.Generic;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries
{
    /// <summary>
    ///  This class contains the dictionary of the row(s)' cells
    /// The dictionrary is esentially the keys of the datacolumns of the leaf table & the CellElement derived object.
    /// </summary>
    internal sealed class RowCellDictionary
    {
        private Dictionary<string, CellElement> m_Dictionary;

        public RowCellDictionary()
        {
            m_Dictionary = new Dictionary<string, CellElement>();
        }

        public Dictionary<string, CellElement> Dictionary
        {
            get
            {
                return m_Dictionary;
            }
        }
    }
}

using Syncfusion.Windows.Forms.Grid;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>Identity information of a selected cell element.</summary>
    internal sealed class SelectedCellIdentity
    {
        #region Fields

        private object m_owner;
        private CellElement m_cellElement;

        #endregion

        #region Constructors

        public Syncfusion.Windows.Forms.Grid.Grouping.GridTableControl m_tableControl;
        int m_rowIndex = -1;
        int m_colIndex = -1;

        /// <summary>Needed for xml deserialization.</summary>
        public SelectedCellIdentity() { }

        /// <summary>Constructor that allows an initialization of the cell element.</summary>
        /// <param name="cellElement">The cell element of the selected cell.</param>
        public SelectedCellIdentity(CellElement cellElement)
        {
            m_cellElement = cellElement;
        }

        /// <summary>Constructor that allows an initialization of the selection information.</summary>
        /// <param name="tableControl">The table control owning the selected cell.</param>
        /// <param name="rowIndex">The index of the row of the selected cell.</param>
        /// <param name="colIndex">The index of the column of the selected cell.</param>
        /// <param name="cellElement">The selected cell element.</param>
        public SelectedCellIdentity(Syncfusion.Windows.Forms.Grid.Grouping.GridTableControl tableControl, int rowIndex, int colIndex, CellElement cellElement)
        {
            m_owner = tableControl.CurrentCell;
            m_rowIndex = rowIndex;
            m_colIndex = colIndex;
            m_cellElement = cellElement;
            m_tableControl = tableControl;
        }

        #endregion

        #region Properties

        /// <summary>Gets the index of the row for this selected cell.</summary>
        public int RowIndex { get { return m_rowIndex; } }

        /// <summary>Gets the index of the column for this selected cell.</summary>
        public int ColIndex { get { return m_colIndex; } }

        /// <summary>Gets the cell element for this selected cell.</summary>
        public CellElement CellElement { get { return m_cellElement; } }

        /// <summary>Gets the owner of this selected cell.</summary>
        public object Owner { get { return m_owner; } }

        /// <summary>Gets the table control containing this selected cell.</summary>
        public Syncfusion.Windows.Forms.Grid.Grouping.GridTableControl TableControl { get { return m_tableControl; } }

        #endregion

        #region Center of Operations

        /// <summary>Refreshes the visual of the cell represented by this identity, self-comparison.</summary>
        public void Refresh()
        {
            this.Refresh(this);
        }

        /// <summary>Refreshes the visual of the cell represented by this identity and compared to another one.</summary>
        /// <param name="current">Another <see cref="SelectedCellIdentity"/> to compare to.</param>
        public void Refresh(SelectedCellIdentity current)
        {
            if (this.m_tableControl != null && this.m_owner == current.m_owner)
            {
                this.m_tableControl.InvalidateRange(GridRangeInfo.Cell(this.m_rowIndex, this.m_colIndex));
            }
            else
            {
                this.m_cellElement.NotifyEditValueChanged();
            }
        }

        #endregion
    }
}

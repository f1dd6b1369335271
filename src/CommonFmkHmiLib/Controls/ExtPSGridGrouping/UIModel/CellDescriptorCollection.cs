using System.Collections.Generic;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>Representation of a cell.</summary>
    public sealed class CellDescriptor
    {
        #region Properties

        /// <summary>Constructor that allows an initialization of the row, column and parameter information of the cell.</summary>
        /// <param name="rowId">Row identifier.</param>
        /// <param name="columnId">Column identifier.</param>
        /// <param name="paramId">Param identifier.</param>
        public CellDescriptor(string rowId, string columnId, string paramId)
        {
            RowId = rowId;
            ColumnId = columnId;
            ParamId = paramId;
        }

        /// <summary>Gets the value of the param identifier at this cell.</summary>
        public string ParamId {get;private set;}

        /// <summary>Gets the value of the row identifier at this cell.</summary>
        public string RowId {get;private set;}

        /// <summary>Gets the value of the column identifier at this cell.</summary>
        public string ColumnId {get;private set;}

        #endregion
    }

    /// <summary>Collection of cells.</summary>
    public sealed class CellDescriptorCollection : List<CellDescriptor>
    {
        #region Property

        /// <summary>Returns the <see cref="CellDescriptor"/> whose row identifier is <paramref name="rowId"/> and column identifier is <paramref name="columnId"/>.</summary>
        /// <param name="rowId">Row identifier.</param>
        /// <param name="columnId">Column identifier.</param>
        /// <returns>the <see cref="CellDescriptor"/> whose row identifier is <paramref name="rowId"/> and column identifier is <paramref name="columnId"/>, if this collection contains the latter;
        /// <c>Null</c> otherwise.</returns>
        public CellDescriptor this[string rowId, string columnId]
        {
            get
            {
                foreach (var cellDescriptor in this)
                {
                    if (cellDescriptor.RowId == rowId && cellDescriptor.ColumnId == columnId)
                    {
                        return cellDescriptor;
                    }
                }
                return null;
            }
        }

        /// <summary>Removes from this collection the <see cref="CellDescriptor"/> whose row identifier is <paramref name="rowId"/> and column identifier is <paramref name="columnId"/>
        /// and returns it.</summary>
        /// <param name="rowId">Row identifier.</param>
        /// <param name="columnId">Column identifier.</param>
        /// <returns>the <see cref="CellDescriptor"/> whose row identifier is <paramref name="rowId"/> and column identifier is <paramref name="columnId"/>, if this collection contains the latter;
        /// <c>Null</c> otherwise.</returns>
        public CellDescriptor Remove(string rowId, string columnId)
        {
            var cellDescriptor = this[rowId, columnId];
            if (cellDescriptor != null)
            {
                Remove(cellDescriptor);
            }
            return cellDescriptor;
        }

        #endregion
    }
}

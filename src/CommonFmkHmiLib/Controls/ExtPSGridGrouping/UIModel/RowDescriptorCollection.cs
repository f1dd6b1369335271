using System.Collections.Generic;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>Representation of a row.</summary>
    public sealed class RowDescriptor
    {
        #region Constructor

        /// <summary>Constructor that allows an initialization of the row identifier.</summary>
        /// <param name="rowId">Row identifier.</param>
        public RowDescriptor(string rowId)
        {
            Id = rowId;
        }

        #endregion

        #region Properties

        /// <summary>Gets the identifier of this row.</summary>
        public string Id {get;private set;}

        #endregion
    }

    /// <summary>Collection of rows.</summary>
    public sealed class RowDescriptorCollection : List<RowDescriptor>
    {
        #region Properties

        /// <summary>Returns the <see cref="RowDescriptor"/> whose identifier is <paramref name="rowId"/>.</summary>
        /// <param name="rowId">Row identifier.</param>
        /// <returns>the <see cref="RowDescriptor"/> whose identifier is <paramref name="rowId"/>, if this collection contains the latter; <c>Null</c> otherwise.</returns>
        public RowDescriptor this[string rowId]
        {
            get
            {
                foreach (var rowDescriptor in this)
                {
                    if (rowDescriptor.Id == rowId)
                    {
                        return rowDescriptor;
                    }
                }
                return null;
            }
        }

        /// <summary>Removes from this collection the <see cref="RowDescriptor"/> whose identifier is <paramref name="rowId"/> and returns it.</summary>
        /// <param name="rowId">Row identifier.</param>
        /// <returns>the <see cref="RowDescriptor"/> whose identifier is <paramref name="rowId"/>, if this collection contains the latter; <c>Null</c> otherwise.</returns>
        public RowDescriptor Remove(string rowId)
        {
            var rowDescriptor = this[rowId];
            if (rowDescriptor != null)
            {
                Remove(rowDescriptor);
            }
            return rowDescriptor;
        }

        #endregion
    }
}

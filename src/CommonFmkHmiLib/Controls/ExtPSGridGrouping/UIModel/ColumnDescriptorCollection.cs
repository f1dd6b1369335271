using System.Collections.Generic;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>Representation of a column.</summary>
    public sealed class ColumnDescriptor
    {
        #region Constructor

        /// <summary>Constructor that allows an initialization of the column identifier and label.</summary>
        /// <param name="columnId">Column identifier.</param>
        /// <param name="columnLabel">Column label.</param>
        public ColumnDescriptor(string columnId, string columnLabel)
        {
            Id = columnId;
            Label = columnLabel;
            Searchable = true;
        }

        /// <summary>Constructor that allows an initialization of the column properties.</summary>
        /// <param name="columnId">Column identifier.</param>
        /// <param name="columnLabel">Column label.</param>
        /// <param name="searchable">Column searchable.</param>
        public ColumnDescriptor(string columnId, string columnLabel, bool searchable) : this(columnId, columnLabel) { Searchable = searchable; }

        /// <summary>Gets the identifier of this column.</summary>
        public string Id {get; private set;}

        /// <summary>Gets the label of this column.</summary>
        public string Label {get;private set;}

        /// <summary>Tells whether or not this column is searchable.</summary>
        public bool Searchable {get;private set;}

        #endregion

        #region Overriden from Object

        /// <summary>Returns the column label.</summary>
        /// <returns>The column label.</returns>
        public override string ToString() { return Label; }

        /// <summary>Determines whether this instance equals a specified <see cref="Object"/>, i.e. whether the identifiers, labels and the searchable properties are the same.</summary>
        /// <param name="obj">Another <see cref="Object"/> to compare to</param>
        /// <returns><c>True</c> if this instance and <paramref name="obj"/> are equal; <c>False</c> otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(ColumnDescriptor)) return false;
            return Equals((ColumnDescriptor)obj);
        }

        #endregion

        #region Public COmparison Methods and Operators

        /// <summary>Determines whether this instance equals another <see cref="ColumnDescriptor"/>, i.e. whether the identifiers, labels and the searchable properties are the same.</summary>
        /// <param name="obj">Another <see cref="ColumnDescriptor"/> to compare to</param>
        /// <returns><c>True</c> if this instance and <paramref name="obj"/> are equal; <c>False</c> otherwise.</returns>
        public bool Equals(ColumnDescriptor obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.Id == Id &&
                   obj.Label == Label &&
                   obj.Searchable == Searchable;
        }

        /// <summary>Determines whether or not two <see cref="ColumnDescriptor"/> are equal.</summary>
        /// <param name="left">A <see cref="ColumnDescriptor"/>.</param>
        /// <param name="right">Another <see cref="ColumnDescriptor"/> to compare to.</param>
        /// <returns><c>True</c> if <paramref name="left"/> and <paramref name="right"/> are equal; <c>False</c> otherwise.</returns>
        public static bool operator ==(ColumnDescriptor left, ColumnDescriptor right)
        {
            bool result = false;
            if (ReferenceEquals(left, right))
            {
                result = true;
            }
            else if (!ReferenceEquals(left, null))
            {
                result = left.Equals(right);
            }

            return result;
        }

        /// <summary>Determines whether or not two <see cref="ColumnDescriptor"/> are different.</summary>
        /// <param name="left">A <see cref="ColumnDescriptor"/>.</param>
        /// <param name="right">Another <see cref="ColumnDescriptor"/> to compare to.</param>
        /// <returns><c>True</c> if <paramref name="left"/> and <paramref name="right"/> are different; <c>False</c> otherwise.</returns>
        public static bool operator !=(ColumnDescriptor left, ColumnDescriptor right)
        {
            return !(left == right);
        }

        #endregion
    }

    /// <summary>Collection of columns.</summary>
    public sealed class ColumnDescriptorCollection : List<ColumnDescriptor>
    {
        /// <summary>Returns the <see cref="ColumnDescriptor"/> whose identifier is <paramref name="columnId"/>.</summary>
        /// <param name="columnId">Column identifier.</param>
        /// <returns>the <see cref="ColumnDescriptor"/> whose identifier is <paramref name="columnId"/>, if this collection contains the latter; <c>Null</c> otherwise.</returns>
        public ColumnDescriptor this[string columnId]
        {
            get
            {
                foreach (var columnDescriptor in this)
                {
                    if (columnDescriptor.Id == columnId)
                    {
                        return columnDescriptor;
                    }
                }
                return null;
            }
        }

        /// <summary>Removes from this collection the <see cref="ColumnDescriptor"/> whose identifier is <paramref name="columnId"/>  and returns it.</summary>
        /// <param name="columnId">Column identifier.</param>
        /// <returns>the <see cref="ColumnDescriptor"/> whose identifier is <paramref name="columnId"/>, if this collection contains the latter; <c>Null</c> otherwise.</returns>
        public ColumnDescriptor Remove(string columnId)
        {
            var columnDescriptor = this[columnId];
            if (columnDescriptor != null)
            {
                Remove(columnDescriptor);
            }
            return columnDescriptor;
        }
    }
}

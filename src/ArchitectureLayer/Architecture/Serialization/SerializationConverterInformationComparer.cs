using System;
using System.Collections.Generic;

namespace ArchitectureLayer.Architecture.Serialization
{
    /// <summary>
    ///     Comparer for SerializationConverterInformation class.
    /// </summary>
    internal class SerializationConverterInformationComparer : IComparer<SerializationConverterInformation>
    {
        #region IComparable Members

        /// <summary>
        ///     Compares 2 converters by version number. They are sorted by lowest number first (ascending version)
        /// </summary>
        /// <param name="x">First converter.</param>
        /// <param name="y">Second converter.</param>
        /// <returns>return 0 if version are equal, -1 if first is lower, 1 if first object is greater.</returns>
        public int Compare(SerializationConverterInformation x, SerializationConverterInformation y)
        {
            return x.FromVersion.CompareTo(y.FromVersion);
        }

        #endregion
    }
}

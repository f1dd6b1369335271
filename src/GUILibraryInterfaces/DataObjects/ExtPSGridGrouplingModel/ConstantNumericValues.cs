using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Constant values
    /// </summary>
    public class ConstantNumericValues
    {
        /// <summary>
        /// Zero value
        /// </summary>
        public const Int32 _IntegerZeroValue = 0;

        /// <summary>
        /// One value
        /// </summary>
        public const Int32 _IntegerOneValue = 1;

        /// <summary>
        /// Two value
        /// </summary>
        public const int _IntegerTwoValue = 2;

        /// <summary>
        /// First field column index
        /// </summary>
        public const Int32 _FirstFieldColumnIndex = 1;

        /// <summary>
        /// The control top child index
        /// </summary>
        public const Int32 _ControlTopChildIndex = 0;

        /// <summary>
        /// Control first data row index
        /// </summary>
        public const Int32 _FirstDataRowIndex = 0;

        /// <summary>
        /// First primary key index
        /// </summary>
        public const int _FirstPrimaryKeyIndex = 0;

        /// <summary>
        /// result of "equal" comparison
        /// </summary>
        public const Int32 _ComparisonEqualResult = 0;

        /// <summary>
        /// the first index of character to parse
        /// </summary>
        public const Int32 _StringStartIndex = 0;

        /// <summary>
        /// The size of the string character in number of chars
        /// </summary>
        public const Int32 _StringCharacterSize = 1;

        /// <summary>
        /// Used for a 50% image blending level
        /// </summary>
        public const int _AlphaChannel50Percents = 128;
    }
}

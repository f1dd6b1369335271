/*
 * Defines the less-than comparison for the four integer widths and for enum and mixed operands of
 * those widths. LessOperation hands its base one static signature array. In that array the enum
 * and mixed entries wrap the plain integer signatures, so all of them end in the same numeric
 * rule. LessOperationSignature decides the outcome in ComputeResult from the sign of an integer
 * comparison result. Strings, booleans, lists and registers are not covered.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations.Comparison.Enum;
using ParametersManager.Operations.Comparison.Mixed;
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Comparison
{
    /// <summary>
    /// LessOperationsManager Operation.
    /// </summary>
    internal sealed class LessOperation : ComparisonOperation
    {
        /// <summary>
        /// Name of the Less operation.
        /// </summary>
        public const String _LessOperationName = "Less";

        /// <summary>
        /// Kept as named fields for reuse by the wrappers. They must stay above the array because
        /// static initializers run in textual order; moved below, the wrappers would get null.
        /// </summary>
        internal static readonly LessOperationSignature<System.Int16> s_int16LessSignature =
            new LessOperationSignature<System.Int16>(
                Int16TypeFactory._Int16Type);
        internal static readonly LessOperationSignature<System.Int32> s_int32LessSignature =
            new LessOperationSignature<System.Int32>(
                Int32TypeFactory._Int32Type);
        internal static readonly LessOperationSignature<System.UInt16> s_uint16LessSignature =
            new LessOperationSignature<System.UInt16>(
                UInt16TypeFactory._UInt16Type);
        internal static readonly LessOperationSignature<System.UInt32> s_uint32LessSignature =
            new LessOperationSignature<System.UInt32>(
                UInt32TypeFactory._UInt32Type);

        /// <summary>
        /// One array for every LessOperation instance; enum and mixed entries each pair an integer
        /// signature with the matching enum or mixed type of the same width.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray =
            new OperationSignatureBase[]
            {
                s_int16LessSignature,
                s_int32LessSignature,
                s_uint16LessSignature,
                s_uint32LessSignature,
                new EnumCompareOperationSignature<Int16, LessOperation>(_LessOperationName, s_int16LessSignature,
                    InternalEnumInt16Type._Type),
                new EnumCompareOperationSignature<Int32, LessOperation>(_LessOperationName, s_int32LessSignature,
                    InternalEnumInt32Type._Type),
                new EnumCompareOperationSignature<UInt16, LessOperation>(_LessOperationName, s_uint16LessSignature,
                    InternalEnumUInt16Type._Type),
                new EnumCompareOperationSignature<UInt32, LessOperation>(_LessOperationName, s_uint32LessSignature,
                    InternalEnumUInt32Type._Type),
                new MixedCompareOperationSignature<Int16, LessOperation>(_LessOperationName, s_int16LessSignature,
                    InternalMixedInt16Type._Type),
                new MixedCompareOperationSignature<Int32, LessOperation>(_LessOperationName, s_int32LessSignature,
                    InternalMixedInt32Type._Type),
                new MixedCompareOperationSignature<UInt16, LessOperation>(_LessOperationName, s_uint16LessSignature,
                    InternalMixedUInt16Type._Type),
                new MixedCompareOperationSignature<UInt32, LessOperation>(_LessOperationName, s_uint32LessSignature,
                    InternalMixedUInt32Type._Type)
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="LessOperation"/> class.
        /// </summary>
        public LessOperation()
            : base(s_OperationSignatureBaseArray)
        { }
    }
    /// <summary>
    /// Less signature for one argument type, tied to LessOperation through its name and its generic
    /// parameter.
    /// </summary>
    internal sealed class LessOperationSignature<BaseType> : ComparisonOperationSignature<BaseType, LessOperation>
        where BaseType : System.IComparable
    {
        internal LessOperationSignature(IDataType argumentType) :
            base(argumentType, LessOperation._LessOperationName)
        { }

        #region Overriden methods (ComparisonOperationSignature)
        /// <summary>
        /// True only for a negative result: -2 gives true, while 0 or 1 give false.
        /// </summary>
        protected override Boolean ComputeResult(Int32 comparisonResult)
        {
            return comparisonResult < 0;
        }
        #endregion
    }
}

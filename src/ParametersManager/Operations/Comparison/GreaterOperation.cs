/*
 * Defines the greater-than comparison for the four integer widths and for enum and mixed operands
 * of those widths. GreaterOperation passes one static signature array to its base. The enum and
 * mixed entries wrap the plain integer signatures, so their operands reach the same numeric
 * comparison. GreaterOperationSignature decides the outcome in ComputeResult from the sign of an
 * integer comparison result. Strings, booleans, lists and registers have no entry here.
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
    /// GreaterOperationsManager Operation.
    /// </summary>
    internal sealed class GreaterOperation : ComparisonOperation
    {
        /// <summary>
        /// Name of the Greater operation.
        /// </summary>
        public const String _GreaterOperationName = "Greater";

        /// <summary>
        /// Named so the enum and mixed wrappers can reuse them. Static initializers run in
        /// declaration order, so these fields must precede the array or its wrappers would hold
        /// null.
        /// </summary>
        internal static readonly GreaterOperationSignature<System.Int16> s_int16GreaterSignature =
            new GreaterOperationSignature<System.Int16>(
                Int16TypeFactory._Int16Type);
        internal static readonly GreaterOperationSignature<System.Int32> s_int32GreaterSignature =
            new GreaterOperationSignature<System.Int32>(
                Int32TypeFactory._Int32Type);
        internal static readonly GreaterOperationSignature<System.UInt16> s_uint16GreaterSignature =
            new GreaterOperationSignature<System.UInt16>(
                UInt16TypeFactory._UInt16Type);
        internal static readonly GreaterOperationSignature<System.UInt32> s_uint32GreaterSignature =
            new GreaterOperationSignature<System.UInt32>(
                UInt32TypeFactory._UInt32Type);

        /// <summary>
        /// Shared by all GreaterOperation instances; each enum and mixed entry pairs one integer
        /// signature with the enum or mixed type of the same width.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray =
            new OperationSignatureBase[]
            {
                s_int16GreaterSignature,
                s_int32GreaterSignature,
                s_uint16GreaterSignature,
                s_uint32GreaterSignature,
                new EnumCompareOperationSignature<Int16, GreaterOperation>(_GreaterOperationName, s_int16GreaterSignature,
                    InternalEnumInt16Type._Type),
                new EnumCompareOperationSignature<Int32, GreaterOperation>(_GreaterOperationName, s_int32GreaterSignature,
                    InternalEnumInt32Type._Type),
                new EnumCompareOperationSignature<UInt16, GreaterOperation>(_GreaterOperationName, s_uint16GreaterSignature,
                    InternalEnumUInt16Type._Type),
                new EnumCompareOperationSignature<UInt32, GreaterOperation>(_GreaterOperationName, s_uint32GreaterSignature,
                    InternalEnumUInt32Type._Type),
                new MixedCompareOperationSignature<Int16, GreaterOperation>(_GreaterOperationName, s_int16GreaterSignature,
                    InternalMixedInt16Type._Type),
                new MixedCompareOperationSignature<Int32, GreaterOperation>(_GreaterOperationName, s_int32GreaterSignature,
                    InternalMixedInt32Type._Type),
                new MixedCompareOperationSignature<UInt16, GreaterOperation>(_GreaterOperationName, s_uint16GreaterSignature,
                    InternalMixedUInt16Type._Type),
                new MixedCompareOperationSignature<UInt32, GreaterOperation>(_GreaterOperationName, s_uint32GreaterSignature,
                    InternalMixedUInt32Type._Type)
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="GreaterOperation"/> class.
        /// </summary>
        public GreaterOperation()
            : base(s_OperationSignatureBaseArray)
        { }
    }
    /// <summary>
    /// Greater signature for one argument type, tied to GreaterOperation both by its name and by
    /// its generic parameter.
    /// </summary>
    internal sealed class GreaterOperationSignature<BaseType> : ComparisonOperationSignature<BaseType, GreaterOperation>
        where BaseType : System.IComparable
    {
        /// <summary>
        /// Every instance carries the name Greater, which the enum and mixed wrappers also pass
        /// explicitly.
        /// </summary>
        internal GreaterOperationSignature(IDataType argumentType) :
            base(argumentType, GreaterOperation._GreaterOperationName)
        { }

        #region Overriden methods (ComparisonOperationSignature)
        /// <summary>
        /// True only for a positive result: 3 gives true, while 0 or -1 give false.
        /// </summary>
        protected override Boolean ComputeResult(Int32 comparisonResult)
        {
            return comparisonResult > 0;
        }
        #endregion
    }
}

/*
 * Defines equality checks for parameter values and registers them, together with the less and
 * greater operations, in one factory. EqualOperation hands its base class a single static array of
 * signatures: strings, booleans, four integer widths, lists, registers, and enum and mixed forms
 * of each integer width. The enum and mixed signatures wrap the plain integer signatures, so their
 * operands reach the same numeric comparison. Signatures built on ComparisonOperationSignature map
 * an integer comparison result to a Boolean in ComputeResult. The list and register signatures
 * override ExecuteComparison with their own element-wise or text comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Operations.Comparison.Enum;
using ParametersManager.Operations.Comparison.Mixed;
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Comparison
{
    /// <summary>
    /// Equality signature for one argument type, and the base of the mixed, list and register
    /// variants below, which keep its name and ComputeResult but replace argument checking or
    /// comparison.
    /// </summary>
    internal class EqualOperationSignature<BaseType> : ComparisonOperationSignature<BaseType,EqualOperation>
        where BaseType : System.IComparable
    {

        /// <summary>
        /// Binds the given argument type to the name Equal; the enum and mixed wrappers pass the
        /// same name explicitly.
        /// </summary>
        internal EqualOperationSignature(IDataType argumentType) :
            base(argumentType, EqualOperation._EqualOperationName)
        { }

        #region Overriden methods (ComparisonOperationSignature)
        /// <summary>
        /// True only for a zero result: 0 gives true, while -1 or 2 give false.
        /// </summary>
        protected override bool ComputeResult(int comparisonResult)
        {
            return comparisonResult == 0;
        }
        #endregion
    }
    /// <summary>
    /// Equality signature for mixed operands that forwards the value comparison to a wrapped
    /// integer signature, taking its argument type from that signature.
    /// </summary>
    internal sealed class EqualMixedOperationSignature<BaseType> : EqualOperationSignature<BaseType> where BaseType : System.IComparable
    {
        private readonly ComparisonOperationSignature internalNumericOperationSignature;
        public EqualMixedOperationSignature(ComparisonOperationSignature internalNumericOperationSignature)
            : base(internalNumericOperationSignature.ArgumentType)
        {
            this.internalNumericOperationSignature = internalNumericOperationSignature;
        }
        #region Overriden method (EqualOperationSignature)
        /// <summary>
        /// Accepts the pair only when both argument types are MixedType of this BaseType; a
        /// MixedType&lt;Int16&gt; paired with a MixedType&lt;Int32&gt;, or any non-mixed type,
        /// gives false.
        /// </summary>
        public override Boolean CheckArguments(IDataType argument1, IDataType argument2)
        {
            Boolean result = false;
            if (argument1 is MixedType<BaseType> && null != (argument2 as MixedType<BaseType>))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Delegates unchanged, so mixed operands compare by the wrapped numeric rule.
        /// </summary>
        public override Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand)
        {
            return internalNumericOperationSignature.ExecuteComparison(firstOperand, secundOperand);
        }
        #endregion
    }
    /// <summary>
    /// Equality operation signature for list operands.
    /// </summary>
    internal sealed class EqualListOperationSignature : EqualOperationSignature<UInt32>
    {
        #region Constructor
        /// <summary>
        /// Initializes a EqualListOperationSignature.
        /// </summary>
        internal EqualListOperationSignature()
            : base(ListType._ListType)
        { }
        #endregion

        #region Overriden methods (ComparisonOperationSignature)
        /// <summary>
        /// Both operands are cast to ListBaseAttribute, so an operand of another attribute class
        /// raises InvalidCastException. Lists of different length are unequal, and equal-length
        /// lists are compared pairwise, stopping at the first mismatch. Two empty lists give true,
        /// while [1,2,3] against [1,5,3] gives false at index 1.
        /// </summary>
        public override Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand)
        {
            IList firstParameter = ((Valorizations.Attributes.ListBaseAttribute)firstOperand).AsList();
            IList secondParameter = ((Valorizations.Attributes.ListBaseAttribute)secundOperand).AsList();
            Boolean result = false;
            if (firstParameter.Count == secondParameter.Count)
            {
                result = true;
                for (int i = 0; i < firstParameter.Count ; i++)
                {
                    // Boxed values of different types are unequal under Equals, so Int32 1 and
                    // Int16 1 do not match.
                    result = firstParameter[i].Equals(secondParameter[i]);
                    if (!result)
                        break;
                }
            }
            return result;
        }
        #endregion
    }
    /// <summary>
    /// Equality signature for register operands that compares their text forms rather than numbers.
    /// </summary>
    internal sealed class EqualRegisterOperationSignature : EqualOperationSignature<UInt32>
    {
        #region Constructor
        internal EqualRegisterOperationSignature()
            : base(RegisterType._RegisterType)
        { }
        #endregion
        #region Overriden methods (EqualOperationSignature)
        /// <summary>
        /// First requires Arguments[0] to support at least one of the two types. It then requires
        /// one argument's class to be the same as, or a base of, the other's; two unrelated data
        /// type classes fail even when one is supported.
        /// </summary>
        public override Boolean CheckArguments(IDataType argument1, IDataType argument2)
        {
            Boolean result = Arguments[0].SupportsType(argument1) || Arguments[0].SupportsType(argument2);

            if (result)
            {
                // IsInstanceOfType is tried in both directions, so the order of the operands does
                // not change the outcome.
                result = argument1.GetType().IsInstanceOfType(argument2) ||
                    argument2.GetType().IsInstanceOfType(argument1);
            }
            return result;
        }

        /// <summary>
        /// String.Equals is ordinal and case-sensitive, so "A1" and "a1" differ.
        /// </summary>
        public override Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand)
        {
            return firstOperand.AsString().Equals(secundOperand.AsString());
        }
        #endregion
    }

    /// <summary>
    /// Builds the comparison factory by registering the signatures of Equal, Less and Greater, in
    /// that order.
    /// </summary>
    internal sealed class ComparisonOperationfactory : OperationFactory
    {
        #region Constructor
        public ComparisonOperationfactory()
        {
            AddSignatures(new EqualOperation());
            AddSignatures(new LessOperation());
            AddSignatures(new GreaterOperation());
        }
        #endregion
    }

    /// <summary>
    /// Equal operation with the widest signature set; unlike Less and Greater it also covers
    /// strings, booleans, lists and registers.
    /// </summary>
    internal sealed class EqualOperation : ComparisonOperation
    {
        #region Internal constants
        /// <summary>
        /// Name of the Equal operation.
        /// </summary>
        internal const String _EqualOperationName = "Equal";
        #endregion

        #region Public constructor
        #region Constructor
        /// <summary>
        /// Instantiates the EqualOperation.
        /// </summary>
        public EqualOperation()
            : base(s_OperationSignatureBaseArray)
        { }
        #endregion
        #endregion
        /// <summary>
        /// The integer signatures sit in named fields so the enum and mixed wrappers can share
        /// them. Static initializers run in textual order, so these fields must stay above the
        /// array or the wrappers would receive null.
        /// </summary>
        internal static readonly EqualOperationSignature<System.Int16> s_int16EqualSignature =
            new EqualOperationSignature<System.Int16>(
                Int16TypeFactory._Int16Type);
        internal static readonly EqualOperationSignature<System.Int32> s_int32EqualSignature =
            new EqualOperationSignature<System.Int32>(
                Int32TypeFactory._Int32Type);
        internal static readonly EqualOperationSignature<System.UInt16> s_uint16EqualSignature =
            new EqualOperationSignature<System.UInt16>(
                UInt16TypeFactory._UInt16Type);
        internal static readonly EqualOperationSignature<System.UInt32> s_uint32EqualSignature =
            new EqualOperationSignature<System.UInt32>(
                UInt32TypeFactory._UInt32Type);

        /// <summary>
        /// One array shared by every EqualOperation instance; each enum and mixed entry pairs an
        /// integer signature with the enum or mixed type of the same width.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray =
           new OperationSignatureBase[]
            {
                new EqualOperationSignature<System.String>(StringTypeFactory._StringType),
                new EqualOperationSignature<Boolean>(BooleanTypeFactory._BooleanType),
                s_int16EqualSignature,
                s_int32EqualSignature,
                s_uint16EqualSignature,
                s_uint32EqualSignature,
                new EqualListOperationSignature(),
                new EnumCompareOperationSignature<Int16, EqualOperation>(_EqualOperationName, s_int16EqualSignature,
                    InternalEnumInt16Type._Type),
                new EnumCompareOperationSignature<Int32, EqualOperation>(_EqualOperationName, s_int32EqualSignature,
                    InternalEnumInt32Type._Type),
                new EnumCompareOperationSignature<UInt16, EqualOperation>(_EqualOperationName, s_uint16EqualSignature,
                    InternalEnumUInt16Type._Type),
                new EnumCompareOperationSignature<UInt32, EqualOperation>(_EqualOperationName, s_uint32EqualSignature,
                    InternalEnumUInt32Type._Type),
                new EqualRegisterOperationSignature(),
                new MixedCompareOperationSignature<Int16, EqualOperation>(_EqualOperationName, s_int16EqualSignature,
                    InternalMixedInt16Type._Type),
                new MixedCompareOperationSignature<Int32, EqualOperation>(_EqualOperationName, s_int32EqualSignature,
                    InternalMixedInt32Type._Type),
                new MixedCompareOperationSignature<UInt16, EqualOperation>(_EqualOperationName, s_uint16EqualSignature,
                    InternalMixedUInt16Type._Type),
                new MixedCompareOperationSignature<UInt32, EqualOperation>(_EqualOperationName, s_uint32EqualSignature,
                    InternalMixedUInt32Type._Type)
            };
    }
}

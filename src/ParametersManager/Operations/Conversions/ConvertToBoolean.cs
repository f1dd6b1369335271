/*
 * Converts one string, Int16, Int32, UInt16 or UInt32 attribute into a new boolean attribute.
 * Execute walks the shared signature array and takes the first signature whose source type
 * supports the operand's data type. That signature's generic subclass unwraps the value and calls
 * IConvertible.ToBoolean, and ConvertResult wraps the bool in an attribute named after the
 * operation and the operand. Each signature's NewOperation returns a fresh ConvertToBoolean, so
 * any signature can create the operation that owns it.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToBoolean : Operation
    {
        internal static readonly string _OperationName = "ConvertToBoolean";

        /// <summary>
        /// Every instance is built from this one array. Order matters because Execute stops at the
        /// first signature whose source type supports the operand, so string is tried before the
        /// integer types.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                {
                    new ConvertToBooleanOperationSignature<string>(StringTypeFactory._StringType),
                    new ConvertToBooleanOperationSignature<short>(Int16TypeFactory._Int16Type),
                    new ConvertToBooleanOperationSignature<int>(Int32TypeFactory._Int32Type),
                    new ConvertToBooleanOperationSignature<ushort>(UInt16TypeFactory._UInt16Type),
                    new ConvertToBooleanOperationSignature<uint>(UInt32TypeFactory._UInt32Type),
                };

        public ConvertToBoolean()
            : base(s_OperationSignatureBaseArray)
        {

        }

        /// <summary>
        /// The value is passed to InstantiateAttribute as text, "True" or "False". The name is the
        /// operation name, an underscore and the operand Id, so operand "Flag" gives
        /// "ConvertToBoolean_Flag".
        /// </summary>
        private static IAttribute ConvertResult(bool result, string FirstOperand)
        {
            var aux = "False";

            if (result)
            {
                aux = "True";
            }
            return (BooleanTypeFactory._BooleanType.InstantiateAttribute(_OperationName + "_" + FirstOperand, true, aux) as BooleanAttribute);
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            // Only the first operand is read and any extra ones are ignored. An empty array throws
            // IndexOutOfRangeException here, before the null check.
            IAttribute firstOperand = operands[0];

            if (firstOperand == null)
            {
                throw new OperandsNotValidException();
            }

            var firstOperandDataType = firstOperand.DataType;

            var foundSignature = false;

            bool result = false;

            // The foreach casts each stored signature to ConvertToBooleanOperationSignature, so
            // the collection must hold only that type.
            foreach (ConvertToBooleanOperationSignature signature in operationSignatures)
            {
                if (signature.SourceType.SupportsType(firstOperandDataType))
                {
                    foundSignature = true;
                    result = signature.Convert(firstOperand);
                    break;
                }
            }

            if (!foundSignature)
            {
                throw new OperandsNotValidException();
            }

            return ConvertResult(result, firstOperand.Id);
        }

    }

    internal sealed class ConvertToBooleanOperationSignature<SourceType> : ConvertToBooleanOperationSignature where SourceType : System.IConvertible
    {
        public ConvertToBooleanOperationSignature(IDataType sourceType)
            : base(sourceType)
        {
        }

        public override bool Convert(IAttribute sourceOperand)
        {
            // Unboxing needs AsObject to return exactly SourceType, otherwise it throws
            // InvalidCastException; a boxed int cannot be unboxed as short. Numbers give true when
            // non-zero, so 0 is false and 7 is true. Strings must read "True" or "False" in any
            // letter case, otherwise FormatException is thrown.
            SourceType SourceOperand = (SourceType)sourceOperand.AsObject();
            return SourceOperand.ToBoolean(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    internal abstract class ConvertToBooleanOperationSignature : OperationSignatureBase
    {
        readonly private IDataType sourceType;

        /// <summary>
        /// Registers the boolean return type, the operation name and one operand of the given
        /// source type. The source type is also kept for Execute's lookup.
        /// </summary>
        protected ConvertToBooleanOperationSignature(IDataType sourceType)
            : base(BooleanTypeFactory._BooleanType, ConvertToBoolean._OperationName, sourceType)
        {
            this.sourceType = sourceType;
        }

        public IDataType SourceType
        {
            get
            {
                return sourceType;
            }
        }

        public override Operation NewOperation()
        {
            return new ConvertToBoolean();
        }

        public abstract bool Convert(IAttribute sourceOperand);
    }
}

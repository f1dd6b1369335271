/*
 * Declares the conversion that produces a list of Int16 from lists of strings, Int32, UInt16 or
 * UInt32, plus one signature built by ConvertFromStringToListSignature. All signatures sit in one
 * static array that every instance hands to the ConvertToList base. Each signature names the Int16
 * list type as its target.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToInt16List : ConvertToList
    {
        internal const string _OperationName = "ConvertToInt16List";

        /// <summary>
        /// The type arguments are source element type, target element type and owning operation,
        /// each paired with the matching list data types. ConvertFromStringToListSignature receives
        /// only the target list type and the name.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new ConvertToListSignature<string, short, ConvertToInt16List>(ListTypeFactory._ListOfStringsType, ListTypeFactory._ListOfInt16Type, _OperationName),
                      new ConvertToListSignature<int, short, ConvertToInt16List>(ListTypeFactory._ListOfInt32Type, ListTypeFactory._ListOfInt16Type, _OperationName),
                      new ConvertToListSignature<ushort, short, ConvertToInt16List>(ListTypeFactory._ListOfUInt16Type, ListTypeFactory._ListOfInt16Type, _OperationName),
                      new ConvertToListSignature<uint, short, ConvertToInt16List>(ListTypeFactory._ListOfUInt32Type, ListTypeFactory._ListOfInt16Type, _OperationName),
                      new ConvertFromStringToListSignature<short, ConvertToInt16List>(ListTypeFactory._ListOfInt16Type, _OperationName),
                  };

        public ConvertToInt16List()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}

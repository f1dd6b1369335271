/*
 * Declares the conversion that produces a list of Int32 from lists of strings, Int16, UInt16 or
 * UInt32, plus one signature built by ConvertFromStringToListSignature. All signatures sit in one
 * static array that every instance hands to the ConvertToList base. Each signature names the Int32
 * list type as its target.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToInt32List : ConvertToList
    {
        internal const string _OperationName = "ConvertToInt32List";

        /// <summary>
        /// The type arguments are source element type, target element type and owning operation,
        /// each paired with the matching list data types. ConvertFromStringToListSignature receives
        /// only the target list type and the name.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new ConvertToListSignature<string, int, ConvertToInt32List>(ListTypeFactory._ListOfStringsType, ListTypeFactory._ListOfInt32Type, _OperationName),
                      new ConvertToListSignature<short, int, ConvertToInt32List>(ListTypeFactory._ListOfInt16Type, ListTypeFactory._ListOfInt32Type, _OperationName),
                      new ConvertToListSignature<ushort, int, ConvertToInt32List>(ListTypeFactory._ListOfUInt16Type, ListTypeFactory._ListOfInt32Type, _OperationName),
                      new ConvertToListSignature<uint, int, ConvertToInt32List>(ListTypeFactory._ListOfUInt32Type, ListTypeFactory._ListOfInt32Type, _OperationName),
                      new ConvertFromStringToListSignature<int, ConvertToInt32List>(ListTypeFactory._ListOfInt32Type, _OperationName),
                  };

        public ConvertToInt32List()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}

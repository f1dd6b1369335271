/*
 * Declares the conversion to a list of UInt32 from lists of strings, Int16, Int32 or UInt16. It
 * also has a ConvertFromStringToListSignature that names only the UInt32 list destination.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToUInt32List : ConvertToList
    {
        internal const string _OperationName = "ConvertToUInt32List";

        /// <summary>
        /// The array is static, so all instances share it and pass it to ConvertToList. The last
        /// entry takes only the destination list type, unlike the four source-and-destination pairs
        /// before it.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new ConvertToListSignature<string, uint, ConvertToUInt32List>(ListTypeFactory._ListOfStringsType, ListTypeFactory._ListOfUInt32Type, _OperationName),
                      new ConvertToListSignature<short, uint, ConvertToUInt32List>(ListTypeFactory._ListOfInt16Type, ListTypeFactory._ListOfUInt32Type, _OperationName),
                      new ConvertToListSignature<int, uint, ConvertToUInt32List>(ListTypeFactory._ListOfInt32Type, ListTypeFactory._ListOfUInt32Type, _OperationName),
                      new ConvertToListSignature<ushort, uint, ConvertToUInt32List>(ListTypeFactory._ListOfUInt16Type, ListTypeFactory._ListOfUInt32Type, _OperationName),
                      new ConvertFromStringToListSignature<uint, ConvertToUInt32List>(ListTypeFactory._ListOfUInt32Type, _OperationName),
                  };

        public ConvertToUInt32List()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}

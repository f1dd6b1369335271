/*
 * Declares the conversion to a list of UInt16 from lists of strings, Int16, Int32 or UInt32. It
 * also has a ConvertFromStringToListSignature that names only the UInt16 list destination.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToUInt16List : ConvertToList
    {
        internal const string _OperationName = "ConvertToUInt16List";

        /// <summary>
        /// The array is static, so all instances share it and pass it to ConvertToList. The last
        /// entry takes only the destination list type, unlike the four source-and-destination pairs
        /// before it.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new ConvertToListSignature<string, ushort, ConvertToUInt16List>(ListTypeFactory._ListOfStringsType, ListTypeFactory._ListOfUInt16Type, _OperationName),
                      new ConvertToListSignature<short, ushort, ConvertToUInt16List>(ListTypeFactory._ListOfInt16Type, ListTypeFactory._ListOfUInt16Type, _OperationName),
                      new ConvertToListSignature<int, ushort, ConvertToUInt16List>(ListTypeFactory._ListOfInt32Type, ListTypeFactory._ListOfUInt16Type, _OperationName),
                      new ConvertToListSignature<uint, ushort, ConvertToUInt16List>(ListTypeFactory._ListOfUInt32Type, ListTypeFactory._ListOfUInt16Type, _OperationName),
                      new ConvertFromStringToListSignature<ushort, ConvertToUInt16List>(ListTypeFactory._ListOfUInt16Type, _OperationName),
                  };

        public ConvertToUInt16List()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}

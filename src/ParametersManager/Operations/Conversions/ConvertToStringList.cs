/*
 * Declares the conversion to a list of strings from lists of Int16, Int32, UInt16 or UInt32. It
 * has one ConvertToListSignature per source list type, and each is bound to this class through its
 * third generic argument.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToStringList : ConvertToList
    {
        internal const string _OperationName = "ConvertToStringList";

        /// <summary>
        /// The array is built once and shared by all instances, then handed to the ConvertToList
        /// base. It has no string-list source entry.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new ConvertToListSignature<short, string, ConvertToStringList>(ListTypeFactory._ListOfInt16Type, ListTypeFactory._ListOfStringsType, _OperationName),
                      new ConvertToListSignature<int, string, ConvertToStringList>(ListTypeFactory._ListOfInt32Type, ListTypeFactory._ListOfStringsType, _OperationName),
                      new ConvertToListSignature<ushort, string, ConvertToStringList>(ListTypeFactory._ListOfUInt16Type, ListTypeFactory._ListOfStringsType, _OperationName),
                      new ConvertToListSignature<uint, string, ConvertToStringList>(ListTypeFactory._ListOfUInt32Type, ListTypeFactory._ListOfStringsType, _OperationName),
                  };

        public ConvertToStringList()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}

/*
 * Builds the factory that holds every conversion operation. The constructor passes one new
 * instance of each of the thirteen conversion operations to the inherited AddSignatures, in a
 * fixed order. They cover boolean, string, the four integer widths, their list forms and the two
 * register types.
 */
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConversionOperationsFactory : OperationFactory
    {
        public ConversionOperationsFactory()
        {
            AddSignatures(new ConvertToBoolean());
            AddSignatures(new ConvertToString());
            AddSignatures(new ConvertToInt16());
            AddSignatures(new ConvertToUInt16());
            AddSignatures(new ConvertToInt32());
            AddSignatures(new ConvertToUInt32());
            AddSignatures(new ConvertToStringList());
            AddSignatures(new ConvertToInt16List());
            AddSignatures(new ConvertToInt32List());
            AddSignatures(new ConvertToUInt16List()); 
            AddSignatures(new ConvertToUInt32List());
            AddSignatures(new ConvertToRegisterUInt16());
            AddSignatures(new ConvertToRegisterUInt32());
        }
    }
}

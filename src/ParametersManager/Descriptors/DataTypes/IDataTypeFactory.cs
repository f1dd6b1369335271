/*
 * Identifiable factory that creates a data type from its id.
 */
namespace ParametersManager.Descriptors.DataTypes
{
    public interface IDataTypeFactory : IIdentifiable
    {
        IDataType InstantiateDataType(string dataTypeId);
    }
}

/*
 * Describes one attribute or property by its data type, value, range, root valorizator and flags
 * for required range checks and not being loaded.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizators;

namespace ParametersManager.Descriptors.Properties
{
    public interface IAttributeDescriptor : IIdentifiable
    {
        IDataType GetDataType();

        string GetValue();

        string GetRange();

        bool RangeCheckRequired();

        bool NotLoadedAttribute();

        IValorizator GetRootValorizator();
    }
}

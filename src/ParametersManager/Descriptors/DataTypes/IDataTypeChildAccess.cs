/*
 * Gives access to an inner attribute looked up by its id.
 */
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Descriptors.DataTypes
{
    public interface IDataTypeChildAccess
    {
        IAttribute GetInnerAttribute(string attributeId);
    }
}

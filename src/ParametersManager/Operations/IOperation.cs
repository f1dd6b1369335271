/*
 * Exposes an operation's result data type and computes an attribute from any number of operand
 * attributes.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations
{
    public interface IOperation
    {
        IDataType ReturnType { get; }

        IAttribute Execute(params IAttribute[] operands);
    }
}

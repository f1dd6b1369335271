/*
 * Executes to yield an attribute, reports its return data type, and puts its input attributes into
 * a list the caller supplies.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Runtime
{
    internal interface IOperationNode
    {
        IAttribute Execute();

        IDataType GetReturnType();

        void GetInputAttributes(List<IAttribute> inputAttributes);
    }
}

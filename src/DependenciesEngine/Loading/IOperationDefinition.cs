/*
 * Turns string-keyed attribute arguments into an operation node through a definition.
 */
using System.Collections.Generic;
using DependenciesEngine.Runtime;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    internal interface IOperationDefinition
    {
        IOperationNode BuildNew(Dictionary<string, IAttribute> attributesArgs);
    }
}

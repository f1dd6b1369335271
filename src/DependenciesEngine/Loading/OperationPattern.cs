using System;
using System.Collections.Generic;
using DependenciesEngine.Runtime;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    /// <summary>
    /// Describes a pattern to compute in order to obtain an operation node.
    /// </summary>
    class OperationPattern : IOperationDefinition
    {
        /// <summary>
        /// Data provider to use to retrieve the right operation.
        /// </summary>
        readonly DataProvider provider;

        /// <summary>
        /// The name of the operation.
        /// </summary>
        readonly string name;

        readonly List<IOperationDefinition> patternArgs;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OperationPattern(DataProvider provider, string operationName)
        {
            this.provider = provider;
            this.name = operationName;
            this.patternArgs = new List<IOperationDefinition>();
        }

        /// <summary>
        /// Add an argument targeted towards the argument of the operation.
        /// </summary>
        public void AddArgument(IOperationDefinition patternArg)
        {
            this.patternArgs.Add(patternArg);
        }

        /// <summary>
        /// Build a new operation in providing needed attributes.
        /// </summary>
        public IOperationNode BuildNew(Dictionary<string, IAttribute> attributesArgs)
        {
            IOperationNode currentArg = null;
            var argumentTypes = new List<IDataType>();
            var operationArguments = new List<IOperationNode>();
            foreach (IOperationDefinition currentPatternArg in this.patternArgs)
            {
                currentArg = currentPatternArg.BuildNew(attributesArgs);
                operationArguments.Add(currentArg);
                argumentTypes.Add(currentArg.GetReturnType());
            }
            var operation = this.provider.GetOperation(this.name, argumentTypes.ToArray());
            if (operation == null)
            {
                throw new Exception("Cannot get the operation with name '" + this.name + "' with the given arguments.");
            }
            return new OperationNode(operation, operationArguments.ToArray());
        }
    }
}

using DependenciesEngine.Runtime;
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    /// <summary>
    /// Represent a pattern of a condition sub operation.
    /// </summary>    
    class ConditionPattern
    {
        readonly IOperationDefinition internalOperation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConditionPattern(IOperationDefinition operationDefinition)
        {
            this.internalOperation = operationDefinition;
        }

        /// <summary>
        /// Build a new Condition operation node from the condition pattern, 
        /// in function of the given attributes.
        /// </summary>
        /// <param name="attributesArgs">Array of attributes use to instanciate the operation.</param>        
        public Condition BuildNew(Dictionary<string, IAttribute> attributesArgs)
        {
            return new Condition(this.internalOperation.BuildNew(attributesArgs));
        }
    }
}

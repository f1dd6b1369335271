/*
 * Wraps an operation tree as a boolean test: Check executes the tree and converts its result, and
 * input attributes are gathered by letting the tree fill a fresh list.
 */
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DependenciesEngine.Runtime
{
    internal class Condition
    {
        private readonly IOperationNode internalOperation;

        public Condition(IOperationNode operationNode)
        {
            internalOperation = operationNode;
        }

        public bool Check()
        {
            return internalOperation.Execute().AsBoolean();
        }

        public IEnumerable<IAttribute> GetInputAttributes()
        {
            var set = new List<IAttribute>();
            internalOperation.GetInputAttributes(set);
            return set;
        }
    }
}

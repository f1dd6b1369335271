/*
 * Template for an action. Each BuildNew call instantiates its stored operation pattern with the
 * given attributes and wraps the result in a runtime Action.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
   internal class ActionPattern
   {
        private readonly OperationPattern internalOperation;

        public ActionPattern(OperationPattern operation)
        {
            internalOperation = operation;
        }

        /// <summary>
        /// An argument lookup failure in the pattern propagates to the caller.
        /// </summary>
        public Runtime.Action BuildNew(Dictionary<string, IAttribute> attributesArgs)
        {
            return new Runtime.Action(internalOperation.BuildNew(attributesArgs));
        }
    }
}

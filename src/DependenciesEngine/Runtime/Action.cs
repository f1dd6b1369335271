/*
 * Runs a fixed sequence of operation nodes in order and discards their results, so only their side
 * effects matter.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Runtime
{
    internal class Action
    {
        readonly private List<IOperationNode> actionsToExecute;

        public Action(params IOperationNode[] actions)
        {
            // Copies the params array, so later changes to the caller's array do not affect this
            // action.
            actionsToExecute = new List<IOperationNode>(actions);
        }

        public void Execute()
        {
            foreach (var executable in actionsToExecute)
            {
                executable.Execute();
            }
        }
    }
}

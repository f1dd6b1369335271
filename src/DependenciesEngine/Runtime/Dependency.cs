/*
 * Couples a condition with a list of actions. CheckAndExecute runs every action in list order only
 * while the dependency is active and the condition holds. groupName and isActive are public.
 */
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DependenciesEngine.Runtime
{
    internal class Dependency
    {
        readonly private Condition condition;
        readonly private List<Action> actionsList;
        readonly public string groupName;
        /// <summary>
        /// Starts true; external code can set it false to suspend execution without removing the
        /// dependency.
        /// </summary>
        public bool isActive;

        public Dependency(string groupName, Condition condition, List<Action> actionsList)
        {
            this.groupName = groupName;
            this.condition = condition;
            this.actionsList = actionsList;
            this.isActive = true;
        }

        public void CheckAndExecute()
        {
            // isActive is tested first, so an inactive dependency never evaluates its condition.
            if (isActive && condition.Check())
            {
                foreach (var action in actionsList)
                {
                    action.Execute();
                }
            }
        }

        /// <summary>
        /// Evaluates the condition even when the dependency is inactive, and never runs actions.
        /// </summary>
        public bool CheckOnly()
        {
            return condition.Check();
        }

        public IEnumerable<IAttribute> GetCheckedAttributes()
        {
            return condition.GetInputAttributes();
        }
    }
}

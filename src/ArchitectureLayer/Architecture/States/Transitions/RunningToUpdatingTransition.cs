/*
 * Defines the step from running to updating, driven only by the topology change request condition.
 * While that condition is active, both the transition and the next state report activation.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class RunningToUpdatingTransition : Transition
    {
        private Condition topologyChangeRequestCondition;

        public RunningToUpdatingTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState):
            base("RunningToUpdating",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            this.topologyChangeRequestCondition = this.inputConditions[Conditions.TOPOLOGY_CHANGE_REQUESTED];
        }

        protected override bool CalculateNextStateActivation()
        {
            // This pairs with the updating-to-running transition, which tests the negation of this
            // same condition.
            return this.topologyChangeRequestCondition.Activated;
        }

        protected override bool CalculateTransitionActivation()
        {
            return this.topologyChangeRequestCondition.Activated;
        }
    }
}

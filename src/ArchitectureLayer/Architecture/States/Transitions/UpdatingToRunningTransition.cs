/*
 * Defines the return from updating to running, which fires when the topology change request is no
 * longer active. Both overrides evaluate the same negated condition.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class UpdatingToRunningTransition : Transition
    {
        private Condition topologyChangeRequestCondition;

        public UpdatingToRunningTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState):
            base("UpdatingToRunning",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            this.topologyChangeRequestCondition = this.inputConditions[Conditions.TOPOLOGY_CHANGE_REQUESTED];
        }

        protected override bool CalculateNextStateActivation()
        {
            // This is the opposite of the running-to-updating test on the same condition, so the
            // machine stays in updating exactly as long as that request remains active.
            return !this.topologyChangeRequestCondition.Activated;
        }

        protected override bool CalculateTransitionActivation()
        {
            return !this.topologyChangeRequestCondition.Activated;
        }
    }
}

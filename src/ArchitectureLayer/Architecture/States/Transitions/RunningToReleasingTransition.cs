/*
 * Defines the step from running to releasing. It fires only when a release is requested and no
 * domain actions are still running. Both activation checks call one private test, so the
 * transition and the next state cannot disagree.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class RunningToReleasingTransition : Transition
    {
        private Condition actionsRunningCondition;
        private Condition releaseRequestCondition;

        public RunningToReleasingTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState) :
            base("RunningToReleasing",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            this.actionsRunningCondition = this.inputConditions[Conditions.DOMAIN_ACTIONS_STILL_RUNNING];
            this.releaseRequestCondition = this.inputConditions[Conditions.RELEASE_REQUESTED];
        }

        protected override bool CalculateNextStateActivation()
        {
            return this.ValidateTransition();
        }

        protected override bool CalculateTransitionActivation()
        {
            return this.ValidateTransition();
        }

        private bool ValidateTransition()
        {
            // For example, a release request while actions are still running gives true && !true =
            // false, so the machine stays in running until the actions condition clears.
            return this.releaseRequestCondition.Activated
                    && !this.actionsRunningCondition.Activated;
        }
    }
}

/*
 * Defines the step from running to saving. It fires only when a save is requested and no domain
 * actions are still running. Both overrides call one private test, so the two activations match.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class RunningToSavingTransition : Transition
    {
        private Condition saveRequestCondition;
        private Condition actionsRunningCondition;

        public RunningToSavingTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState) :
            base("RunningToSaving",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            this.saveRequestCondition = this.inputConditions[Conditions.SAVE_REQUESTED];
            this.actionsRunningCondition = this.inputConditions[Conditions.DOMAIN_ACTIONS_STILL_RUNNING];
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
            // For example, a save request while actions are running gives true && false = false.
            // Once the actions stop, it gives true and the move to saving goes ahead.
            return this.saveRequestCondition.Activated
                    && !this.actionsRunningCondition.Activated;
        }
    }
}

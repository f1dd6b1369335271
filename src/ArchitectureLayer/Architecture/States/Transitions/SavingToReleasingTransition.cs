/*
 * Defines the step from saving to releasing. Once the save request has cleared, a pending release
 * request moves the machine on to releasing. Both overrides call one private test, so they agree.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class SavingToReleasingTransition : Transition
    {
        private Condition saveRequestCondition;
        private Condition releaseRequestCondition;

        public SavingToReleasingTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState) :
            base("SavingToReleasing",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            this.saveRequestCondition = this.inputConditions[Conditions.SAVE_REQUESTED];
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
            // Requiring save to be inactive keeps this apart from saving-to-running, which needs
            // both conditions inactive. With save cleared, the release condition alone picks which
            // way the machine goes.
            return !this.saveRequestCondition.Activated
                    && this.releaseRequestCondition.Activated;
        }
    }
}

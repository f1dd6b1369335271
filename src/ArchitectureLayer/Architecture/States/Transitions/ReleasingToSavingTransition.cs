/*
 * Defines the step from releasing to saving, which fires while the save request condition is
 * active. The transition and its next state use the identical test, so they activate together.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class ReleasingToSavingTransition : Transition
    {
        private Condition saveRequestCondition;

        public ReleasingToSavingTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState) :
            base("ReleasingToSaving",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            // This is fetched from the base class's input conditions once at construction, so
            // every later check reads this same object.
            this.saveRequestCondition = this.inputConditions[Conditions.SAVE_REQUESTED];
        }

        protected override bool CalculateNextStateActivation()
        {
            return this.saveRequestCondition.Activated;
        }

        protected override bool CalculateTransitionActivation()
        {
            return this.saveRequestCondition.Activated;
        }
    }
}

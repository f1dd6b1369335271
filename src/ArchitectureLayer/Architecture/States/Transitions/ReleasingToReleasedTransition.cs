/*
 * Defines the step out of releasing that fires once the release request is no longer active. Both
 * activation checks read the same cached condition, so the transition and the next state activate
 * together.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    internal class ReleasingToReleasedTransition:Transition
    {
        private Condition releaseRequestCondition;

        public ReleasingToReleasedTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState):
            base("ReleasingToReleased", functions, transitionInputConditions, previousState, nextState)
        {
            // This is looked up once at construction, so every later check reads this same
            // condition object.
            this.releaseRequestCondition = this.inputConditions[Conditions.RELEASE_REQUESTED];
        }

        protected override bool CalculateNextStateActivation()
        {
            return !this.releaseRequestCondition.Activated;
        }

        protected override bool CalculateTransitionActivation()
        {
            return !this.releaseRequestCondition.Activated;
        }
    }
}

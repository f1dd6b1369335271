namespace ArchitectureLayer.Architecture.States.Transitions
{
    /// <summary>
    /// The up to running transition "UpToRunning".
    /// </summary>
    public class UpToRunningTransition : Transition
    {
        /// <summary>
        /// The initialization request condition.
        /// </summary>
        private Condition initializationRequestCondition;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="functions">Functions we are using.</param>
        /// <param name="transitionInputConditions">The transition input conditions.</param>
        /// <param name="previousState">The previous state.</param>
        /// <param name="nextState">The next state.</param>
        public UpToRunningTransition(Functions[] functions,
                         Condition[] transitionInputConditions,
                         State previousState,
                         State nextState) :
            base("UpToRunning",
            functions,
            transitionInputConditions,
            previousState,
            nextState)
        {
            this.initializationRequestCondition = this.inputConditions[Conditions.INITIALIZATION_REQUESTED];
        }

        /// <summary>
        /// Calculates the next state activation.
        /// </summary>
        /// <returns>A bool.</returns>
        protected override bool CalculateNextStateActivation()
        {
            return !this.initializationRequestCondition.Activated;
        }

        /// <summary>
        /// Calculates the transition activation.
        /// </summary>
        /// <returns>A bool.</returns>
        protected override bool CalculateTransitionActivation()
        {
            return this.initializationRequestCondition.Activated;
        }
    }
}

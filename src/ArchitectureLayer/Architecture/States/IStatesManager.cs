namespace ArchitectureLayer.Architecture.States
{
    /// <summary>
    /// Handler used when the architecture is starting
    /// </summary>
    public delegate void IStartingHandler();

    /// <summary>
    /// Handler used when the architecture is stopping
    /// </summary>
    public delegate void IStoppingHandler();


    public interface IStatesManager
    {
        #region Public events

        /// <summary>
        /// Event raised when the architecture is starting
        /// </summary>
        event IStartingHandler StartingArchitecture;

        /// <summary>
        /// Event raised when the architecture is stopping
        /// </summary>
        event IStoppingHandler StoppingArchitecture;

        #endregion Public events

        #region Public functions

        /// <summary>
        /// Indicates wether a specified function can be called or not
        /// </summary>
        /// <param name="functionToLaunch">Function to test</param>
        /// <returns>True if the function can be called, else false</returns>
        bool FunctionCanBeLaunched(Functions functionToLaunch);

        /// <summary>
        /// Changes the value of a specified condition
        /// </summary>
        /// <param name="conditionToChange">Name of the condition to change</param>
        /// <param name="newConditionValue">Value of the new condition state</param>
        void ChangeCondition(Conditions conditionToChange, bool newConditionValue);

        /// <summary>
        /// Waits for an awaited state
        /// </summary>
        /// <param name="awaitedState">Awaited state</param>
        /// <returns>True if awaited state has been reached, else false</returns>
        bool WaitForState(States awaitedState);

        #endregion Public functions
    }
}

namespace ArchitectureLayer.Architecture.States
{
    /// <summary>
    /// Interface used for activable objects
    /// </summary>
    /// <param name="source">Activable object raising the event</param>
    /// <param name="newValue">New activated value</param>
    public delegate void IValueChangedHandler(IActivable source, bool newValue);

    /// <summary>
    /// Interface for activable classes
    /// </summary>
    public interface IActivable
    {
        #region Public properties

        /// <summary>
        /// Gets the current activation status
        /// </summary>
        bool Activated
        {
            get;
        }

        /// <summary>
        /// Gets the identifier of the activable object
        /// </summary>
        string Id
        {
            get;
        }

        #endregion Public properties

        #region Public functions

        /// <summary>
        /// Changes the value of the activable object
        /// </summary>
        /// <param name="newActivated">New value</param>
        void ChangeValue(bool newActivated);

        #endregion Public functions

        #region Public events

        /// <summary>
        /// This event is raised when the value of Activated attribute has changed
        /// </summary>
        event IValueChangedHandler ValueChanged;

        #endregion Public events
    }
}

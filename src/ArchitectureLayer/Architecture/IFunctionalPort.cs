namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Handler for the Releasing event
    /// </summary>
    /// <param name="releasingFunctionalPort">Functional Port releasing</param>
    public delegate void IReleasingHandler(IFunctionalPort releasingFunctionalPort);

    /// <summary>
    /// Handler for the Initialized event
    /// </summary>
    /// <param name="initializedFunctionalPort">Functional Port initialized</param>
    public delegate void InitializedHandler(IFunctionalPort initializedFunctionalPort);

    /// <summary>
    /// Interface of the functional port
    /// </summary>
    public interface IFunctionalPort
    {
        #region Public properties

        /// <summary>
        /// gets the type of port (type of instance required) (for service consumeur ...)
        /// </summary>
        string PortType
        {
            get;
        }

        #endregion Public properties

        #region Public functions

        void Release();

        #endregion Public functions

        #region IFunctionalPort Members

        /// <summary>
        /// initialize functionnal port.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets the owner of the functional port
        /// </summary>
        IArchitectureElement Owner
        {
            get;
        }

        /// <summary>
        /// gets and sets the identifier of the port
        /// </summary>
        string Id
        {
            get;
            set;
        }

        #endregion IFunctionalPort Members

        #region Public properties

        /// <summary>
        /// Event launched when the functional port is releasing
        /// </summary>
        event IReleasingHandler Releasing;

        /// <summary>
        /// Event launched when the functional port is initialized
        /// </summary>
        event InitializedHandler Initialized;

        #endregion Public properties
    }
}

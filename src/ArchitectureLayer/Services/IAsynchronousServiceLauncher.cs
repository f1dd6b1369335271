namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Interface that must be implemented to launch an AsynchronousService
    /// </summary>
    public interface IAsynchronousServiceLauncher
    {
        #region Public Functions

        /// <summary>
        /// Notifies the end of the asynchronous service execution.
        /// When the service owner has already unregistered the asynchronous service, it is quite impossible to call back him
        /// Thus, the owner must keep the service with him, by registered it to the service manager
        /// And it is up to the launcher to unregister services from its owner
        /// </summary>
        /// <param name="serviceId">Id of the Service finished and to be Unregistered</param>
        /// <param name="serviceOwner">Service owner</param>
        /// <param name="result">Execution's results</param>
        void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result);

        #endregion Public Functions
    }
}

namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Thread listener interface
    /// </summary>
    internal interface IThreadListener
    {
        #region Public functions

        /// <summary>
        /// Notifies the end of executing an asynchronous service
        /// </summary>
        /// <param name="serviceId">Id of the Service which finished</param>
        /// <param name="serviceOwner">Service owner</param>
        void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner);

        #endregion Public functions
    }
}

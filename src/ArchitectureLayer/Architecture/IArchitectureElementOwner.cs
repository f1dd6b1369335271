using System;
namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Interface of the architecture element owner
    /// </summary>
    public interface IArchitectureElementOwner
    {
        #region Public properties

        /// <summary>
        /// gets the identifier of the owner
        /// </summary>
        string Id
        {
            get;
        }

        /// <summary>
        /// gets the full identifier of the owner (The full identifier is needed for architecture synthesis only)
        /// FullIdentifier = Hierarchical Identifier to use for the synthesis architecture to identify the owner
        /// </summary>
        string FullId
        {
            get;
        }

        /// <summary>
        /// data folder relative path
        /// </summary>
        string DataFolderRelativePath
        {
            get;
        }

        #endregion Public properties

        #region Public functions

        /// <summary>
        /// Register consumed port
        /// </summary>
        /// <param name="architectureElementId">identifier of the architecture element</param>
        /// <param name="consumedPortId">identifier of the port</param>
        /// <param name="consumedportType">type of the port</param>
        void RegisterConsumedPort(string architectureElementId, string consumedPortId, Type consumedportType);
        /// <summary>
        /// Register provided port
        /// </summary>
        /// <param name="architectureElementId">identifier of the architecture element</param>
        /// <param name="providedPortId">identifier of the port</param>
        /// <param name="providedPort">instance of the port</param>
        void RegisterProvidedPort(string architectureElementId, string providedPortId, IFunctionalPort providedPort);
        /// <summary>
        /// Unregister consumed port
        /// </summary>
        /// <param name="architectureElementId">identifier of the architecture element</param>
        void UnregisterConsumedPorts(string architectureElementId);
        /// <summary>
        /// Unregister provided port
        /// </summary>
        /// <param name="architectureElementId">identifier of the architecture element</param>
        void UnregisterProvidedPorts(string architectureElementId);

        /// <summary>
        /// notify that errors occured on the architecture element
        /// </summary>
        /// <param name="errorMessage">error message to notify</param>
        void NotifyErrorMessage(Architecture.ErrorMessage errorMessage);

        #endregion Public functions
    }
}

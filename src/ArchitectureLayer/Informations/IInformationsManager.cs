using ArchitectureLayer.Architecture;

namespace ArchitectureLayer.Informations
{
    /// <summary>
    /// Interface of the information manager
    /// </summary>
    public interface IInformationsManager
    {
        string GetDomainInformation(string domainId, string infoId);

        string GetDomainInformationList(string domainId);

        #region Architecture services interface

        /// <summary>
        /// Allows or prohibits the notifications
        /// </summary>
        /// <param name="allow">True to allows notifications, else false</param>
        void AllowNotifications(bool allow);

        /// <summary>
        /// Registers a new information into the manager
        /// </summary>
        /// <param name="informationToRegister">Information to be registered</param>
        void RegisterInformation(Information informationToRegister);

        /// <summary>
        /// Subscribes to a specified information change
        /// </summary>
        /// <param name="domainId">Identifier of the information's domain</param>
        /// <param name="infoId">Identifier of the information</param>
        /// <param name="subscriber">Subscriber</param>
        /// <returns>True if the subscribes is okay, else false</returns>
        bool SubscribeToDomainInformationChange(string domainId, string infoId, IInformationSubscriber subscriber);

        /// <summary>
        /// Unregisters a specified information during the registration process
        /// </summary>
        /// <param name="infoId">Identifier of the information to unregister</param>
        void UnregisterInformation(string infoId);

        void UnregisterInformations(IArchitectureElement owner);

        /// <summary>
        /// Unsubscribes from the information change
        /// </summary>
        /// <param name="domainId">Identifier of the domain which provides the information</param>
        /// <param name="infoId">Information identifier</param>
        /// <param name="subscriber">Subscriber</param>
        /// <returns>True if the subscribes is okay, else false</returns>
        bool UnsubscribeFromDomainInformationChange(string domainId, string infoId, IInformationSubscriber subscriber);

        void UnsubscribeInformationChanges(IArchitectureElement owner);

        #endregion Architecture services interface
		
		string GetDtmId();

        bool CheckIfFrameSupportsReconcile();
    }
}

using ArchitectureLayer.Architecture;

namespace ArchitectureLayer.Informations
{
    public interface IInformationSubscriber
    {
        #region Abstract interface

        /// <summary>
        /// Notifies the new information value to the owner
        /// </summary>
        /// <param name="domainId">Identifier of the domain which provides the information</param>
        /// <param name="infoId">Information identifier</param>
        /// <param name="newValue">New information value</param>
        void NotifyDomainInformationChanged(string domainId, string infoId, string newValue);

        IArchitectureElement Owner
        {
            get;
        }

        #endregion Abstract interface
    }
}

namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Informations of the architecture layer, as the techno layer reads them
    /// </summary>
    public interface IInformationsProvider
    {
        string GetInformation(string infoId);

        string GetInformationList();

        void NotifyARemoteInformationChanged(string infoId, string newValue, string domainId);

        void NotifyRemoteInformationListChanged(string domainId, string newInfoList);

        void NotifyDomainAdded(string domainId);

        void NotifyDomainRemoved(string domainId);

        bool SubscribeToInformationChange(string infoId);

        bool UnsubscribeToInformationChange(string infoId);
    }
}

/*
 * Lets the architecture layer reach other domains' information through the techno layer: read a
 * domain's list or one item by id, subscribe or unsubscribe to changes, report its own changes and
 * get the DTM id.
 */
namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Informations of the other domains, given by the techno layer
    /// </summary>
    public interface IRemoteInformationProvider
    {
        void NotifyInformationChanged(string infoId, string value);

        void NotifyInformationListChanged(string informationList);

        string GetRemoteInformationList(string domainId);

        string GetRemoteInformation(string domainId, string infoId);

        bool SubscribeToRemoteInformationChange(string domainId, string infoId);

        bool UnsubscribeToRemoteInformationChange(string domainId, string infoId);

        string GetDtmID();
    }
}

/*
 * Declares how the techno layer drives the architecture layer: initialize it fresh or from a
 * stored-data string, save and load its state as strings, obtain its information, service and
 * UI-messaging providers, and prepare it for release.
 */
using CommonTools.IO;
using KernelInterfaces.Techno;

namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Entry point of the architecture layer, as the techno layer (DTM) drives it
    /// </summary>
    public interface IArchiLayer
    {
        bool Initialize(ITechnoLayer technoLayer, IRemoteInformationProvider remoteInfoProvider, string appId, IFilesManager filesManager);

        /// <summary>
        /// Takes the same collaborators as Initialize, plus the stored-data string.
        /// </summary>
        bool InitializeFromData(ITechnoLayer technoLayer, IRemoteInformationProvider remoteInfoProvider, string storedData, string appId, IFilesManager filesManager);

        void PrepareToRelease();

        string GetDataToSave();

        bool SetDataToLoad(string dataToLoad);

        void SetSystemTag(string systemTag);

        IInformationsProvider GetInformationProvider();

        IInternalServicesProvider GetServiceProvider();

        IAKUIMessaging GetUIMessengerProvider();

        event ArchitectureUpdatedHandler ArchitectureUpdated;
    }
}

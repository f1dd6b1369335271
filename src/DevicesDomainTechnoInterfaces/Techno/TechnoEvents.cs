namespace DevicesDomainTechnoInterfaces.Techno
{
    /// <summary>
    /// Identify possible Events fired by the techno methods
    /// </summary>
    public class TechnoEvents
    {
        /// <summary>
        /// Description of the functions from the protocol core has changed
        /// </summary>
        public const string FunctionsListChanged = "FunctionsListChanged";

        /// <summary>
        /// Fired when a particular function requested is finished
        /// </summary>
        public const string FunctionFinished = "FunctionFinished";

        public const string OnReadyToReleaseProtocol = "OnReadyToReleaseProtocol";
        public const string OnUploadFinished = "OnUploadFinished";
        public const string OnDownloadFinished = "OnDownloadFinished";

        /// <summary>
        /// Notify the host environment about the progress percentage
        /// </summary>
        public const string OnProgress = "OnProgress";

        public const string SaveRequest = "SaveRequest";

        public const string OnParameterChanged = "OnParameterChanged";

        public const string OnTopologyChanged = "OnTopologyChanged";
    }

    public class ControlInterfaceRequests
    {
        public const string ApplyModification = "ApplyModification";
        public const string ValidateModification = "ValidateModification";
        public const string OnDownloadData = "OnDownloadData ";
        public const string OnGetCommunicationChannelDescription = "OnGetCommunicationChannelDescription";
        public const string OnUploadData = "OnUploadData";
    }
}

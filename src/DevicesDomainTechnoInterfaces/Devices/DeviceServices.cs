/*
 * Defines the string keys that name device-level services. Each key is a public const, so it can
 * be used in switch cases and attribute arguments, and its value is copied into calling assemblies
 * at compile time. Most values equal their member name, so renaming a member without changing its
 * value leaves the key the same.
 */
namespace DevicesDomainTechnoInterfaces.Devices
{
    /// <summary>
    /// Identify the possible service defined at this level (Device Level)
    /// </summary>
    public class DeviceServices
    {
        /// <summary>
        /// Because these are const rather than static readonly, a changed value only reaches other
        /// assemblies once they are rebuilt; a stale build keeps matching the old string.
        /// </summary>
        public const string EnablePrivateDialog = "EnablePrivateDialog";
        public const string GetDeviceInfo = "GetDeviceInfo";
        public const string GetFunctions = "GetFunctions";
        public const string GetHelpInfo = "GetHelpInfo";
        public const string GetSupportedDataVersion = "GetSupportedDataVersion";
        /// <summary>
        /// The value keeps the lowercase "d" of the member name, so any case-sensitive ordinal
        /// lookup must use exactly this spelling.
        /// </summary>
        public const string GetSupporteddevices = "GetSupporteddevices";
        public const string GetSupportedLanguages = "GetSupportedLanguages";
        public const string SetCurrentLanguage = "SetCurrentLanguage";
        public const string GetSupportedProtocols = "GetSupportedProtocols";
        public const string InvokeFunctionRequest = "InvokeFunctionRequest";
        public const string SetDeviceInfo = "SetDeviceInfo";
        public const string SetSystemGuiLabel = "SetSystemGuiLabel";
        public const string SetUserInfo = "SetUserInfo";
        public const string SetCurrentProtocol = "SetCurrentProtocol";
        public const string ReleaseCurrentProtocol = "ReleaseCurrentProtocol";
        public const string PrepareToReleaseCurrentProtocol = "PrepareToReleaseCurrentProtocol";
        public const string GetServiceId = "GetServiceId";
        public const string OnConnectionAborted = "OnConnectionAborted";
        public const string Download = "Download";
        public const string Upload = "Upload";
        public const string CancelUploadDownload = "CancelUploadDownload";
        public const string SetProtocolPreference = "SetProtocolPreference";
        public const string Connect = "Connect";
        public const string PauseConnect = "PauseConnect";
        public const string ContinueConnect = "ContinueConnect";
        public const string Disconnect = "Disconnect";
        public const string SetUserConnectionInfo = "SetUserConnectionInfo";
        public const string GetUserConnectionInfo = "GetUserConnectionInfo";
        public const string GetImportExportFormat = "GetImportExportFormat";
        public const string Import = "Import";
        public const string Export = "Export";
        public const string CompareInstanceData = "CompareInstanceData";
        public const string GetInstanceData = "GetInstanceData";
        public const string OnlineCompare = "OnlineCompare";
        public const string NotifyCommunicationTimeout = "NotifyCommunicationTimeout";
        public const string GetUIMessenger = "GetUIMessenger";
        public const string GetDtmTag = "GetDtmTag";
        public const string SetDtmTag = "SetDtmTag";
        public const string GetControlParameters = "GetControlParameters";
        public const string SetControlParameters = "SetControlParameters";
        /// <summary>
        /// Unlike most entries, the value drops the "Id" suffix of the member name, so keys derived
        /// from member names would not produce "ManageItemListService".
        /// </summary>
        public const string ManageItemListServiceId = "ManageItemListService";
        /// <summary>
        /// The key follows the same pattern as the entry above: it is "GoOnlineService", without
        /// "Id".
        /// </summary>
        public const string GoOnlineServiceId = "GoOnlineService";
        public const string OnLockDataSet = "OnLockDataSet";
        /// <summary>
        /// The member name and value match exactly, including the leading "Cet", and the next entry
        /// does the same.
        /// </summary>
        public const string CetControlDtmProfile = "CetControlDtmProfile";
        public const string CetControlInterfaceDescription = "CetControlInterfaceDescription";
        public const string SetFrameCallback = "SetFrameCallback";
    }
}

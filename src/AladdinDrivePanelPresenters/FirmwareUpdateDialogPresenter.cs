/*
 * Presents the firmware update dialog. It answers UI requests for the online state, the package
 * catalog, the connected device's identity and file dialogs, and it carries out catalog sync,
 * package download and the transfer of a firmware package to the connected device.
 * InitializePresenter must run first, because it resolves the function manager, the system device
 * brick and the helper, and subscribes to the helper's sync, progress and download-finished
 * events; ReleasePresenter removes those subscriptions. Requests arrive through
 * TreatCurrentExternalRequest, which dispatches on the info or action id and otherwise falls back
 * to the base presenter. The syncFinished and downloadFinished flags are set by helper event
 * handlers and polled by blocking loops.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using AladdinSystemServices.Common;
using GUILibraryInterfaces.UIPresenter;
using System.Diagnostics;
using Ionic.Zip;
using GUILibraryInterfaces.DialogBox;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.FM;

namespace AladdinDrivePanelPresenters
{
    /// <summary>
    /// The main presenter of the UI for the firmware update
    /// </summary>
    public class FirmwareUpdateDialogPresenter : PSDialogBoxGenericPresenter
    {
        /// <summary>
        /// Relative element path; InitializePresenter prefixes it with the kernel domain id and a
        /// '#' before looking the element up, unlike SYSTEM_DEVICE_BRICK, which is used as is.
        /// </summary>
        private const string FunctionsManagerBrickPath = "FunctionModule#FunctionModule.DD.UserFunctions";
        private const string SYSTEM_DEVICE_BRICK = "ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        private const string BC_REFERENCE_PATH = "MDL#Topology|CFG#System_Current|CFG#Drive_Current|PRM#Drive_Identification|ATB#Drive_Reference";
        private const string BC_VERSION_PATH = "MDL#Topology|CFG#System_Current|CFG#Drive_Current|PRM#Drive_Identification|ATB#Drive_Version";
        /// <summary>
        /// Attribute whose string value is compared with "YES" to decide whether the drive is
        /// online, both on request and on change.
        /// </summary>
        private const string SYNC_STATE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        /// <summary>
        /// Read lazily through DevicePackageNumberAttr; GetUpdateOption prefers this value over the
        /// product version when both are present.
        /// </summary>
        private const string DEVICE_PACKAGENUMBER_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DevicePackageNumber";
        private const string PRODUCT_VERSION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProductVersion";

        /// <summary>
        /// Function manager used to show the file dialogs and the message boxes; file dialogs are
        /// skipped when it is null.
        /// </summary>
        private FunctionsManagerBrick functionManager;
        private FirmwareUpdateHelper firmwareUpdateHelper;
        /// <summary>
        /// Set by the sync-finished handler and polled by GetFirmWarePackages, which blocks until
        /// it becomes true. It is never reset, so after the first sync later calls do not wait.
        /// </summary>
        private bool syncFinished;
        private CommunicationProvider communicationProvider;
        private SystemDeviceBrick systemDeviceBrick;
        /// <summary>
        /// Synchronization-state attribute; it may be null if the path is not found, in which case
        /// IsOnline reports false and no change notifications are raised.
        /// </summary>
        private IAttribute isSynchroMode;
        /// <summary>
        /// Cleared by GetDataFromPackage before an internal download and set by the
        /// download-finished handler; the loop in GetDataFromPackage waits on it.
        /// </summary>
        private bool downloadFinished;
        /// <summary>
        /// True when the download was requested by the UI (DOWNLOAD_PACKAGE), so completion is
        /// forwarded to the HMI; false for the download started inside GetDataFromPackage, whose
        /// completion only releases the waiting loop.
        /// </summary>
        private bool fireDownloadFinishedEvent;
        /// <summary>
        /// Flag attribute raised for the whole duration of an UPDATE_FIRMWARE transfer and lowered
        /// afterwards, even when the transfer throws.
        /// </summary>
        private IAttribute fileTransferInProgressAttribute;
        private IAttribute devicePackageNumberAttr;
        private IAttribute productVersionAttr;
        /// <summary>
        /// Name of the .sedp file being sent to the device; set before the transfer so that
        /// NotifyFileTransferProgress can build its progress text.
        /// </summary>
        private String fileName;

        /// <summary>
        /// Initializes the presenter after it has been constructed.
        /// </summary>
        /// <param name="id">The UI identifier for the global part of the UI. Note that the panel may contains
        /// several UI (that's basically why we talk about panel and not HMI).</param>
        /// <returns>true if the initialization was successful; false otherwise.</returns>
        public override bool InitializePresenter(string id)
        {
            functionManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(kernel.DomainId + "#" + FunctionsManagerBrickPath);
            firmwareUpdateHelper = new FirmwareUpdateHelper(kernel);
            // The three helper events drive the sync and download state flags and the HMI
            // notifications; ReleasePresenter removes exactly these handlers.
            firmwareUpdateHelper.SyncCatalogWithServerFinished += FirmwareUpdateHelper_SyncCatalogWithServerFinished;
            firmwareUpdateHelper.DownloadFirmwareProgress += FirmwareUpdateHelper_DownloadFirmwareProgress;
            firmwareUpdateHelper.DownloadFirmwareFinished += FirmwareUpdateHelper_DownloadFirmwareFinished;
            systemDeviceBrick = kernel.ElementsProvider.GetElement<SystemDeviceBrick>(SYSTEM_DEVICE_BRICK);
            // Must be resolved before the base initialization returns, because the IsOnline
            // request reads it directly.
            isSynchroMode = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(SYNC_STATE_PATH);
            if (isSynchroMode != null)
            {
                isSynchroMode.ValueChanged += OnSynchronizationChanged;
            }
            // May be null; the UPDATE_FIRMWARE branch uses null-conditional calls on it.
            fileTransferInProgressAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress");

            return base.InitializePresenter(id);
        }

        /// <summary>
        /// Deals with a function call asynchronously received by the panel.
        /// </summary>
        /// <param name="request">UiRequestMessage sent to the panel.</param>
        public override UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request)
        {
            UiResponseMessage result;
            if (request is GetInfoRqst getInfoRequest)
            {
                // Each info id builds a GetInfoRsp whose Value type depends on the id: a bool, a
                // package list, a single package or an array of four strings.
                switch (getInfoRequest.InfoId)
                {
                    case "IsOnline":
                        // A missing attribute counts as offline; only the exact string "YES"
                        // counts as online.
                        bool isOnline = isSynchroMode != null && ("YES" == isSynchroMode.AsString());
                        result = new GetInfoRsp(panelId) { Value = isOnline };
                        break;
                    case "GetFirmWarePackages":
                        // This blocks the calling thread until the catalog sync has finished at
                        // least once.
                        List<FirmwarePackage> firmware = GetFirmWarePackages();
                        result = new GetInfoRsp(panelId) { Value = firmware };
                        break;
                    case "OpenFileDialogAndGetFirmwarePackage":
                        var fwPackage = OpenFileDialogAndGetFirmwarePackage();
                        result = new GetInfoRsp(panelId) { Value = fwPackage };
                        break;
                    // The answer is always a four-element array of model, firmware version,
                    // delivery package number and BC software version; an element stays empty when
                    // the device is unreachable or the identification has an unexpected shape.
                    case "CONNECTED_DEVICE_INFO":
                        string deviceModel = string.Empty;
                        string firmwareVersion = string.Empty;
                        string deviceFAS = string.Empty;
                        string deviceBCVersion = string.Empty;
                        // Skipped when no communication provider is registered yet or the link is
                        // in timeout, so the response then carries only empty strings.
                        if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                        {
                            ContextFileHelper contextFileHelper = new ContextFileHelper(kernel);
                            deviceFAS = contextFileHelper.GetDeliveryPackageNumberFromDevice();
                            deviceBCVersion = contextFileHelper.GetBCSoftwareVersion();

                            object[] identification = CommunicationProvider.GetIdentification();
                            // Identification must have at least seven entries, and entry 6 must be
                            // a list of string arrays with at least three rows.
                            if (identification != null && identification.Length >= 7)
                            {
                                if (identification[6] is List<string[]> description && description.Count >= 3)
                                {
                                    // Row 1 gives the device model and row 2 the firmware version,
                                    // each taken from the second column of the row.
                                    var secProduct = description[1];
                                    var tacProduct = description[2];
                                    deviceModel = secProduct[1];
                                    firmwareVersion = tacProduct[1];
                                }
                            }
                        }
                        result = new GetInfoRsp(panelId) { Value = new object[] { deviceModel, firmwareVersion, deviceFAS, deviceBCVersion } };
                        break;
                    default:
                        result = base.TreatCurrentRequest(request);
                        break;
                }
            }
            else if (request is PerformActionRqst performActionRqst)
            {
                // Each recognised action returns immediately; only unknown action ids fall through
                // to the base presenter at the end.
                if ("SYNC_WITH_SERVER".Equals(performActionRqst.ActionId))
                {
                    result = SyncWithServer();
                    return result;
                }
                else if ("DOWNLOAD_PACKAGE".Equals(performActionRqst.ActionId))
                {
                    // Reports failure unless the arguments hold a FirmwarePackage; with one, the
                    // helper download is started and success means only that it was started.
                    result = new PerformActionRsp(panelId) { Success = false };
                    var firmwarePkg = performActionRqst.Arguments as FirmwarePackage;
                    if (firmwarePkg != null)
                    {
                        // Marks this as a UI-requested download so that
                        // FirmwareUpdateHelper_DownloadFirmwareFinished forwards completion as
                        // FW_DOWNLOAD_FINISHED.
                        fireDownloadFinishedEvent = true;
                        result = DownloadPackage(firmwarePkg);
                    }
                    return result;
                }
                else if ("SHOW_SAVE_DIALOG".Equals(performActionRqst.ActionId))
                {
                    var defaultFileName = performActionRqst.Arguments as string;
                    var selectedPath = ShowSaveFileDialog(defaultFileName);
                    // An empty or null path means the dialog was cancelled or unavailable, and the
                    // response reports failure with that path as its result.
                    var responseStatus = !String.IsNullOrEmpty(selectedPath);
                    return new PerformActionRspExt(panelId) { ActionId = performActionRqst.ActionId, Success = responseStatus, Result = selectedPath };
                }
                else if ("UPDATE_FIRMWARE".Equals(performActionRqst.ActionId))
                {
                    bool downloadStatus = false;
                    object[] parameters = performActionRqst.Arguments as object[];
                    // Expects exactly two arguments: the package and a bool that says whether the
                    // package must first be fetched from the server. Any other shape reports
                    // failure without touching the device.
                    if (parameters != null && parameters.Length == 2 && parameters[1] is bool)
                    {
                        var firmwarePkg = parameters[0] as FirmwarePackage;
                        var updateFromServer = (bool)parameters[1];

                        try
                        {
                            // Raising the flag before the transfer and lowering it in the finally
                            // block keeps it from staying set if DownloadFirmwareToDevice throws.
                            fileTransferInProgressAttribute?.ChangeFrom(this, true);
                            downloadStatus = DownloadFirmwareToDevice(firmwarePkg, updateFromServer);
                        }
                        finally
                        {
                            fileTransferInProgressAttribute?.ChangeFrom(this, false);
                        }
                    }
                    return new PerformActionRsp(panelId) { ActionId = performActionRqst.ActionId, Success = downloadStatus };
                }
                else
                {
                    result = base.TreatCurrentRequest(request);
                }
            }
            else
            {
                result = base.TreatCurrentRequest(request);
            }

            return result;
        }

        /// <summary>
        /// Releases the presenter before its destruction.
        /// </summary>
        public override bool ReleasePresenter()
        {
            // Removes the same handlers that InitializePresenter added before disposing the
            // helper, so that no late helper event reaches a released presenter.
            if (firmwareUpdateHelper != null)
            {
                firmwareUpdateHelper.SyncCatalogWithServerFinished -= FirmwareUpdateHelper_SyncCatalogWithServerFinished;
                firmwareUpdateHelper.DownloadFirmwareProgress -= FirmwareUpdateHelper_DownloadFirmwareProgress;
                firmwareUpdateHelper.DownloadFirmwareFinished -= FirmwareUpdateHelper_DownloadFirmwareFinished;
                firmwareUpdateHelper.Dispose();
            }
            if (isSynchroMode != null)
            {
                isSynchroMode.ValueChanged -= OnSynchronizationChanged;
            }

            return base.ReleasePresenter();
        }

        /// <summary>
        /// Notifies when the synchronization state of the drive changes.
        /// </summary>
        /// <param name="sender">The sender of the notification.</param>
        /// <param name="attribute">The attribute which has changed.</param>
        private void OnSynchronizationChanged(object sender, IAttribute attribute)
        {
            // Raised from the attribute's ValueChanged event and pushed to the HMI asynchronously
            // under the same "IsOnline" id that the GetInfo request uses.
            bool isOnline = ("YES" == isSynchroMode.AsString());
            NotifyHMIEventOccured("IsOnline", isOnline, true);
        }

        /// <summary>
        /// Downloads the firmware package from the web site.
        /// </summary>
        /// <param name="firmwarePkg"></param>
        private UiResponseMessage DownloadPackage(FirmwarePackage firmwarePkg)
        {
            // Only starts the helper download; completion arrives later through
            // FirmwareUpdateHelper_DownloadFirmwareFinished, so the returned success does not mean
            // that the file is present.
            firmwareUpdateHelper.DownloadFirmware(firmwarePkg);
            return new PerformActionRsp(panelId) { Success = true };
        }

        /// <summary>
        /// Sync with the FMP web site.
        /// </summary>
        private UiResponseMessage SyncWithServer()
        {
            // The local variable shadows the field; the field is set only by the sync-finished
            // event handler.
            bool syncFinished = firmwareUpdateHelper.SyncWithServer();
            return new PerformActionRsp(panelId) { Success = syncFinished };
        }

        /// <summary>
        /// Gets the firmware packages which are available in the FMP web site.
        /// </summary>
        private List<FirmwarePackage> GetFirmWarePackages() 
        {
            // Polls every 100 ms until the sync-finished handler has set the flag; when called
            // from that handler the flag is already true, so the loop exits after one sleep.
            do
            {
                Thread.Sleep(100);
            } while (!syncFinished);

            List<FirmwarePackage> firmware = firmwareUpdateHelper.GetAvailablePackagesFromServer();
            // Each package gets its Repair/Rollback/Update classification from the device's
            // current package or product version.
            foreach (var item in firmware)
            {
                item.UpdateOption = GetUpdateOption(item);
            }

            return firmware;
        }

        /// <summary>
        /// Handles the Firmware package dowanload event.
        /// </summary>
        /// <param name="sender">The object which has generated the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void FirmwareUpdateHelper_DownloadFirmwareFinished(object sender, FirmwareDownloadStatusEventArgs e)
        {
            // Set before the HMI check so that a waiting GetDataFromPackage loop is released even
            // for internal downloads.
            downloadFinished = true;

             // The completion status is forwarded only for downloads started by a DOWNLOAD_PACKAGE
             // request.
             if (e != null && fireDownloadFinishedEvent)
            {
                NotifyHMIEventOccured("FW_DOWNLOAD_FINISHED", e.DownloadStatus, true);
            }
        }

        /// <summary>
        /// Handles the Firmware package dowanload progress notification event.
        /// </summary>
        /// <param name="sender">The object which has generated the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void FirmwareUpdateHelper_DownloadFirmwareProgress(object sender, FirmwareDownloadProgressEventArgs e)
        {
            if (e != null)
            {
                // For example, a ProgressMessage of "Downloading" and a Progress of 42 produce
                // "Downloading : 42 %", sent together with the raw progress value.
                string progressMessage = $"{e.ProgressMessage} : {e.Progress} %";
                NotifyHMIEventOccured("FW_DOWNLOAD_PROGRESS", new object[] { e.Progress, progressMessage }, true);
            }
        }

        /// <summary>
        /// Handles the Firmware package catalog sync with FMP web site event.
        /// </summary>
        /// <param name="sender">The object which has generated the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void FirmwareUpdateHelper_SyncCatalogWithServerFinished(object sender, FirmwareSyncEventArgs e)
        {
            // Set first, because GetFirmWarePackages below waits on this flag and would otherwise
            // not return.
            syncFinished = true;

            // On a failed sync the HMI receives an empty list together with the failure flag and
            // the exception.
            List<FirmwarePackage> firmware = new List<FirmwarePackage>();
            if (e != null)
            {
                if (e.SyncSuccessful)
                {
                    firmware = GetFirmWarePackages();
                }
                else
                {
                    Trace.WriteLine("SHG::FirmwareDownload::Error=" + e.SyncException);
                }

                // Sent synchronously (async false), unlike the other notifications, with the list,
                // the success flag and the exception as one payload.
                NotifyHMIEventOccured("CONNECTION_STATUS", new object[] { firmware, e.SyncSuccessful, e.SyncException }, false);
            }
        }

        /// <summary>
        /// Opens the File Dialog and gets the firmware package information.
        /// </summary>
        /// <returns></returns>
        private FirmwarePackage OpenFileDialogAndGetFirmwarePackage()
        {
            FirmwarePackage result = null;
            // The filter offers .sedp and .zip files and starts in the last folder that was
            // remembered through FileDialogHelper.
            FileDialogSettings fileDialogSettings = new FileDialogSettings("OpenFileDialog", FileDialogHelper.GetFolderPath(), string.Empty, "SEDP File (*.sedp)|*.sedp|Zip File (*.zip)|*.zip", false);
            var dialogResult = functionManager?.DisplayFileDialogBox(fileDialogSettings);
            // The dialog result is expected as an array whose first element is the dialog outcome
            // and whose second is the settings holding the chosen file; anything other than
            // FILEDLG_OK returns null.
            if (dialogResult != null && dialogResult.Length >= 1 && dialogResult[0] is DialogBoxResult && (DialogBoxResult)dialogResult[0] == DialogBoxResult.FILEDLG_OK)
            {
                FileDialogSettings set = (FileDialogSettings)dialogResult[1];
                if (set.SelectedFile != null)
                {
                    var filePath = set.SelectedFile;
                    // Remembers the chosen location so the next open or save dialog starts there.
                    FileDialogHelper.SetFolderPath(filePath);
                    result = GetFirmWarePackage(filePath);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the file dialog and return the selected path.
        /// </summary>
        /// <param name="defaultFileName">The default file name.</param>
        /// <returns> The selected file path.</returns>
        private string ShowSaveFileDialog(string defaultFileName)
        {
            var result = string.Empty;
            // Only .zip is offered here; defaultFileName pre-fills the name.
            FileDialogSettings fileDialogSettings = new FileDialogSettings("SaveFileDialog", FileDialogHelper.GetFolderPath(), defaultFileName, "Zip File (*.zip)|*.zip", false);
            var dialogResult = functionManager?.DisplayFileDialogBox(fileDialogSettings);
            if (dialogResult != null && dialogResult.Length >= 1 && dialogResult[0] is DialogBoxResult && (DialogBoxResult)dialogResult[0] == DialogBoxResult.FILEDLG_OK)
            {
                FileDialogSettings set = (FileDialogSettings)dialogResult[1];
                // The returned path is whatever the dialog settings report; an empty string stays
                // the result when the dialog is not confirmed.
                result = set.SelectedFile;
                FileDialogHelper.SetFolderPath(result);
            }
            return result;
        }

        /// <summary>
        /// Gets the package information like Package FAS, BC Version, Product version, Firmware revision
        /// And enable/disable the Update Firmware button based on package info.
        /// </summary>
        /// <param name="filePath">The package file path.</param>
        /// <returns></returns>
        private FirmwarePackage GetFirmWarePackage(string filePath)
        {
            FirmwarePackage firmwarePackageInfo = null;
            try
            {
                var fileExtension = Path.GetExtension(filePath);
                // Both .zip and .sedp files are opened as zip archives; a .sedp package is itself
                // read as a zip.
                using (ZipFile zip = ZipFile.Read(filePath))
                {
                    // A fresh GUID-named folder under the temp path keeps extractions from
                    // separate calls apart; it is deleted after parsing.
                    var extractPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

                    if (".zip".Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A .zip must contain exactly one entry whose name contains ".sedp"; with
                        // zero or several, no package is returned.
                        var subZipFiles = zip.Entries.Where(x => x.ToString().Contains(".sedp")).ToList();
                        if (subZipFiles.Count == 1)
                        {
                            subZipFiles[0].Extract(extractPath);
                            // The inner .sedp is extracted to disk and reopened as a zip to reach
                            // its description file. Name and FilePath are then taken from the
                            // inner entry name, not from the outer .zip path.
                            using (ZipFile subzip = ZipFile.Read(Path.Combine(extractPath, subZipFiles[0].FileName)))
                            {
                                ZipEntry packageDescFile = subzip.Entries.FirstOrDefault(x => x.ToString().Contains("packageDescription.xml"));
                                firmwarePackageInfo = ParseFirmwarepackageInfo(packageDescFile, subZipFiles[0].FileName, extractPath);
                            }
                        }
                    }
                    else if (".sedp".Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var packageDescFile = zip.Entries.FirstOrDefault(x => x.ToString().Contains("packageDescription.xml"));
                        firmwarePackageInfo = ParseFirmwarepackageInfo(packageDescFile, filePath, extractPath);
                    }
                    // Removes the temporary extraction folder and everything in it once parsing is
                    // done.
                    if (Directory.Exists(extractPath))
                    {
                        Directory.Delete(extractPath, true);
                    }
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine("SHG::FirmwareDownload::Error Occurred in GetFirmwarePackage - Error - " + ex.Message);
            }

            return firmwarePackageInfo;
        }

        /// <summary>
        /// Parses the FirmwarePackage information.
        /// </summary>
        /// <param name="packageDescFile">The package description file.</param>
        /// <param name="filePath">The selected file path.</param>
        /// <param name="extractPath"></param>
        /// <returns></returns>
        private FirmwarePackage ParseFirmwarepackageInfo(ZipEntry packageDescFile, string filePath, string extractPath)
        {
            FirmwarePackage firmwarePackageInfo = new FirmwarePackage();
            // Without a description entry the package is returned empty, not null, with no name,
            // path or versions.
            if (packageDescFile != null)
            {
                packageDescFile.Extract(extractPath);
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops XmlDocument from fetching external DTDs or entities
                // while loading the description.
                doc.XmlResolver = null;
                doc.Load(Path.Combine(extractPath, packageDescFile.FileName));

                var productVersion = string.Empty;
                // Only the first File element under CoreProductInfo/Files is used; its "revision"
                // attribute becomes the product version.
                var node = doc.SelectSingleNode("//CoreProductInfo/Files/File");
                if (node != null && node.Attributes != null)
                {
                    productVersion = node.Attributes["revision"].Value;
                    productVersion = ParseProductVersionFormat(productVersion);
                }

                // The package number is stored as is, while the product version is parsed into a
                // Version only when a PackageNumber node exists.
                node = doc.SelectSingleNode("//PackageInfo/PackageNumber");
                if (node != null)
                {
                    firmwarePackageInfo.PackageVersion = node.InnerText;
                    // If no revision was found, productVersion is still empty here, and the
                    // Version constructor rejects an empty string; the resulting exception
                    // propagates to GetFirmWarePackage, which catches it and returns null.
                    firmwarePackageInfo.ProductVersion = new Version(productVersion);
                }
                firmwarePackageInfo.Name = Path.GetFileNameWithoutExtension(filePath);
                firmwarePackageInfo.FilePath = filePath;
                
                // Classified immediately so that the UI can enable or disable the update action
                // for a file chosen from disk.
                firmwarePackageInfo.UpdateOption = GetUpdateOption(firmwarePackageInfo);

            }
            return firmwarePackageInfo;
        }

        /// <summary>
        /// Parses the product version.
        /// </summary>
        /// <param name="productVersion"></param>
        /// <returns></returns>
        private string ParseProductVersionFormat(string productVersion)
        {
            var result = productVersion;
            // Only 11-character strings are reformatted; any other value is returned unchanged and
            // must already be parseable by Version.
            if (!String.IsNullOrEmpty(productVersion) && productVersion.Length == 11)
            {
                string year = productVersion.Substring(0, 2);
                string week = productVersion.Substring(2, 1) + productVersion.Substring(4, 1);
                string major = productVersion.Substring(5, 2);
                string minor = productVersion.Substring(8, 3);

                result = string.Format("{0}.{1}.{2}.{3}", year, week, major, minor);
            }

            return result;
        }

        /// <summary>
        /// Downloads the firwmare to device.
        /// </summary>
        /// <param name="firmwarePackage">The firmware package.</param>
        /// <param name="updateFromServer">
        /// True if firmware package need to download to local machine.
        /// False if firmware pakage is already present.
        /// </param>
        private bool DownloadFirmwareToDevice(FirmwarePackage firmwarePackage, bool updateFromServer)
        {
            var downloadStatus = false;
            bool transferFileStatus = false;

            // Nothing is sent, and false is returned, when there is no provider, the link is in
            // timeout or no package is given.
            if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() && firmwarePackage != null)
            {
                // The package bytes are loaded before the device state is checked; with
                // updateFromServer this may block while the package is downloaded.
                var firmware = GetDataFromPackage(firmwarePackage, updateFromServer);
                // The device must report a transfer status of 0 before a new file is sent; any
                // other value, or a failed read, ends in the "not possible in current state"
                // message.
                downloadStatus = CommunicationProvider.ReadParameter((ushort)FNs.ROBAST_FILE_TRANSFER_STATUS, out ushort fileTransferStatus);
                if (downloadStatus && fileTransferStatus == 0)
                {
                    // The device-side name is always the package name plus ".sedp", even when the
                    // bytes come from a .zip.
                    fileName = firmwarePackage.Name + ".sedp";
                    if (!CommunicationProvider.IsInTimeout() && firmware != null)
                    {
                        NotifyHMIEventOccured("PROGRESS_STATUS", string.Format(Properties.Resources.Message_File_Transfer, fileName), true);
                        var fileTransferArgs = new FMP.FileTransfert.FileTransferArgs();
                        // The handler is attached only for this transfer and detached right after,
                        // so progress from other transfers does not reach this dialog.
                        fileTransferArgs.NotifyFileTransferProgressEvent += NotifyFileTransferProgress;
                        // The file is placed in the device's /usr/update/dlvpkg directory under
                        // the package's .sedp name.
                        transferFileStatus = CommunicationProvider.DownloadFile("/usr/update/dlvpkg/" + fileName, firmware, fileTransferArgs);
                        fileTransferArgs.NotifyFileTransferProgressEvent -= NotifyFileTransferProgress;
                    }

                    if (transferFileStatus)
                    {
                        NotifyHMIEventOccured("PROGRESS_STATUS", string.Format(Properties.Resources.Label_FileDownloadComplete, fileName), true);
                        NotifyHMIEventOccured("PROGRESS_STATUS", Properties.Resources.Label_ValidatingFile, true);
                        //Triggering package validation in the device.
                        downloadStatus = CommunicationProvider.WriteParameter((ushort)FNs.ROBAST_FILE_TRANSFER_STATUS, (ushort)ValidationStatus.VALIDATION_IN_PROGRESS);
                        Trace.WriteLine("SHG::FirmwareDownload::DownloadFirmwareToDevice()::WriteParameter(20023, 1) status--- " + downloadStatus.ToString());

                        //Read the ROBAST_FILE_TRANSFER_STATUS parameter until get the validation status
                        do
                        {
                            // Polls every 50 ms; the loop ends when a read fails, the link times
                            // out or the device reports VALIDATION_COMPLETED.
                            downloadStatus = CommunicationProvider.ReadParameter((ushort)FNs.ROBAST_FILE_TRANSFER_STATUS, out fileTransferStatus);
                            Trace.WriteLine($"SHG::FirmwareDownload::DownloadFirmwareToDevice()::ReadParameter(20023) status={downloadStatus.ToString()} fileTransferStatus={fileTransferStatus}");
                            Thread.Sleep(50);
                        } while (downloadStatus && !CommunicationProvider.IsInTimeout() && fileTransferStatus != (ushort)ValidationStatus.VALIDATION_COMPLETED);

                        ushort validateStatus = 0;
                        // The outcome comes from a separate validation status parameter, read once
                        // after the polling loop ends.
                        downloadStatus = CommunicationProvider.ReadParameter((ushort)FNs.ROBAST_FIRMWARE_VALIDATION_STATUS, out validateStatus);
                        Trace.WriteLine($"SHG::FirmwareDownload::DownloadFirmwareToDevice()::ReadParameter(20024) status={downloadStatus.ToString()} validateStatus={validateStatus}");

                        //Updating the UI based on validation file status.
                        if (validateStatus == (ushort)FileValidationStatus.VALIDATION_SUCCESS)
                        {
                            //Validation of file transfer completed and handling UI response.
                            NotifyHMIEventOccured("PROGRESS_STATUS", Properties.Resources.Message_Firmware_FileTransfer_Succesful, true);
                            functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.MSG_ICON_INFO, MsgStyle.MSG_YES_NO, MsgBt.MSG_BUTTON_CANCEL, Properties.Resources.Message_Title_FileTransfer), new List<string> { Properties.Resources.Message_Firmware_FileTransfer_Succesful });
                            downloadStatus = true;
                        }
                        else if (validateStatus == (ushort)FileValidationStatus.VALIDATION_FAILED)
                        {
                            //Validation of file transfer Failed and handling UI response.
                            NotifyHMIEventOccured("PROGRESS_STATUS", Properties.Resources.Label_FileValidationFailed, true);
                            functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.MSG_ICON_FAILD, MsgStyle.MSG_YES_NO, MsgBt.MSG_BUTTON_CANCEL, Properties.Resources.Message_DownloadTitle), new List<string> { Properties.Resources.Message_FirmwareDownloadFailed_ValidationFailed });
                            downloadStatus = false;
                        }
                    }
                    else
                    {
                        //File transfer failed and handling UI response.
                        NotifyHMIEventOccured("PROGRESS_STATUS", Properties.Resources.Message_Firmware_FileTransfer_Failed, true);
                        functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.MSG_ICON_FAILD, MsgStyle.MSG_YES_NO, MsgBt.MSG_BUTTON_CANCEL, Properties.Resources.Message_Title_FileTransfer), new List<string> { Properties.Resources.Message_Firmware_FileTransfer_Failed });
                        downloadStatus = false;
                    }
                }
                else
                {
                    //Unable to get the updated file transfer status and handling UI response.
                    NotifyHMIEventOccured("PROGRESS_STATUS", Properties.Resources.Message_Firmware_FileTransfer_Failed, true);
                    // This path is reached when the transfer status read fails or the device
                    // reports a status other than 0.
                    functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.MSG_ICON_FAILD, MsgStyle.MSG_YES_NO, MsgBt.MSG_BUTTON_CANCEL, Properties.Resources.Message_DownloadTitle), new List<string> { Properties.Resources.Message_DownloadIsNotPossibleInCurrentState });
                    downloadStatus = false;
                }
            }
            return downloadStatus;
        }

        /// <summary>
        /// Gets the data from package file.
        /// </summary>
        /// <param name="firmwarePackage">Firmware package info</param>
        /// <param name="updateFromServer">
        /// True if firmware package is not present and need to download.
        /// False if firmware package is present.
        /// </param>
        /// <returns></returns>
        private byte[] GetDataFromPackage(FirmwarePackage firmwarePackage, bool updateFromServer)
        {
            byte[] result = null;
            try
            {
                var filePath = firmwarePackage.FilePath;
                // Server packages are looked up in a cache folder under the temp path named after
                // the package code; a local package uses its own FilePath.
                if (updateFromServer)
                {
                    filePath = Path.Combine(Path.Combine(Path.Combine(Path.GetTempPath(), "CyneTro"), "Packages"), "ZIP");
                    filePath = Path.Combine(filePath, firmwarePackage.PackageCode);
                    // A missing cache folder triggers a helper download that is not reported to
                    // the HMI, then blocks, polling every 100 ms, until the download-finished
                    // handler sets downloadFinished.
                    if (!Directory.Exists(filePath))
                    {
                        fireDownloadFinishedEvent = false;
                        downloadFinished = false;
                        DownloadPackage(firmwarePackage);
                        do
                        {
                            Thread.Sleep(100);
                        } while (!downloadFinished);
                    }

                    if (Directory.Exists(filePath))
                    {
                        var files = Directory.GetFiles(filePath, "*.zip");
                        // The cache folder must hold exactly one .zip; otherwise filePath stays a
                        // directory, the File.Exists check fails and null is returned.
                        if (files.Length == 1)
                        {
                            filePath = files[0];
                        }
                    }
                }
                if (File.Exists(filePath))
                {

                    var fileExtension = Path.GetExtension(filePath);
                    if (".zip".Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        using (ZipFile zip = ZipFile.Read(filePath))
                        {
                            // Only the first entry with a .sedp extension is used; its bytes are
                            // read into memory without touching the disk.
                            foreach (ZipEntry entry in zip)
                            {
                                var extension = Path.GetExtension(entry.FileName);
                                if (string.Equals(".sedp", extension, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    using (var stream = new MemoryStream())
                                    {
                                        entry.Extract(stream);
                                        result = stream.ToArray();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (".sedp".Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A bare .sedp file is sent as is; files with any other extension give
                        // null.
                        result = File.ReadAllBytes(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"SHG::FirmwareUpdate::GetDataFromPackage() Error={ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// Notifies the event to the Presenter.
        /// </summary>
        /// <param name="infoId">The identifier of the notification.</param>
        /// <param name="value">The message of the notification.</param>
        /// <param name="async">True if the notification must come asynchronously; false otherwise.</param>
        private void NotifyHMIEventOccured(string infoId, object value, bool async)
        {
            // Wraps a single id and value pair into the one-element event array that the base
            // presenter expects.
            base.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId, infoId, value) }, async);
        }

        /// <summary>
        /// Gets the firmware update option.
        /// </summary>
        /// <param name="package"></param>
        /// <returns></returns>
        private FirmwareUpdateOption GetUpdateOption(FirmwarePackage package)
        {
            // NotAvailable remains when neither a device package number nor a device product
            // version is known, or when the package is null.
            FirmwareUpdateOption result = FirmwareUpdateOption.NotAvailable;

            var devicePackageNumber = DevicePackageNumberAttr?.AsString();
            var productVersion = ProductVersionAttr?.AsString();

            // The device package number is compared first; for example, device "1.2.0" against
            // package "1.3.0" gives Update, "1.3.0" against "1.3.0" gives Repair, and "1.4.0"
            // against "1.3.0" gives Rollback.
            if (!String.IsNullOrEmpty(devicePackageNumber) && package != null && !String.IsNullOrEmpty(package.PackageVersion))
            {
                Version devicePackageVersion = new Version(devicePackageNumber);
                // Both strings must be in Version format; otherwise the Version constructor throws
                // to the caller.
                Version targetPackageVersion = new Version(package.PackageVersion);

                if (devicePackageVersion == targetPackageVersion)
                {
                    result = FirmwareUpdateOption.Repair;
                }
                else if (devicePackageVersion > targetPackageVersion)
                {
                    result = FirmwareUpdateOption.Rollback;
                }
                if (devicePackageVersion < targetPackageVersion)
                {
                    result = FirmwareUpdateOption.Update;
                }
            }
            else if (!String.IsNullOrEmpty(productVersion) && package != null)
            {
                Version productVersionDevice = new Version(productVersion);
                Version packageVersion = package.ProductVersion;
                if (productVersionDevice == packageVersion)
                {
                    result = FirmwareUpdateOption.Repair;
                }
                else if (productVersionDevice > packageVersion)
                {
                    result = FirmwareUpdateOption.Rollback;
                }
                if (productVersionDevice < packageVersion)
                {
                    result = FirmwareUpdateOption.Update;
                }
            }

            return result;
        }

        /// <summary>
        /// Notifies the file transfer progress to UI.
        /// </summary>
        /// <param name="percent">The transfer percentage information.</param>
        private void NotifyFileTransferProgress(uint percent)
        {
            var message = $"{string.Format(Properties.Resources.Message_File_Transfer, fileName)} {percent}%";
            // Unlike the helper's download progress, the percentage is sent as a string, followed
            // by the transfer message with the percentage appended.
            NotifyHMIEventOccured("FW_DOWNLOAD_PROGRESS", new object[] { percent.ToString(), message }, true);
        }


        /// <summary>
        /// Resolved lazily and cached once found; while the kernel holds no "CommunicationProvider"
        /// element, every access returns null and tries again.
        /// </summary>
        private CommunicationProvider CommunicationProvider
        {
            get
            {
                if (communicationProvider == null && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
                {
                    communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                }
                return communicationProvider;
            }
        }

        /// <summary>
        /// Cached once found; while the brick or the attribute is missing, every access retries the
        /// lookup.
        /// </summary>
        private IAttribute DevicePackageNumberAttr
        {
            get
            {
                if(devicePackageNumberAttr == null)
                {
                    devicePackageNumberAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DEVICE_PACKAGENUMBER_ATTR_PATH);
                }
                return devicePackageNumberAttr;
            }
        }

        /// <summary>
        /// Same lazy lookup as DevicePackageNumberAttr; it supplies the fallback comparison value
        /// for GetUpdateOption.
        /// </summary>
        private IAttribute ProductVersionAttr
        {
            get
            {
                if (productVersionAttr == null)
                {
                    productVersionAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(PRODUCT_VERSION_ATTR_PATH);
                }
                return productVersionAttr;
            }
        }
    }
}

/*
 * Wraps an installation-on-demand client to sync a firmware catalog from a download server, list
 * the matching packages, and download one of them. SyncWithServer and DownloadFirmware start the
 * work, and outcomes come back through the client's events, which the private handlers turn into
 * this class's SyncCatalogWithServerFinished, DownloadFirmwareProgress and
 * DownloadFirmwareFinished events. GetAvailablePackagesFromServer has to run before
 * DownloadFirmware, because it fills the product list that the download searches by version.
 * Dispose detaches the handlers from the client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArchitectureLayer.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared.Model;
using JaldeMex.DownloadBrick;
using JaldeMex.InstallationOnDemand;
using JaldeMex.InstallationOnDemand.Datatypes;
using AladdinSystemServices.Properties;

namespace AladdinSystemServices.Common
{
    /// <summary>
    /// Each instance owns one installation-on-demand client created in the constructor; as with any
    /// C# event, notifications raised before a consumer subscribes are not seen by it.
    /// </summary>
    public class FirmwareUpdateHelper : IDisposable
    {
        
        #region Defines

        private const string SYSTEM_DEVICE_BRICK = "ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        /// <summary>
        /// Joined with folderString to form the catalog URI in SyncWithServer.
        /// </summary>
        private const string serverString = "https://www.update.example/download/";
        private const string folderString = @"TeSysIsland/TeSysIslandCatalog.zip";

        #endregion

        #region Fields

        /// <summary>
        /// Products collected by each GetAvailablePackagesFromServer call; entries accumulate
        /// across calls, and DownloadFirmware's Find returns the earliest added match.
        /// </summary>
        private List<Product> downloadList = new List<Product>();
        private IKernel kernel;
        private SystemDeviceBrick systemDeviceBrick;
        private InstallationOnDemand installationOnDemand;

        #endregion

        #region Events

        public event EventHandler<FirmwareSyncEventArgs> SyncCatalogWithServerFinished;
        public event EventHandler<FirmwareDownloadStatusEventArgs> DownloadFirmwareFinished;
        public event EventHandler<FirmwareDownloadProgressEventArgs> DownloadFirmwareProgress;

        #endregion

        public FirmwareUpdateHelper(IKernel kernel)
        {
            this.kernel = kernel;

            this.systemDeviceBrick = kernel.ElementsProvider.GetElement<SystemDeviceBrick>(SYSTEM_DEVICE_BRICK);

            // The client's handlers are attached here, so the client exists before any public
            // method is called.
            this.InitlizeIoD();
        }

        #region Public Api

        public List<FirmwarePackage> GetAvailablePackagesFromServer()
        {
            // Only the publisher and product name are filled in the description passed to the
            // catalog search.
            ProductDescription productDescription = new ProductDescription { Publisher = "JaldeMex", ProductName = "TeSys island" };
            List<MatchingProduct> packages = this.installationOnDemand.FindMatchingProductsFromCatalog(productDescription);

            List<FirmwarePackage> result = new List<FirmwarePackage>();

            foreach (MatchingProduct package in packages)
            {
                this.downloadList.Add(package.Product);
                string firmwareFileName = string.Empty;
                FirmwarePackage firmwarePackage = new FirmwarePackage();
                // A malformed DownloadUrl is logged and leaves the name empty instead of dropping
                // the package; the other fields are still copied.
                try
                {
                    // For a URL ending in /pkg/fw_1.2.zip the name is fw_1.2.
                    firmwareFileName = Path.GetFileNameWithoutExtension(package.Product.ProductDescription.DownloadUrl);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("SHG::FirmwareUpdateHelper::GetAvailablePackagesFromServer() Error=" + ex.Message);
                }

                firmwarePackage.Name = firmwareFileName;
                firmwarePackage.PackageVersion = package.Product.ProductDescription.ProductVersionString;
                firmwarePackage.PackageCode = package.Product.ProductDescription.PackageCode;
                firmwarePackage.Description = package.Product.ProductDescription.Content;
                JaldeMex.InstallationOnDemand.Datatypes.ProductVersion version = package.Product.ProductDescription.ProductVersion;
                // The fields are passed as Major, Minor, Revision, Build, while System.Version
                // takes major, minor, build, revision, so Revision becomes Version.Build.
                firmwarePackage.ProductVersion = new Version(version.Major, version.Minor, version.Revision, version.Build);
                
                result.Add(firmwarePackage);
            }

            // Highest PackageVersion first.
            result = result.OrderByDescending(x => x.PackageVersion).ToList();

            return result;
        }

        public void DownloadFirmware(FirmwarePackage package)
        {
            // Matching is by version string alone; an unknown version starts no download and
            // raises no event.
            Product prod = this.downloadList.Find(product => product.ProductDescription.ProductVersionString == package.PackageVersion);
            if (prod != null)
            {
                this.installationOnDemand.DownloadProducts(new List<Product> { prod });
            }
        }

        public bool SyncWithServer()
        {
            Uri catalogUri = new Uri(serverString + folderString);
            // The sync outcome is reported through SyncCatalogWithServerFinished, built from the
            // download channel.
            return this.installationOnDemand.SyncCatalogWithServer(catalogUri);
        }

        #endregion

        #region Maintenance

        private void InitlizeIoD()
        {
            this.installationOnDemand = new InstallationOnDemand();
            this.installationOnDemand.SyncCatalogWithServerFinished += InstOnDemandOnSyncCatalogWithServerFinished;
            this.installationOnDemand.DownloadProductsProgress += DownloadProductsProgress;
            this.installationOnDemand.DownloadProductsFinished += DownloadProductsFinished;
        }

        private void InstOnDemandOnSyncCatalogWithServerFinished(object sender, EventArgs e)
        {
            bool syncSucceeded = false;
            string exceptionMessage = string.Empty;
            // When the sender is not a DownloadChannel, the event reports failure with an empty
            // message.
            DownloadChannel channel = (sender as DownloadChannel);
            if (channel != null)
            {
                if (channel.IsLocalFileReadyToUse)
                {
                    syncSucceeded = true;
                }
                else
                {
                    // Falls back to a resource message when the channel recorded no exception.
                    exceptionMessage = channel.ExceptionCaughtDuringLastDownload?.Message ?? Resources.Message_IoD_SyncFailed;
                }
            }

            FirmwareSyncEventArgs args = new FirmwareSyncEventArgs { SyncSuccessful = syncSucceeded, SyncException = exceptionMessage };
            this.SyncCatalogWithServerFinished?.Invoke(sender, args);
        }

        private void DownloadProductsProgress(object sender, EventArgs eventArgs)
        {
            DownloadChannel channel = (sender as DownloadChannel);
            // Progress is computed only when a listener is attached.
            if (channel != null && this.DownloadFirmwareProgress != null)
            {
                string fileName = Path.GetFileName(channel.DestinationFilePath);

                string progressMessage = string.Format("{0}: {1}/{2} bytes", fileName, channel.DownloadedFileSizeInBytes, channel.TotalFileSizeInBytes);
                // Percentage of bytes received, truncated: with 50 of 200 bytes, (200-50)/200*100
                // = 75, and 100-75 gives 25.
                int progressPercent = (int)(100.0 - (double)(channel.TotalFileSizeInBytes - channel.DownloadedFileSizeInBytes) / channel.TotalFileSizeInBytes * 100);
                string progressPercentMessage = string.Format("{0}", progressPercent);

                FirmwareDownloadProgressEventArgs args = new FirmwareDownloadProgressEventArgs { Progress = progressPercentMessage, ProgressMessage = progressMessage };
                this.DownloadFirmwareProgress?.Invoke(sender, args);
            }
        }

        private void DownloadProductsFinished(object sender, EventArgs eventArgs)
        {
            // The sender is read as the list of per-product statuses; anything else reports
            // failure with an empty message.
            var statuses = (sender as List<DownloadProductStatus>);
            bool downloadSucceeded = false;
            string exceptionMessage = string.Empty;
            if (statuses != null)
            {
                // Each pass overwrites both values, so the event carries the last status in the
                // list; a single-product download has only one.
                foreach (var status in statuses)
                {
                    downloadSucceeded = status.DownloadSuccessful;
                    exceptionMessage = status.ErrorMessage;
                }
            }

            FirmwareDownloadStatusEventArgs args = new FirmwareDownloadStatusEventArgs { DownloadStatus = downloadSucceeded, ErrorMessage = exceptionMessage };

            this.DownloadFirmwareFinished?.Invoke(sender, args);
        }

        #endregion

        /// <summary>
        /// Detaches the three handlers so the client no longer calls into this instance.
        /// </summary>
        public void Dispose()
        {
            if(this.installationOnDemand != null)
            {
                this.installationOnDemand.SyncCatalogWithServerFinished -= InstOnDemandOnSyncCatalogWithServerFinished;
                this.installationOnDemand.DownloadProductsProgress -= DownloadProductsProgress;
                this.installationOnDemand.DownloadProductsFinished -= DownloadProductsFinished;
            }
        }
    }
}

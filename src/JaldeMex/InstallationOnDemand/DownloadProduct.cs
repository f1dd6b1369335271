/*
 * Downloads a list of products, one download per distinct download URL, and reports when all of
 * them have ended. ProductDownload removes URL duplicates, records how many downloads to expect,
 * then starts a Download for each product with both handlers attached. Progress events are passed
 * on unchanged. Each finished event, or each download that could not start, adds one to a shared
 * counter, and the call that brings it to the expected total raises DownloadProductsFinished with
 * the collected statuses.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using JaldeMex.DownloadBrick;
using JaldeMex.InstallationOnDemand.Datatypes;

namespace JaldeMex.InstallationOnDemand
{
    internal class DownloadProduct
    {
        public event EventHandler<EventArgs> DownloadProductsFinished;
        public event EventHandler<EventArgs> DownloadProductsProgress;

        /// <summary>
        /// Number of distinct downloads expected; it is set before any download starts, so an early
        /// finished callback compares against the right total.
        /// </summary>
        private int _totalNumberOfProducts;
        private volatile int _downloadedProductsCount;
        /// <summary>
        /// Holds the status of each download that reported through a DownloadChannel, guarded by
        /// locking the list itself; the same list is passed as the sender of
        /// DownloadProductsFinished.
        /// </summary>
        private volatile List<DownloadProductStatus> _downloadedProductsStatuses = new List<DownloadProductStatus>();
        
        public void ProductDownload(List<Product> products)
        {
            List<Product> productsWithDistinctDownloadUrl = RemoveProductsWithSameDownloadUrl(products);
            // With a null or empty list the total is zero and no download starts, so neither event
            // is raised.
            _totalNumberOfProducts = productsWithDistinctDownloadUrl.Count;

            foreach (var product in productsWithDistinctDownloadUrl)
            {
                // download the package into a subfolder under the current user's temporary folder
                string downloadUrl = product.ProductDescription.DownloadUrl;
                string packageCode = product.ProductDescription.PackageCode;

                string destinationFolder = LocalPackagesHelper.DeriveTargetFolderFromProductInfo(downloadUrl, packageCode);

                Download downloadTask = new Download();
                downloadTask.DownloadProgress += Download_DownloadProgress;
                downloadTask.DownloadFinished += Download_DownloadFinished;

                // StartDownload can also return false in case of e.g. errors on the local file system or if source and destination are identical!
                bool isDownloadTaskStarted = downloadTask.StartDownload(new Uri(downloadUrl), destinationFolder, 0);
                // A download that cannot start is counted as finished through the same handler
                // with a null sender, so the total is still reached; it adds no status entry.
                if (!isDownloadTaskStarted)
                {
                    Download_DownloadFinished(null, EventArgs.Empty);
                }
            }
        }

        // just pipe event to upper layers that want some progress info per file
        private void Download_DownloadProgress(object sender, EventArgs eArgs)
        {
            if(DownloadProductsProgress != null)
            {
                DownloadProductsProgress.Invoke(sender, eArgs);
            }
        }

         
        private void Download_DownloadFinished(object sender, EventArgs eArgs)
        {
            DownloadChannel downloadChannel = sender as DownloadChannel;
            if (downloadChannel != null)
            {
                DownloadProductStatus downloadStatus = new DownloadProductStatus();

                if (downloadChannel.IsLocalFileReadyToUse)
                {
                    downloadStatus.DownloadSuccessful = true;
                    downloadStatus.DownloadedProductUri = downloadChannel.DownloadUri;
                }
                else
                {
                    downloadStatus.DownloadSuccessful = false;
                    downloadStatus.DownloadedProductUri = downloadChannel.DownloadUri;
                    // ErrorMessage stays null when the channel recorded no exception.
                    downloadStatus.ErrorMessage = downloadChannel.ExceptionCaughtDuringLastDownload?.Message;
                }

                lock (_downloadedProductsStatuses)
                {
                    _downloadedProductsStatuses.Add(downloadStatus);
                }
            }

            // Only the call that raises the count to the total fires the event: with three
            // distinct URLs, the third finished callback gets 3 and fires it once.
            if (Interlocked.Increment(ref _downloadedProductsCount) == _totalNumberOfProducts)
            {
                // all products were downloaded => pipe event to upper layers
                if (DownloadProductsFinished != null)
                {
                    // Subscribers get the status list as sender; it can hold fewer entries than
                    // the total when some downloads never started.
                    DownloadProductsFinished.Invoke(_downloadedProductsStatuses, eArgs);

                }
            }
        }

        // In case the products list has products with the same DownloadUrl (the same product supported by two or more devices)
        // remove all the products with the same DownloadUrl except for the first one
        private List<Product> RemoveProductsWithSameDownloadUrl(List<Product> products)
        {
            List<Product> productsWithDistincDownloadUrl = new List<Product>();

            if (products != null)
            {
                if (products.Count > 0)
                {
                    // The first product is added up front; the loop then meets it again, finds its
                    // own URL and skips it. URLs compare case-insensitively through ToUpper, so
                    // URLs "Pkg1", "PKG1" and "Pkg2" keep the first and third products.
                    productsWithDistincDownloadUrl.Add(products[0]);
                }

                foreach (var product in products)
                {
                    bool productWithSameDownloadUrlOnList = false;
                    foreach (var productOnList in productsWithDistincDownloadUrl)
                    {
                        if (product.ProductDescription.DownloadUrl.ToUpper() == productOnList.ProductDescription.DownloadUrl.ToUpper())
                        {
                            productWithSameDownloadUrlOnList = true;
                            break;
                        }
                    }
                    if (!productWithSameDownloadUrlOnList)
                    {
                        productsWithDistincDownloadUrl.Add(product);
                    }
                }
            }
            return productsWithDistincDownloadUrl;
        }        
    }
}

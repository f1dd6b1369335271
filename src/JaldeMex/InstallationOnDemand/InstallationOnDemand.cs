using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.InstallationOnDemand.Datatypes;
using JaldeMex.InstallationOnDemand.Interfaces;

namespace JaldeMex.InstallationOnDemand
{
    /// <summary>
    /// API on Installation on demand service in .NET Framework
    /// </summary>
    public class InstallationOnDemand : IInstallationOnDemand
    {
        public event EventHandler<EventArgs> SyncCatalogWithServerFinished;
        public event EventHandler<EventArgs> DownloadProductsFinished;
        public event EventHandler<EventArgs> DownloadProductsProgress;

        private readonly string _downloadFolder = Path.Combine(Path.GetTempPath(), Constants.IodRootFolderName);
        private string _zipCatalogName;
        private List<Product> _catalogProducts = new List<Product>();
        
        /// <summary>
        /// Start the download of the zip catalog file from the server and pipe useful event to upper layer.
        /// </summary>
        /// <param name="catalogUri">Online URI of the zip catalog to download</param>
        /// <returns>True if the download was correctly launched.
        /// False if there was a problem during the download of the zip catalog so that we assume that the offline catalog is valid.</returns>
        public bool SyncCatalogWithServer(Uri catalogUri)
        {
            _zipCatalogName = Path.GetFileName(catalogUri.LocalPath);

            Download download = new Download();
            download.DownloadFinished += CatalogDownload_DownloadFinished;

            return download.StartDownload(catalogUri, _downloadFolder, Constants.CatalogDownloadTimeout);
        }

        // Populate the product list if the catalog file was successfuly downloaded and pipe event to upper layer
        private void CatalogDownload_DownloadFinished(object sender, EventArgs eArgs)
        {
            if (sender is DownloadBrick.DownloadChannel downloadTask && downloadTask.IsLocalFileReadyToUse)
            {
                // The local catalog is ready so let's Populate the product list with this version
                string localCatalogPath = Path.Combine(_downloadFolder, _zipCatalogName);
                ZipCatalog seZipCatalog = new ZipCatalog();
                seZipCatalog.PopulateProductListFromCatalogFile(localCatalogPath, _catalogProducts);
            }
            
            SyncCatalogWithServerFinished?.Invoke(sender, eArgs);
        }

        /// <summary>
        /// Return matching products based on DTM info
        /// </summary>
        /// <param name="dtmDeviceTypeInfoToFind">DtmInfo to find (this data is extracted from communication lib).</param>
        /// <returns>Matching products as a list.
        /// Can be m-n products as the communication library does not provided any serial number or similar to identifiy a unique physical device.
        /// But the user may select also in upper layer a wrong matching product.
        /// </returns>
        public List<MatchingProduct> FindMatchingProductsFromCatalog(DtmDeviceTypeInfo dtmDeviceTypeInfoToFind)
        {
            // by definition "DtmDeviceTypeInfos != null" is needed as this is how we find products from the communication library
            List<Product> productsToChecked = _catalogProducts.Where(
                elem => elem.DtmDeviceTypeInfos != null).ToList();

            List<MatchingProduct> matchingProducts = new List<MatchingProduct>();

            // iterate over all available products with valid DtmDeviceTypeInfos
            foreach (var product in productsToChecked)
            {
                // iterate over DtmDeviceTypeInfos of current available product
                foreach (var dtmDeviceTypeInfoFromCurrentCatalogProduct in product.DtmDeviceTypeInfos)
                {
                    // define, that at least fixed fields "Vendor" and "Name" must match
                    ushort matchingParameterCount = 0;
                    matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmDeviceTypeInfoToFind.Vendor, dtmDeviceTypeInfoFromCurrentCatalogProduct?.Vendor, matchingParameterCount);
                    matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmDeviceTypeInfoToFind.Name, dtmDeviceTypeInfoFromCurrentCatalogProduct?.Name, matchingParameterCount);

                    if (matchingParameterCount == 2)  // do not change this to a const, as it must point to that indexes above for matching parameters Vendor and Name
                    {
                        MatchingProduct matchingProduct = new MatchingProduct();
                        matchingProduct.Product = product;

                        // now evaluate optional fields "Id", "Descriptor", "Version", "SupportedDatasetFormats"
                        matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmDeviceTypeInfoToFind.Id, dtmDeviceTypeInfoFromCurrentCatalogProduct?.Id, matchingParameterCount);
                        matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmDeviceTypeInfoToFind.Descriptor, dtmDeviceTypeInfoFromCurrentCatalogProduct?.Descriptor, matchingParameterCount);
                        matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmDeviceTypeInfoToFind.Version, dtmDeviceTypeInfoFromCurrentCatalogProduct?.Version, matchingParameterCount);
                        matchingParameterCount = IncrementMatchCountIfListsContentIsEqual(dtmDeviceTypeInfoToFind.SupportedDatasetFormats, dtmDeviceTypeInfoFromCurrentCatalogProduct?.SupportedDatasetFormats, matchingParameterCount);

                        // calculate matching ratio in percents
                        matchingProduct.MatchingRatio = CalculateMatchingRatio(matchingParameterCount, 6);

                        matchingProducts.Add(matchingProduct);
                    }
                }
            }
            return matchingProducts;
        }

        public List<MatchingProduct> FindMatchingProductsFromCatalog(ProductDescription productDescriptionToFind)
        {
            List<MatchingProduct> matchingProducts = new List<MatchingProduct>();

            foreach (var productFromAvailableCatalog in _catalogProducts)
            {
                if (productFromAvailableCatalog.ProductDescription != null)
                {
                    // assume, at least Publisher and ProductId MUST match
                    ushort matchingPropertiesCount = CompareProductDescription(productDescriptionToFind, productFromAvailableCatalog.ProductDescription);

                    // Publisher and ProductId matches?
                    if (matchingPropertiesCount >= 2)
                    {
                        MatchingProduct matchingProduct = new MatchingProduct {Product = productFromAvailableCatalog, MatchingRatio = CalculateMatchingRatio(matchingPropertiesCount, 10)};
                        matchingProducts.Add(matchingProduct);
                    }
                }
            }

            return matchingProducts;
        }

        public List<MatchingProduct> FindMatchingProductsFromCatalog(DtmInfo dtmInfoToFind)
        {
            // by definition "DtmDeviceTypeInfos != null" is needed as this is how we will find matching products from the device/communication library
            List<Product> productsToChecked = _catalogProducts.Where(
                elem => elem.DtmDeviceTypeInfos != null).ToList();

            List<MatchingProduct> matchingProducts = new List<MatchingProduct>();
            // iterate over all available products with valid DtmDeviceTypeInfos
            foreach (var product in productsToChecked)
            {
                // iterate over DtmDeviceTypeInfos of current available product
                foreach (var dtmDeviceTypeInfoFromCurrentCatalogProduct in product.DtmDeviceTypeInfos.Where(
                    elem => elem.ImplementedByDtmInfo != null))
                {
                    // define, that at least fixed fields "Vendor" and "Name" must match
                    ushort matchingParameterCount = 0;
                    matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmInfoToFind.Vendor, dtmDeviceTypeInfoFromCurrentCatalogProduct.ImplementedByDtmInfo.Vendor, matchingParameterCount);
                    matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmInfoToFind.Name, dtmDeviceTypeInfoFromCurrentCatalogProduct.ImplementedByDtmInfo.Name, matchingParameterCount);

                    if (matchingParameterCount == 2)  // do not change this to a const, as it must point to that indexes above for matching parameters Vendor and Name
                    {
                        MatchingProduct matchingProduct = new MatchingProduct();
                        matchingProduct.Product = product;

                        // now evaluate optional fields "Id", "Descriptor", "Version"
                        matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmInfoToFind.Id, dtmDeviceTypeInfoFromCurrentCatalogProduct.ImplementedByDtmInfo.Id, matchingParameterCount);
                        matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmInfoToFind.Descriptor, dtmDeviceTypeInfoFromCurrentCatalogProduct.ImplementedByDtmInfo.Descriptor, matchingParameterCount);
                        matchingParameterCount = IncrementMatchCountIfContentIsEqual(dtmInfoToFind.Version, dtmDeviceTypeInfoFromCurrentCatalogProduct.ImplementedByDtmInfo.Version, matchingParameterCount);

                        // calculate matching ratio in percents
                        matchingProduct.MatchingRatio = CalculateMatchingRatio(matchingParameterCount, 5);

                        matchingProducts.Add(matchingProduct);
                    }
                }
            }
            return matchingProducts;
        }

        #region Matching Helper Functions

        /// <summary>
        /// Compare all properties of SeProductDescription structures and returns the number of matching/equal properties
        /// </summary>
        /// <param name="productDescriptionToFind">Product description structure of the first SeProduct object in a comparison operation</param>
        /// <param name="productDescription">Product description structure of the second SeProduct object in a comparison operation</param>
        /// <returns>
        /// The number of matching properties between the two SeProductDescription structures.
        /// </returns>
        private ushort CompareProductDescription(ProductDescription productDescriptionToFind, ProductDescription productDescription)
        {
            // initulalize match counter
            ushort matchCount = 0;

            // define, that at least fixed fields "Publisher" and "ProductId" must match
            matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.Publisher, productDescription.Publisher, matchCount);
            matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.ProductId, productDescription.ProductId, matchCount);

            if (matchCount == 2)  // do not change this to a const, as it must point to that indexes above for matching parameters Publisher and ProductId
            {
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.PackageCode, productDescription.PackageCode, matchCount);
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.ProductCode, productDescription.ProductCode, matchCount);
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.UpgradeCode, productDescription.UpgradeCode, matchCount);
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.ProductName, productDescription.ProductName, matchCount);
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.ProductVersionString, productDescription.ProductVersionString, matchCount);
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.HardwareRevision, productDescription.HardwareRevision, matchCount);
                matchCount = IncrementMatchCountIfContentIsEqual(productDescriptionToFind.Content, productDescription.Content, matchCount);
                matchCount = IncrementMatchCountIfProductVersionIsEqual(productDescriptionToFind.ProductVersion, productDescription.ProductVersion, matchCount);
            }
            return matchCount;
        }

        /// <summary>
        /// Calculate Maching ratio
        /// </summary>
        /// <param name="numMatchingParameters">number of matching parameters in total</param>
        /// <param name="totalNumberOfParameters">number of itemns to compare</param>
        /// <returns>Fingerprint-Scan, x% matching</returns>
        /// <remarks>
        /// No Need for Preconditions or Postconditions
        /// </remarks>
        private static ushort CalculateMatchingRatio(ushort numMatchingParameters, ushort totalNumberOfParameters)
        {
            return Convert.ToUInt16((float)numMatchingParameters / totalNumberOfParameters * 100);
        }

        /// <summary>
        /// Compare two string and increase current match count if the strings match
        /// </summary>
        /// <param name="content1">First string</param>
        /// <param name="content2">Second string</param>
        /// <param name="currentMatchCount">Current match count</param>
        /// <returns>Updated current match count</returns>
        /// <remarks>
        /// IgnoreSymbols = "-" and "(" can be found in both versions, the communication lib as well as in the onlien DTM catalog.
        /// So lets be a little bit tolarant and ignore symbols too by adding this compare option.
        /// </remarks>
        private ushort IncrementMatchCountIfContentIsEqual(string content1, string content2, ushort currentMatchCount)
        {
            if (content1 == null)
            {
                content1 = string.Empty;
            }
            if (content2 == null)
            {
                content2 = string.Empty;
            }

            if (string.Compare(content1, content2, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreSymbols) == 0)
            {
                currentMatchCount++;
            }

            return currentMatchCount;
        }
        
        /// <summary>
        /// Compare two string lists and increase current match count if they are identical
        /// </summary>
        /// <param name="list1">First list of strings</param>
        /// <param name="list2">Second list of strings</param>
        /// <param name="currentMatchCount">Current match count</param>
        /// <returns>Updated current match count</returns>
        private ushort IncrementMatchCountIfListsContentIsEqual(List<string> list1, List<string> list2, ushort currentMatchCount)
        {
            if (list1 == null)
            {
                list1 = new List<string>();
            }
            if (list2 == null)
            {
                list2 = new List<string>();
            }

            var missingInList1ButWhatIsInList2 = list1.Except(list2, StringComparer.OrdinalIgnoreCase).ToList();
            var missingInList2ButWhatIsInList1 = list2.Except(list1, StringComparer.OrdinalIgnoreCase).ToList();

            if (!missingInList1ButWhatIsInList2.Any() && !missingInList2ButWhatIsInList1.Any())
            {
                currentMatchCount++;
            }

            return currentMatchCount;
        }

        /// <summary>
        /// Compare two product versions and increase current match count if they are identical
        /// </summary>
        /// <param name="productVersion1">First product version</param>
        /// <param name="productVersion2">Second product version</param>
        /// <param name="currentMatchCount">Current match count</param>
        /// <returns>Updated current match count</returns>
        private static ushort IncrementMatchCountIfProductVersionIsEqual(ProductVersion productVersion1, ProductVersion productVersion2, ushort currentMatchCount)
        {
            if (productVersion1 == null)
            {
                productVersion1 = new ProductVersion();
            }
            if (productVersion2 == null)
            {
                productVersion2 = new ProductVersion();
            }

            if (productVersion1.Major == productVersion2.Major &&
                productVersion1.Minor == productVersion2.Minor &&
                productVersion1.Revision == productVersion2.Revision &&
                productVersion1.Build == productVersion2.Build)
            {
                currentMatchCount++;
            }

            return currentMatchCount;
        }

        #endregion

        /// <summary>
        /// Download a list of product
        /// </summary>
        /// <param name="products">List of product</param>
        /// <remarks>
        /// Band the event DownloadProductsFinished and DownloadProductsProgress in the AddIn to show how much of the file is currently downloaded
        /// </remarks>
        public void DownloadProducts (List<Product> products)
        {
            DownloadProduct downloadProducts = new DownloadProduct();
            downloadProducts.DownloadProductsProgress += DownloadProductsProgress;
            downloadProducts.DownloadProductsFinished += DownloadProductsFinished;
            downloadProducts.ProductDownload(products);                
        }
    }
}

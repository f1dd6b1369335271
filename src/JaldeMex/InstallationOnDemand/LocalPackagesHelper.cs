/*
 * Computes where a product's package is placed on disk under the current user's temp folder.
 * DeriveTargetFolderFromProductInfo builds a folder from the download URL's extension and the
 * package code. GetSetupPathOnLocalFileSytem appends the URL's file name to that folder, giving
 * the full setup file path.
 */
using System.IO;
using JaldeMex.InstallationOnDemand.Datatypes;

namespace JaldeMex.InstallationOnDemand
{
    internal static class LocalPackagesHelper
    {
        public static string DeriveTargetFolderFromProductInfo (string downloadUrl, string packageCode)
        {
            string downloadSubFolder;
            // Matching is case-insensitive through ToUpper. A null URL, or one whose extension is
            // not EXE, MSI or ZIP, falls to the OTHER folder.
            switch (Path.GetExtension(downloadUrl)?.ToUpper())
            {
                case ".EXE":
                    downloadSubFolder = "EXE";
                    break;
                case ".MSI":
                    downloadSubFolder = "MSI";
                    break;
                case ".ZIP":
                    downloadSubFolder = "ZIP";
                    break;
                default:
                    downloadSubFolder = Constants.OtherProductTypeFolderName;
                    break;
            }
            
            string destinationFolder = Path.Combine(Path.GetTempPath(), Constants.IodRootFolderName);
            destinationFolder = Path.Combine(destinationFolder, Constants.ProductDownloadRootFolderName);
            destinationFolder = Path.Combine(destinationFolder, downloadSubFolder);
            // Example: URL ending "a.msi" with package code P gives <temp>/CyneTro/Packages/MSI/P.
            destinationFolder = Path.Combine(destinationFolder, packageCode);

            return destinationFolder;
        }

        public static string GetSetupPathOnLocalFileSytem(Product product)
        {
            // download the package into a subfolder under the current user's temporary folder
            string downloadUrl = product.ProductDescription.DownloadUrl;
            string packageCode = product.ProductDescription.PackageCode;

            string destinationFolder = DeriveTargetFolderFromProductInfo(downloadUrl, packageCode);
            string downloadUrlFileName = Path.GetFileName(downloadUrl);
            // Path.GetFileName returns null only for null input, so a missing download URL yields
            // an empty string instead of a path.
            if (downloadUrlFileName == null)
            {
                return string.Empty;
            }
            return Path.Combine(destinationFolder, downloadUrlFileName);
        }
    }
}

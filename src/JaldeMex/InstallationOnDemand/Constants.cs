/*
 * Holds the folder names, device type file name and catalog download timeout shared by the
 * installation-on-demand code.
 */
namespace JaldeMex.InstallationOnDemand
{
    internal class Constants
    {
        public const string IodRootFolderName = "CyneTro";

        public const string CatalogExtractFolderName = "Ext";
        public const string CatalogPackFolderName = "Pack";
        public const string PackageExtractFolderName = "Ext";
        public const string ProductDownloadRootFolderName = "Packages";
        public const string OtherProductTypeFolderName = "OTHER";

        /// <summary>
        /// Evaluates to 30000; both extract folders above share the name "Ext".
        /// </summary>
        public const uint CatalogDownloadTimeout = 30 * 1000;
        
        public const string DevcieTypeInfoFileName = "DeviceTypeInfos.xml";
    }
}

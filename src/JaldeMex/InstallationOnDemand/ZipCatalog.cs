using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JaldeMex.InstallationOnDemand.Datatypes;
using Shell32;

namespace JaldeMex.InstallationOnDemand
{
    class ZipCatalog
    {
        public void PopulateProductListFromCatalogFile(string zipCatalogFilePath, List<Product> products)
        {
            products.Clear();

            string extractedCatalogRootFolderPath = BuildExtractedCatalogRootFolderPath(zipCatalogFilePath);
            Extract(zipCatalogFilePath, extractedCatalogRootFolderPath);
            PopulateProductList(extractedCatalogRootFolderPath, products);
        }

        private static string BuildExtractedCatalogRootFolderPath(string zipCatalogFilePath)
        {
            string extractedCatalogRootFolderPath = string.Empty;

            // first we need to know the root folder where the downloaded file resides as this is eg ...\Catalog, but not the catalog file name itself =>The zip package name is then not known any more 
            string zipCatalogFileAbsoluteRootFolder = Path.GetDirectoryName(zipCatalogFilePath);
            if (zipCatalogFileAbsoluteRootFolder != null)
            {
                extractedCatalogRootFolderPath = Path.Combine(zipCatalogFileAbsoluteRootFolder, Constants.CatalogExtractFolderName);
            }

            return extractedCatalogRootFolderPath;
        }

        private static class ZipManager
        {
            private const int CopyOption = 20;
            
            // Windows shell way of extracting Zip contents into a target folder
            public static void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName)
            {
                // create target folder beforehands if it does not exist, otherwise the Zip(?) library will terminate execution
                Directory.CreateDirectory(destinationDirectoryName);

                // substitute for eg package DotNetZip or 7-Zip
                Shell32.Shell shell = new Shell32.Shell();
                Folder srcFolder = shell.NameSpace(sourceArchiveFileName);
                Folder destFolder = shell.NameSpace(destinationDirectoryName);
                FolderItems items = srcFolder.Items();

                destFolder.CopyHere(items, CopyOption);
            }
        }
        
        // Extract method fetches all the files from Catalog into their respective files in destination folder
        public static void Extract(string sourcePathOfZipFile, string destinationFolder)
        {
            // sanity check
            if (File.Exists(sourcePathOfZipFile))
            {
                // as this is the only place where the catalog is extracted we can pre-clean the extracted folder
                if (Directory.Exists(destinationFolder))
                {
                    // we delete the whole target folder (including the contained packages eg exe, zip, msi)
                    Directory.Delete(destinationFolder, true);
                }

                ZipManager.ExtractToDirectory(sourcePathOfZipFile, destinationFolder);
            }
        }
 
        // Deserialize the Product Description xml file to the SeProductDescription Object
        private static object DeserializeXml<TXmlContent>(string path)
        {
            using (TextReader reader = new StreamReader(path))
            {
                try
                {
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                    {
                        System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(TXmlContent));
                        return (TXmlContent)deserializer.Deserialize(xmlReader);
                    }
                }
                catch (Exception)
                {
                    // do not exhaust Windows eventlog and just ignore faulty xml files, e.g. if the actual content of the product descriptions and the DeviceTypeInfos do not match
                    return null;
                }
            }
        }
        
        // Deserialize the DeviceTypeInfos xml file belonging to a product description
        private static DtmDeviceTypeInfos DeserializeDtmDeviceTypeInfos(string extractedCatalogRootFolder, string fileNameProductDescription)
        {
            DtmDeviceTypeInfos dtmDeviceTypeInfos = null;

            // drop the file extension as the folder naming convention reads "01000080.DeviceTypeInfos" for "01000080.Product.xml"
            string fileNameWithoutExtensionProductDescription = Path.GetFileNameWithoutExtension(fileNameProductDescription);
            if (fileNameWithoutExtensionProductDescription != null)
            {
                // and add DeviceTypeInfos folder dropped as the extracted folder name reads "01000080.DeviceTypeInfos"
                string deviceTypeInfosPath = Path.Combine(extractedCatalogRootFolder, Path.ChangeExtension(fileNameWithoutExtensionProductDescription, "DeviceTypeInfos"));
                // and last but not least add the filename
                deviceTypeInfosPath = Path.Combine(deviceTypeInfosPath, Constants.DevcieTypeInfoFileName);
                
                if (File.Exists(deviceTypeInfosPath))
                {
                    dtmDeviceTypeInfos = DeserializeXml<DtmDeviceTypeInfos>(deviceTypeInfosPath) as DtmDeviceTypeInfos;
                }
            }
            return dtmDeviceTypeInfos;
        }

        // Method for Reading the XML files from the destination folder and populate the Product class
        private static void PopulateProductList(string extractedCatalogRootFolder, List<Product> products)
        {
            // get all the files from the extractedCatalogRootFolder
            string[] filePaths = Directory.GetFiles(extractedCatalogRootFolder, "*.xml");

            foreach (string fileNameProductDescription in filePaths)
            {
                var productDescription = DeserializeXml<ProductDescription>
                    (Path.Combine(extractedCatalogRootFolder, fileNameProductDescription));

                if (productDescription != null)
                {
                    Product product = new Product 
                    {
                        ProductDescription = (ProductDescription)productDescription,
                        DtmDeviceTypeInfos = DeserializeDtmDeviceTypeInfos(extractedCatalogRootFolder, fileNameProductDescription)?.DeviceTypeInfos
                    };

                    products.Add(product);
                }
            }
        }
    }
}

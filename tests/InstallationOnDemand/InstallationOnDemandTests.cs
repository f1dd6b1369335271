/*
 * Builds a catalog zip with three entries in a fresh temporary folder, hands its local path to
 * InstallationOnDemand as the server address, waits for the sync's finished event, and then
 * searches the catalog with a product description. Each test instance gets its own folder and
 * catalog file name. Dispose deletes the folder, plus any copy of the catalog and the Ext folder
 * left in a shared folder under the temp path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ionic.Zip;
using JaldeMex.DownloadBrick;
using JaldeMex.InstallationOnDemand.Datatypes;
using Xunit;

namespace DriveDtm.Tests.InstallationOnDemand
{
    public class InstallationOnDemandTests : IDisposable
    {
        private const string ProductXml =
            "<SeProduct xmlns=\"http://schemas.datacontract.org/2004/07/JaldeMex.InstallationOnDemand\">" +
            "<Publisher>{0}</Publisher><ProductId>TeSys-Island</ProductId><ProductName>TeSys island firmware</ProductName>" +
            "<ProductVersionString>1.2</ProductVersionString><HardwareRevision>B</HardwareRevision>" +
            "<DownloadUrl>http://127.0.0.1/island.zip</DownloadUrl></SeProduct>";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "IodTests-" + Guid.NewGuid().ToString("N"));
        private readonly string catalogName = "catalog-" + Guid.NewGuid().ToString("N") + ".zip";

        public InstallationOnDemandTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Only this instance's catalog file is deleted from the shared folder, so other
            // instances' files stay; the Ext folder is removed whole whenever it exists.
            Directory.Delete(folder, true);
            string downloadFolder = Path.Combine(Path.GetTempPath(), "CyneTro");
            if (File.Exists(Path.Combine(downloadFolder, catalogName)))
            {
                File.Delete(Path.Combine(downloadFolder, catalogName));
            }
            if (Directory.Exists(Path.Combine(downloadFolder, "Ext")))
            {
                Directory.Delete(Path.Combine(downloadFolder, "Ext"), true);
            }
        }

        [Fact]
        public void CatalogIsDownloadedUnzippedAndSearched()
        {
            string catalogPath = Path.Combine(folder, catalogName);
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("01000080.Product.xml", string.Format(ProductXml, "JaldeMex"));
                zip.AddEntry("01000081.Product.xml", string.Format(ProductXml, "Other vendor"));
                // The second entry differs only in publisher and the third is not product XML;
                // Assert.Single below requires that neither of them yields a match.
                zip.AddEntry("01000082.Product.xml", "not a product description");
                zip.Save(catalogPath);
            }

            JaldeMex.InstallationOnDemand.InstallationOnDemand iod = new JaldeMex.InstallationOnDemand.InstallationOnDemand();
            ManualResetEvent finished = new ManualResetEvent(false);
            DownloadChannel channel = null;
            // The test treats the sync as asynchronous: after the call returns it waits on this
            // event for up to 30 seconds, and it takes the download channel from the event's
            // sender.
            iod.SyncCatalogWithServerFinished += (sender, e) => { channel = (DownloadChannel)sender; finished.Set(); };

            Assert.True(iod.SyncCatalogWithServer(new Uri(catalogPath)));
            Assert.True(finished.WaitOne(30000), "the catalog download did not finish");
            Assert.True(channel.IsLocalFileReadyToUse);

            // The query's publisher is in lower case and its product id has no hyphen, yet the
            // test expects the first entry to match and the result to carry the catalog's own
            // values.
            List<MatchingProduct> matches = iod.FindMatchingProductsFromCatalog(new ProductDescription
            {
                Publisher = "jaldemex",
                ProductId = "TeSysIsland",
                ProductName = "TeSys island firmware",
                ProductVersionString = "1.2"
            });

            MatchingProduct match = Assert.Single(matches);
            Assert.Equal("JaldeMex", match.Product.ProductDescription.Publisher);
            Assert.Equal("http://127.0.0.1/island.zip", match.Product.ProductDescription.DownloadUrl);
            Assert.Equal(90, match.MatchingRatio); // all but the hardware revision
        }
    }
}

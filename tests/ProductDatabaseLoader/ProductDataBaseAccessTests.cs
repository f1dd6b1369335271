/*
 * Writes two temporary property files under a root key unique to the run and adds them to the
 * product database through separate ProductDataBaseAccess instances. A third instance then reads a
 * value and the subkeys back, removes one file's properties and checks that only that file's
 * property is gone. The finally block removes both files' properties and deletes the files even
 * when an assertion fails.
 */
using System;
using System.IO;
using ProductDatabaseAccess;
using Xunit;

namespace DriveDtm.Tests.ProductDatabaseLoader
{
    public class ProductDataBaseAccessTests
    {
        [Fact]
        public void PropertiesAddedFromFilesAreReadBackAndRemovingOneFileKeepsTheOther()
        {
            // A new Guid per run keeps these keys apart from any entries an earlier run left
            // behind.
            string root = @"Components\Dtms\Test" + Guid.NewGuid().ToString("N") + @"\Languages";
            string fileA = Path.GetTempFileName();
            string fileB = Path.GetTempFileName();
            // Lines are key=value, and the expected read-back shows that the value keeps
            // everything after the first '=', the markup's own '=' included.
            File.WriteAllText(fileA, "# file A\n" + root + @"\1033\Help=<FileItem fileName=""en.pdf"" />" + "\n");
            File.WriteAllText(fileB, root + @"\1036\Help=fr" + "\n");
            try
            {
                // Each file is added through its own instance and read through another, so the
                // entries have to outlive the instance that added them.
                new ProductDataBaseAccess().AddPropertiesFromFile(fileA);
                new ProductDataBaseAccess().AddPropertiesFromFile(fileB);

                ProductDataBaseAccess db = new ProductDataBaseAccess();
                string value = "";
                Assert.True(db.ReadPropertyValue(root + @"\1033\Help", ref value));
                Assert.Equal(@"<FileItem fileName=""en.pdf"" />", value);
                // Subkeys come back as full paths, one per language folder, with 1033 before 1036.
                Assert.Equal(new[] { root + @"\1033", root + @"\1036" }, db.GetSubPropertiesKeys(root));

                db.RemovePropertiesFromFile(fileB);
                Assert.False(db.ReadPropertyValue(root + @"\1036\Help", ref value));
                Assert.True(db.ReadPropertyValue(root + @"\1033\Help", ref value));
            }
            finally
            {
                // Both removals are repeated here so that an assertion failing before the removal
                // at 80 still leaves no entries in the database.
                new ProductDataBaseAccess().RemovePropertiesFromFile(fileA);
                new ProductDataBaseAccess().RemovePropertiesFromFile(fileB);
                File.Delete(fileA);
                File.Delete(fileB);
            }
        }
    }
}

// Stands in for Shell32.Folder (Microsoft Shell Controls and Automation COM interop), which Mono lacks.
// Only a .zip file seen as a folder is copied from (the one use, 061 ZipCatalog); it is unzipped with DotNetZip when its items are copied into another folder.
using Ionic.Zip;

namespace Shell32
{
    public class Folder
    {
        private readonly string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        public FolderItems Items()
        {
            return new FolderItems(path);
        }

        // vOptions are the shell's copy flags (no progress dialog, yes to all); the copy here shows nothing and overwrites.
        public void CopyHere(object vItem, object vOptions)
        {
            using (ZipFile zip = ZipFile.Read(((FolderItems)vItem).FolderPath))
            {
                zip.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
            }
        }
    }
}

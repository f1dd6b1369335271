// Stands in for Shell32.FolderItems (Microsoft Shell Controls and Automation COM interop), which Mono lacks:
// the items of a folder (or of a .zip file seen as a folder), handed to Folder.CopyHere.
namespace Shell32
{
    public class FolderItems
    {
        internal FolderItems(string folderPath)
        {
            FolderPath = folderPath;
        }

        internal string FolderPath { get; private set; }
    }
}

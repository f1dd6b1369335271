using Ionic.Zip;

namespace CommonTools.IO
{
    /// <summary>
    /// Unpacks the archives delivered with the application
    /// </summary>
    internal static class ArchiveManager
    {
        /// <summary>
        /// Extracts all the files of a zip archive into a folder
        /// </summary>
        /// <param name="archivePath">absolute path of the archive</param>
        /// <param name="destinationFolder">absolute path of the folder to extract to</param>
        public static void Unarchive(string archivePath, string destinationFolder)
        {
            using (ZipFile zipFile = ZipFile.Read(archivePath))
            {
                zipFile.ExtractAll(destinationFolder, ExtractExistingFileAction.OverwriteSilently);
            }
        }
    }
}

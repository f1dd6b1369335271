using DownloadBrick.SharedCode;

namespace JaldeMex.DownloadBrick {
    /// <summary>
    /// Helper class to get and check signatures of downloaded files
    /// To utilize this class in an other project just add the FileSigner.cs and the Files from the SharedCode folder or add a reference to the DownloadBrick assembly
    /// For logging inside this class Logger.cs is used, change the logger logics before using this class.
    /// </summary>
    public static class FileSigner {

        /// <summary>
        /// Checks if a file has it stored signature
        /// </summary>
        /// <param name="path">Full path of the file to check its signature</param>
        /// <param name="expectedSignature"> The Signature to be checked for</param>
        /// <returns>True if the signature of the given file matched the given Signature</returns>
        public static bool IsFileSignatureAsExpected(string path, string expectedSignature) {
            bool isSignatureCorrect = false;
            string fileSignature = GetSha256CheckSum(path);
            if (!string.IsNullOrEmpty(fileSignature)) {
                isSignatureCorrect = fileSignature.Equals(expectedSignature, System.StringComparison.InvariantCultureIgnoreCase);
                if (!isSignatureCorrect) {
                    Logger.Info("IsFileSignatureAsExpected: FileSignature do not match !");
                    Logger.Info("signature of local file: " + fileSignature);
                    Logger.Info("expectedSignature: " + expectedSignature);
                }
            }
            return isSignatureCorrect;
        }

        /// <summary>
        /// Returns the Sha256-checksum of the file at the given path
        /// </summary>
        /// <param name="filePath">The path to the file to hash</param>
        /// <returns>Hash value of the file</returns>
        public static string GetSha256CheckSum(string filePath) {
            string hashAsString = null;

            try {
                hashAsString = GenerateSha256FromFile.GenerateSha256(filePath);
            }
            catch (System.Exception e) {
                Logger.Error("GetSha256CheckSum: exception caught: " + e.Message);
            }
            return hashAsString;
        }
    }

}

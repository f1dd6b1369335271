/*
 * Shared string constants: a signature file extension and two host names.
 */
namespace JaldeMex.DownloadBrick {

    public static class Constants {

        public const string SignatureExtension = ".signature";
        public const string SesuProductionHost = "www.update.example";
        public const string SesuCloudFrontHost = "www.cdnupdate.example"; 
   }
}

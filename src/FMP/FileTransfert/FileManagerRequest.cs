namespace FMP.FileTransfert
{
    /// <summary>
    /// Interface of the entire File Manager request.
    /// </summary>
    public interface IFileManagerRequest
    {
        /// <summary>
        /// Gets the request type.
        /// </summary>
        FileManagerRequest RequestType
        {
            get;
        }

        /// <summary>
        /// Encapsulates the specified frame to encapsulate in a FMP header.
        /// </summary>
        /// <param name="frameToEncapsulate">The frame to encapsulate.</param>
        /// <returns>The encapsulated frame.</returns>
        byte[] EncapsulateInParentHeaderFrame( byte[] frameToEncapsulate );
    }
    /// <summary>
    /// The enumerate for the different FileManager request.
    /// </summary>
    public enum FileManagerRequest
    {
        None = 0,
        FMPNegotiate = 1,
        OpenFile = 2,
        OpenDirectory = 3,
        CloseFile = 4,
        CloseDirectory = 5,
        ReadFile = 6,
        WriteFile = 7,
        UploadFile = 8,
        DownloadFile = 9,
        DeleteFile = 10
    }


}

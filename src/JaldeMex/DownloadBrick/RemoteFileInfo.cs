using System;

namespace JaldeMex.DownloadBrick {

    /// <summary>
    /// Contains information about a remote file, e.g.: last modified-datetime and file size
    /// </summary>
    public class RemoteFileInfo {

        /// <summary>
        /// False if remote file could not be fetched
        /// </summary>
        public bool IsValid { get; internal set; }

        /// <summary>
        /// Length in bytes of the remote file
        /// </summary>
        public Int64 Length { get; internal set; }

        /// <summary>
        /// Timestamp of remote file
        /// </summary>
        public DateTime LastModified { get; internal set; }
               
        /// <summary>
        /// Possible exception if this object is not valid
        /// </summary>
        public Exception ExceptionCaughtDuringLastRetrieval {get; internal set;}
        public RemoteFileInfo() {
            IsValid = false;
            Length = -1;
            LastModified = DateTime.MinValue;
            ExceptionCaughtDuringLastRetrieval = null;
        }
    }
}

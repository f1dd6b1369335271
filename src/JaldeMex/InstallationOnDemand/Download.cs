using System;
using System.Threading;
using JaldeMex.DownloadBrick;

namespace JaldeMex.InstallationOnDemand
{
    // We do not differ two error cases:
    // a) the target folder is not user-writeable eg as "C:\Program Files\..."
    // b) the source file is not available eg as "http://host.example/file.zip"
    internal class Download
    {
        public event EventHandler<EventArgs> DownloadFinished;
        public event EventHandler<EventArgs> DownloadProgress;

        private DownloadChannel _downloadChannel;
        private Timer _timer;

        public bool StartDownload (Uri sourceUri, string destinationFolder, uint timeout)
        {
            if (timeout != 0)
            {
                _timer = new Timer(Timeout_Elapsed, null, timeout, 0);
            }
             
            _downloadChannel = new DownloadChannel();
            _downloadChannel.ProgressEvent += DownloadChannel_ProgressEvent;
            _downloadChannel.FinishedEvent += DownloadChannel_FinishedEvent;
            _downloadChannel.HowToReactOnExistingFile = ReactOnExistingFileMode.OverwriteDiscardingCheckAgainstServer;
            _downloadChannel.MustCheckSignatureAfterDownload = _downloadChannel.IsUriOnSesuProductionHost(sourceUri);

            try
            {
                _downloadChannel.StartDownload(sourceUri, destinationFolder);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Is called after a specific time elapsed
        /// </summary>
        /// <param name="state"></param>
        private void Timeout_Elapsed(object state)
        {
            _downloadChannel.StopDownloadAsap();
        }
        
        /// <summary>
        ///  Event handling on finishing the download 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eArgs"></param>
        private void DownloadChannel_FinishedEvent(object sender, EventArgs eArgs)
        {
            _timer?.Dispose();
            if (DownloadFinished != null)
            {
                DownloadFinished.Invoke(sender, eArgs);
            }
        }

        /// <summary>
        /// Event handling on progress event of downloadChannel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eArgs"></param>
        private void DownloadChannel_ProgressEvent(object sender, EventArgs eArgs)
        {
            if (DownloadProgress != null)
            {
                DownloadProgress.Invoke(sender, eArgs);
            }
        }
    }
}

/*
 * Downloads one file at a time from an absolute URI into a destination directory on a
 * BackgroundWorker. HTTP downloads go through a ".partial" file and can resume from it, while file
 * URIs are copied directly to the destination. StartDownload checks the input, resets the result
 * properties and starts HandlerPerformDownload. That handler asks ExistingLocalFileChecker whether
 * the local copy can be kept, then transfers the file, retries after a suspend/resume, and
 * optionally checks the signature. ProgressEvent and FinishedEvent are raised on the worker
 * thread, and callers read the public properties for sizes, rate, readiness and the first recorded
 * exception.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Win32;
using JaldeMex.SesuBrick;

namespace JaldeMex.DownloadBrick
{
    /// <summary>
    /// One instance keeps a single BackgroundWorker, created on the first StartDownload and reused
    /// afterwards, so a channel runs at most one download at a time. Its public result properties
    /// describe only the latest download and are reset when the next one starts.
    /// </summary>
    public class DownloadChannel
    {
        /// <summary>
        /// Minimum number of milliseconds between two progress events raised from the read loop; 0
        /// raises one after every chunk. The constructor sets it to 50.
        /// </summary>
        public int MinWaitTimeBetweenProgressEvents { get; set; }

        /// <summary>
        /// value in milliseconds -> -1 means: infinite timeout
        /// </summary>
        public int NetworkReadTimeout { get; set; }
        /// <summary>
        /// When true, a download whose ".signature" companion is missing on the server fails before
        /// any data is transferred, and the finished file is compared against that signature.
        /// StartDownload rejects false for the production hosts.
        /// </summary>
        public bool MustCheckSignatureAfterDownload { get; set; }
        /// <summary>
        /// Used only by ExistingLocalFileChecker.MustFileBeDownloaded, and only when the
        /// destination file already exists, to decide whether that file can be kept.
        /// </summary>
        public ReactOnExistingFileMode HowToReactOnExistingFile { get; set; }

        /// <summary>
        /// if not null, this one will be used when sending a webrequest to the server containing the file to download
        /// </summary>
        public NetworkCredential NetworkCredentialToUse { get; set; }

        /// <summary>
        /// Set by StartDownload only after the URI has passed validation, so after a rejected call
        /// it still holds the previous download's URI.
        /// </summary>
        public Uri DownloadUri { get; private set; }
        /// <summary>
        /// The destination directory combined with the last segment of the URI's local path; for
        /// example, a local path of /dir/app.zip and directory D give D\app.zip.
        /// </summary>
        public string DestinationFilePath { get; private set; }

        /// <summary>
        /// -1 means unknown. The value comes from the remote info, the HTTP Content-Length or the
        /// source file's length.
        /// </summary>
        public long TotalFileSizeInBytes { get; private set; }
        /// <summary>
        /// Starts at the resume offset, or at 0, and grows by each chunk written, so together with
        /// TotalFileSizeInBytes it gives the progress.
        /// </summary>
        public long DownloadedFileSizeInBytes { get; private set; }

        /// <summary>
        /// The Last-Modified value of the HTTP response, or the source file's last write time for a
        /// file URI. It is stamped onto the local file as its last write time.
        /// </summary>
        public DateTime LastModifiedOnServer { get; private set; }

        /// <summary>
        /// True only when the existing local file was kept, or the new file is in place and, if
        /// required, its signature matched.
        /// </summary>
        public bool IsLocalFileReadyToUse { get; private set; }
        /// <summary>
        /// True once a size and modification time were obtained, from the existence check, the HTTP
        /// response or the source file.
        /// </summary>
        public bool IsRemoteInfoValid { get; private set; }

        private Exception _exceptionCaughtDuringLastDownload;
        /// <summary>
        /// The setter stores only the first exception and ignores later assignments while one is
        /// held, so the root cause survives follow-up failures. Code that must clear it, such as
        /// the reset and the retry loop, writes the backing field directly.
        /// </summary>
        public Exception ExceptionCaughtDuringLastDownload
        {
            get { return _exceptionCaughtDuringLastDownload; }
            private set
            {
                if (_exceptionCaughtDuringLastDownload == null)
                {
                    _exceptionCaughtDuringLastDownload = value;
                }
            }
        }

        /// <summary>
        /// between 0.00 and (ever-changing) e.g. 200 -> in MBit / s
        /// </summary>
        public double DownloadRate { get; private set; }


        /// <summary>
        /// Restores the "nothing known yet" state: sizes -1, modification time MinValue, both flags
        /// false, no exception and rate 0. The exception field is cleared directly because the
        /// property setter would not replace a stored exception.
        /// </summary>
        private void ResetPropertiesBeforeNextDownload()
        {
            TotalFileSizeInBytes = DownloadedFileSizeInBytes = -1;
            LastModifiedOnServer = DateTime.MinValue;

            IsLocalFileReadyToUse = false;
            IsRemoteInfoValid = false;
            _exceptionCaughtDuringLastDownload = null;
            DownloadRate = 0;
        }

        /// <summary>
        /// Used both as the size of the read buffer and as the file stream buffer when a new output
        /// file is created. The setter throws an ArgumentException for zero or negative values.
        /// </summary>
        private int _bufferSize = 16384;
        public int BufferSize
        {
            get { return _bufferSize; }
            set
            {
                if (value > 0)
                {
                    _bufferSize = value;
                    return;
                }
                else
                {
                    throw new ArgumentException("buffersize must be > 0");
                }
            }
        }

        /// <summary>
        /// Read by the read loop after each chunk and by the retry decision, and cleared by
        /// StartDownload. Stopping an HTTP download leaves the ".partial" file in place, so a later
        /// download can resume from it.
        /// </summary>
        private bool _stopDownload;
        public void StopDownloadAsap()
        {
            Logger.Info("StopDownloadAsap was called for uri " + DownloadUri);
            _stopDownload = true;
        }

        /// <summary>
        /// Defaults: the signature is checked, an existing file is replaced only on a signature
        /// mismatch, progress events come at most every 50 ms, and no explicit read timeout is set.
        /// </summary>
        public DownloadChannel()
        {
            ResetPropertiesBeforeNextDownload();
            MustCheckSignatureAfterDownload = true;
            HowToReactOnExistingFile = ReactOnExistingFileMode.OverrideOnSignatureConflict;
            MinWaitTimeBetweenProgressEvents = 50;
            NetworkReadTimeout = -1;

            RemoteFileExplorer.EnableTls12();
        }

        /// <summary>
        /// Appended to the destination path to name the file that receives data during an HTTP
        /// download. That file is renamed to the destination only after the transfer ends without
        /// error or stop.
        /// </summary>
        public const string PartialSuffix = ".partial";

        private BackgroundWorker _worker;

        /// <summary>
        /// Returns false when no download was ever started, because the worker is created lazily.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                bool isBusy = false;

                if (_worker != null)
                {
                    isBusy = _worker.IsBusy;
                }

                return isBusy;
            }
        }
        
        /// <summary>
        /// Returns once the worker reports busy, or after about 10 seconds of waiting; the outcome
        /// arrives through FinishedEvent and the properties. Validation errors are not thrown to
        /// the caller but stored in ExceptionCaughtDuringLastDownload, and in that case the worker
        /// is not started.
        /// </summary>
        public void StartDownload(Uri uri, string destinationDirectory)
        {
            // A second call while busy is only logged. The running download's properties stay
            // intact because the reset below comes after this check.
            if (IsBusy)
            {
                Logger.Error("StartDownload: " + new DownloadAlreadyRunningException().Message);
                return;
            }

            _stopDownload = false;
            ResetPropertiesBeforeNextDownload();

            // The handler is attached only when the worker is created, so reusing the channel
            // never runs the download handler twice per start.
            if (_worker == null)
            {
                _worker = new BackgroundWorker();

                _worker.DoWork += HandlerPerformDownload;
            }

            try
            {
                if (_worker.IsBusy)
                {
                    throw new DownloadAlreadyRunningException();
                }

                // Relative URIs are rejected here; a null uri fails on this line with an exception
                // that is caught and recorded like the others.
                if (!uri.IsAbsoluteUri)
                {
                    throw new ArgumentException("StartDownload only supports absolute Uris, this is not the case for '" + uri.ToString() + "'");
                }

                // Tested after the absolute-URI check because reading the host of a relative URI
                // throws.
                if (IsUriOnSesuProductionHostUnSafe(uri) && !MustCheckSignatureAfterDownload)
                {
                    throw new SignatureMustBeCheckedOnSesuProductionServer();
                }

                DownloadUri = uri;
                string filename = Path.GetFileName(uri.LocalPath);
                DestinationFilePath = Path.Combine(destinationDirectory, filename);

                // The destination directory is created on demand, so later file creation inside
                // the worker does not fail for a missing folder.
                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }
            }
            catch (Exception e)
            {
                Logger.Error("StartDownload: exception caught: " + e.Message);

                if (e.InnerException != null)
                {
                    Logger.Error("StartDownload: inner exception caught: " + e.InnerException.Message);
                }

                // The reset above cleared the field, so this stores the validation error as the
                // first exception of this download.
                ExceptionCaughtDuringLastDownload = e;
            }

            // if the Uri parameters or the setup above led to an exception -> the download must not be started
            if (ExceptionCaughtDuringLastDownload == null)
            {
                _worker.RunWorkerAsync();

                // wait a maximum of 10 seconds until the worker reports to be busy
                for (int retryCount = 0; retryCount < (10 * 100); retryCount++)
                {
                    if (IsBusy)
                    {
                        break;
                    }

                    if (ExceptionCaughtDuringLastDownload != null) // the worker already failed, no need to wait any longer
                    {
                        return;
                    }

                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Removes the partial file left by an interrupted HTTP download, so the next download
        /// starts from byte 0. It returns false when no destination is known yet, when no partial
        /// file exists, or when deleting failed; a failure is only logged.
        /// </summary>
        public bool DeletePartialFile()
        {
            bool couldDeletePartialFile = false;

            if (!string.IsNullOrEmpty(DestinationFilePath))
            {
                try
                {
                    string partialFilePath = DestinationFilePath + DownloadChannel.PartialSuffix;

                    if (File.Exists(partialFilePath))
                    {
                        File.Delete(partialFilePath);
                        DownloadedFileSizeInBytes = 0;
                        couldDeletePartialFile = true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("exception caught in DeletePartialFile: " + e.Message);
                }
            }

            return couldDeletePartialFile;
        }

        /// <summary>
        /// This method is started in a separate thread by StartDownload; if the existing local file must be replaced
        /// it will:
        /// - download the ~new~ file (if that one fails the result is false and property ExceptionCaughtDuringLastDownload is set)
        /// - check signature (if MustCheckSignatureAfterDownload is true -> if checked and signature is not correct: this leads to the result being false and the property ExceptionCaughtDuringLastDownload being set)
        /// </summary>
        private void HandlerPerformDownload(object sender, DoWorkEventArgs e)
        {
            Logger.Debug("HandlerPerformDownload started, DownloadUri=" + DownloadUri);

            // Counts retries after a suspend/resume. The do-while below runs with counts 0 to 10,
            // so there are at most 11 download attempts.
            int retryCount = 0;
            IsLocalFileReadyToUse = false;

            // PowerModeWatcher must be initialized -> Event PowerModeChanged must register -> later: ShouldRetryAfterHibernate can be used
            PowerModeWatcher.Initialize();

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            RemoteFileInfo remoteInfo;
            // In the default signature mode remoteInfo stays null, because only the size-and-time
            // mode fetches remote info; DoTheDownload then fills in size and time. A failing
            // existence check is logged by the checker and answered with "download".
            bool mustFileBeDownloaded = ExistingLocalFileChecker.MustFileBeDownloaded(DownloadUri, DestinationFilePath, HowToReactOnExistingFile, out remoteInfo, NetworkCredentialToUse);
            if (remoteInfo != null && remoteInfo.IsValid)
            {
                LastModifiedOnServer = remoteInfo.LastModified;
                TotalFileSizeInBytes = remoteInfo.Length;
                IsRemoteInfoValid = true;
            }

            stopWatch.Stop();
            string usedSeconds = (stopWatch.ElapsedMilliseconds / 1000.0).ToString(format: "0.000s");
            Logger.Info("HandlerPerformDownload: MustFileBeDownloaded returned " + mustFileBeDownloaded + ", usedSeconds=" + usedSeconds);

            if (!mustFileBeDownloaded)
            {
                // A kept file needs no transfer and no further signature check here, since the
                // checker already accepted it under the chosen mode.
                IsLocalFileReadyToUse = true;
            }
            else if (DownloadUri.IsFile) // this means network drive or a real local path
            {
                // File URIs are copied without a signature check and without hibernate retries;
                // CopyFile writes straight to the destination path.
                IsLocalFileReadyToUse = CopyFile();
            }
            else
            {
                Exception exceptionFromSignatureExistsOnServer;
                // A missing signature is detected before any transfer, so no bytes are downloaded
                // for a file that could never pass the later check.
                if (MustCheckSignatureAfterDownload && !ExistingLocalFileChecker.SignatureExistsOnServer(DownloadUri, out exceptionFromSignatureExistsOnServer, NetworkCredentialToUse))
                {
                    // A failure whose message contains "404" counts as "no signature file". Any
                    // other failure, such as a server error, is kept as it is so the real cause is
                    // reported.
                    if (exceptionFromSignatureExistsOnServer != null && !exceptionFromSignatureExistsOnServer.Message.Contains("404"))
                    {
                        ExceptionCaughtDuringLastDownload = exceptionFromSignatureExistsOnServer; // this can happen when the server has problems, but no generic 404 (not found)
                    }
                    else
                    {
                        ExceptionCaughtDuringLastDownload = new SignatureDoesNotExistOnTheServer(DownloadUri);
                    }
                    retryCount = 10000; // cancels further retries with DoTheDownload
                }
                else
                {
                    do // this loop will try to download a file multiple times if network errors occur
                    {
                        // Each pass is one complete DoTheDownload call. A pass that failed
                        // mid-transfer leaves its ".partial" file, so the next pass resumes from
                        // that offset.
                        bool downloadSucceeded = DoTheDownload();

                        if (downloadSucceeded)
                        {

                            if (MustCheckSignatureAfterDownload)
                            {
                                Logger.Info("HandlerPerformDownload: checking signature after the download");
                                // A failed signature check leaves IsLocalFileReadyToUse false and
                                // ends the loop without another attempt.
                                IsLocalFileReadyToUse = IsSignatureCorrect();
                            }
                            else
                            {
                                Logger.Info("HandlerPerformDownload: no signature check performed, because MustCheckSignatureAfterDownload was " + MustCheckSignatureAfterDownload);
                                IsLocalFileReadyToUse = true;
                            }
                            break;
                        }
                        else
                        {
                            // Only a failure that coincides with a recent suspend is retried.
                            // Ordinary network errors and a requested stop end the loop with the
                            // error already recorded.
                            if (!_stopDownload && ShouldRetryAfterHibernate())
                            {
                                Logger.Info(string.Format("HandlerPerformDownload: hibernate detected, retryCount={0}, now repeating download of {1}", retryCount, DownloadUri));
                                ++retryCount;
                                // Cleared directly so the next attempt can record its own first
                                // exception; the setter would keep the old one.
                                _exceptionCaughtDuringLastDownload = null;
                            }
                            else
                            {
                                break;
                            }
                        }
                    } while (retryCount <= 10);
                }
            }

            // Raised on the worker thread after the outcome properties are set; subscribers read
            // IsLocalFileReadyToUse and ExceptionCaughtDuringLastDownload to tell success from
            // failure.
            FireFinishedEvent();
        }

        /// <summary>
        /// checks if maybe there was a Hibernate (Suspend) and Resume, if yes
        /// -> waits max. 300 * 100 milliseconds for a Resume event
        /// 
        /// The DateTime.Now check was introduced for the following scenario: Hibernate Start, Resume, Exception in the DoTheDownload method is generated and detected in HandlerPerformDownload.
        /// Normally the retry code if ShouldRetryAfterHibernate returns true must prevent this scenario -> so we generate a log output...
        /// Note that setting a higher number for retryCount will not help, because it is normally not changed before the exception arises
        /// </summary>
        private bool ShouldRetryAfterHibernate()
        {
            // Returns true only if a suspend is current or a suspend/resume happened within the
            // last 90 seconds, and the power mode leaves Suspend during the wait. In the worst
            // case it blocks for 2 s plus 300 × 100 ms, about 32 seconds, before answering false.
            bool retry = false;

            // if PowerMode was suspend OR there was a suspend/resume within the last 90 seconds
            if ((PowerModeWatcher.LastTransmittedPowerMode == PowerModes.Suspend) || ((DateTime.Now - PowerModeWatcher.LastSuspendOrResumeTime).TotalSeconds < 90))
            {
                // give the system some time to call the power state change event handlers
                Logger.Info("ShouldRetryAfterHibernate: there was recently a Hibernate -> waiting max. 300*100ms for Resume");
                Thread.Sleep(2000);

                for (int i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);

                    // After a resume has already happened, this is true on the first pass, so a
                    // recent resume costs about 2.1 seconds before the retry.
                    if (PowerModeWatcher.LastTransmittedPowerMode != PowerModes.Suspend)
                    {
                        Logger.Info("ShouldRetryAfterHibernate: LastTransmittedPowerMode now = " + PowerModeWatcher.LastTransmittedPowerMode);
                        retry = true;
                        break;
                    }
                }
            }

            return retry;
        }

        private bool IsSignatureCorrect()
        {
            // Starts as true; any exception, including the deliberate one below, turns the result
            // false and is recorded as the download's exception.
            bool correct = true;

            try
            {
                if (!ExistingLocalFileChecker.IsLocalSignatureCorrect(DownloadUri, DestinationFilePath, NetworkCredentialToUse))
                {
                    // The file with the mismatching signature is deleted unless the shared setting
                    // says to keep it; the exception below is thrown in both cases.
                    bool keepFilesWithBadSignature = JaldeMex.SesuBrick.SharedBrickHelpers.KeepFilesWithBadSignature();
                    bool mustDeleteFile = !keepFilesWithBadSignature;
                    Logger.Error("IsSignatureCorrect: signature is not ok, mustDeleteFile=" + mustDeleteFile);
                    if (mustDeleteFile)
                    {
                        File.Delete(DestinationFilePath);
                    }

                    // Thrown only to reach the catch below, which records it and returns false.
                    throw new DownloadedFileHasWrongSignatureException();
                }
            }
            catch (Exception e)
            {
                Logger.Error("IsSignatureCorrect: exception caught when checking the signature: " + e.ToString());
                ExceptionCaughtDuringLastDownload = e;

                correct = false;
            }

            return correct;
        }

        /// <summary>
        /// downloads a file from the remote Uri
        /// </summary>
        /// <returns>true if the local files was saved successfully, false in all other cases</returns>
        private bool DoTheDownload()
        {
            Logger.Debug("DoTheDownload started, DownloadUri=" + DownloadUri);

            // success means transferred and renamed; downloadSucceeded only means the transfer
            // ended without exception or stop.
            bool success = false;

            Stopwatch stopWatch = new Stopwatch();
            FileStream outputFileStream = null;
            string partialPath = DestinationFilePath + PartialSuffix;
            WebResponse response = null;
            bool downloadSucceeded = false;
            try
            {
                stopWatch.Start();

                // -1 marks "no partial file"; otherwise the partial file's length is the byte
                // offset to resume from.
                long startOffset = -1;
                if (File.Exists(partialPath))
                {
                    startOffset = new FileInfo(partialPath).Length;
                }

                // This first request is a plain GET used to learn the length and Last-Modified;
                // its body is streamed only when no resume follows. For a non-HTTP URI the cast
                // throws, and the exception is recorded below.
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(DownloadUri);
                Logger.Debug("DoTheDownload after Create WebRequest, timeout = " + req.Timeout);

                if (NetworkCredentialToUse != null)
                {
                    Logger.Debug("DoTheDownload with NetworkCredential, UserName=" + NetworkCredentialToUse.UserName);
                    req.Credentials = NetworkCredentialToUse;
                }

                response = req.GetResponse();
                Logger.Info("DoTheDownload after GetResponse, response.ContentLength = " + response.ContentLength);

                // a file of size 0 is allowed! response.ContentLength can lead to -1 in this case
                if (response.ContentLength < 0)
                {
                    // A response with a length below 0 is refused, because the resume and
                    // completeness decisions below compare against TotalFileSizeInBytes.
                    throw new NegativeContentLengthException(response.ContentLength);
                }

                // IsFromCache.html member -> note that IsFromCache is wrong if the ~old~ file will be downloaded -> in such a case IsFromCache is false, but the ~old~ file will be returned!
                HttpWebResponse httpResponse = response as HttpWebResponse;
                // Only an HttpWebResponse provides Last-Modified; any other response aborts the
                // attempt with NoHttpWebResponse.
                if (httpResponse != null)
                {
                    LastModifiedOnServer = httpResponse.LastModified;

                    DateTime utc = LastModifiedOnServer.ToUniversalTime();
                    DateTimeKind kind = LastModifiedOnServer.Kind; // this will always deliver 'Local', just for info
                    bool isCached = response.IsFromCache;
                    Logger.Debug(string.Format("DoTheDownload: utc={0}, kind={1}, isCached={2}", utc, kind, isCached));
                }
                else
                {
                    throw new NoHttpWebResponse();
                }

                // The remote length replaces any value from the existence check, so the checks
                // below use the size of the file actually being served.
                TotalFileSizeInBytes = response.ContentLength;
                IsRemoteInfoValid = true;

                // startOffset -1 -> download from scratch; startOffset == file.Length -> file already complete; startOffset > file.Length is impossible and means a broken partial file that must be removed
                long maxAllowedStartOffset = Int64.MaxValue;
                maxAllowedStartOffset = Int32.MaxValue; // .net 3.5 cannot stand > 2GB files 
                // For example, a 12,000-byte partial file with a 10,000-byte response is deleted
                // and the download restarts from scratch. A partial file longer than
                // Int32.MaxValue is also dropped, since the range offset below is passed as an
                // int.
                if ((startOffset > TotalFileSizeInBytes) || (startOffset > maxAllowedStartOffset))
                {
                    Logger.Info(string.Format("DoTheDownload: startOffset={0} is too big,  TotalFileSizeInBytes={1}, maxAllowedStartOffset={2}", startOffset, TotalFileSizeInBytes, maxAllowedStartOffset));
                    Logger.Info("DoTheDownload: therefore deleting partial file " + partialPath);
                    File.Delete(partialPath);
                    startOffset = -1;
                }

                // 0 < startOffset < file.Length -> resume
                if (startOffset > 0 && startOffset < TotalFileSizeInBytes)
                {
                    Logger.Info("DoTheDownload: partial file exists, startOffset is " + startOffset);

                    // The first response is closed and a second request sends a Range header from
                    // startOffset. For example, 4,000 of 10,000 bytes on disk requests everything
                    // from byte 4,000 and counts those bytes as downloaded.
                    response.Close();
                    req = (HttpWebRequest)WebRequest.Create(DownloadUri);
                    Logger.Debug("DoTheDownload after 2nd Create WebRequest");

                    if (NetworkCredentialToUse != null)
                    {
                        Logger.Debug("DoTheDownload: NetworkCredential is used, UserName=" + NetworkCredentialToUse.UserName);
                        req.Credentials = NetworkCredentialToUse;
                    }

                    req.AddRange((int)startOffset);
                    response = req.GetResponse();
                    Logger.Debug("DoTheDownload after 2nd GetResponse");
                    DownloadedFileSizeInBytes = startOffset;
                    // Only status 206 means the body starts at the offset. With any other status
                    // the body is the whole file, so the partial file is deleted and rewritten
                    // from byte 0 through the -1 offset.
                    if (((HttpWebResponse)response).StatusCode != HttpStatusCode.PartialContent)
                    {
                        Logger.Info("DoTheDownload: range was not honoured by the server, downloading from scratch");
                        File.Delete(partialPath);
                        startOffset = -1;
                        DownloadedFileSizeInBytes = 0;
                    }
                }
                // partial file already complete
                else if (startOffset > 0 && startOffset == TotalFileSizeInBytes)
                {
                    // A partial file of exactly the full size needs no transfer and is renamed
                    // below as it is.
                    DownloadedFileSizeInBytes = startOffset;
                }
                // start from scratch
                else
                {
                    // Covers both a missing partial file (-1) and an empty one (0); an empty one
                    // is appended to from its start.
                    DownloadedFileSizeInBytes = 0;
                }

                // The first progress event already reports the resume offset, before any new bytes
                // arrive.
                FireProgressEvent();

                // With startOffset equal to the total, nothing is read. -1 is below any
                // non-negative total, so a fresh download reads even a 0-byte body and creates an
                // empty file.
                if (!_stopDownload && startOffset < TotalFileSizeInBytes)
                {
                    WriteFromNetworkToFile(partialPath, response, startOffset, out outputFileStream);
                }

                // A stop leaves downloadSucceeded false, so the partial file is not renamed and
                // stays available for resuming.
                downloadSucceeded = (!_stopDownload);
            }
            catch (Exception e)
            {
                Logger.Error("DoTheDownload: exception caught: " + e.Message);
                if (e.InnerException != null)
                {
                    Logger.Error("DoTheDownload: inner exception caught: " + e.InnerException.Message);
                }

                if ((response != null) && (response as HttpWebResponse) != null)
                {
                    Logger.Info("DoTheDownload: response.StatusCode: " + (response as HttpWebResponse).StatusCode);
                }

                ExceptionCaughtDuringLastDownload = e;
            }
            // Runs after success and failure alike. The file stream comes back through the out
            // parameter, so it can be closed here even when writing threw.
            CloseStreams(outputFileStream, response);

            if (downloadSucceeded)
            {
                // Renaming happens only after the streams are closed, because the open partial
                // file could not be moved.
                success = RenamePartialFile(partialPath);
            }

            stopWatch.Stop();
            string totalSeconds = (stopWatch.ElapsedMilliseconds / 1000.0).ToString(format: "0.000s");
            Logger.Info("DoTheDownload ended after " + totalSeconds + ", downloadSucceeded=" + downloadSucceeded + ", result=" + success +
                ",  DownloadUri=" + DownloadUri);

            return success;
        }
        
        /// <summary>
        /// Copies the response body chunk by chunk into partialPath, updating
        /// DownloadedFileSizeInBytes, DownloadRate and the progress events. The file stream is
        /// handed out before reading starts and is left open for the caller to close.
        /// </summary>
        private void WriteFromNetworkToFile(string partialPath, WebResponse response, long startOffset, out FileStream outputFileStream)
        {
            outputFileStream = null;

            // Any existing destination file is removed before new data arrives. For CopyFile,
            // partialPath is the destination itself, so this deletes the old copy before it is
            // recreated.
            if (File.Exists(DestinationFilePath))
            {
                Logger.Info("WriteFromNetworkToFile: destination file already exists and is deleted now: " + DestinationFilePath);
                File.Delete(DestinationFilePath);
            }

            // An offset of 0 or more appends to the existing partial file; 0 means the file is
            // empty. -1 creates the file or truncates it.
            if (startOffset >= 0)
            {
                outputFileStream = File.Open(partialPath, FileMode.Append);
            }
            else
            {
                outputFileStream = File.Create(partialPath, BufferSize);
            }

            // blocks until a response is received or timeout!
            using (Stream networkInputStream = response.GetResponseStream())
            {
                if (networkInputStream.CanTimeout)
                {
                    Logger.Debug("network stream read timeout is " + networkInputStream.ReadTimeout);

                    if (NetworkReadTimeout > 0)
                    {
                        networkInputStream.ReadTimeout = NetworkReadTimeout;
                    }
                }

                byte[] buffer = new byte[BufferSize];
                int bytesRead;
                // The stopwatch runs only around Read calls, so the rate reflects network time,
                // not file writes.
                Stopwatch stopWatch = new Stopwatch();
                DateTime lastProgressTime = DateTime.MinValue;

                long totalBytes = 0;
                do
                {
                    stopWatch.Start();
                    // Read returns 0 at the end of the body, which ends the loop after a harmless
                    // zero-length write.
                    bytesRead = networkInputStream.Read(buffer, 0, BufferSize);
                    stopWatch.Stop();

                    outputFileStream.Write(buffer, 0, bytesRead);

                    DownloadedFileSizeInBytes += bytesRead;

                    totalBytes += bytesRead;
                    if (stopWatch.ElapsedMilliseconds > 0)
                    {
                        // For example, 1,000,000 bytes read in 800 ms of read time give 8,000,000
                        // / 800,000 = 10 Mbit/s; the count covers only this call's bytes, not the
                        // resume offset.
                        DownloadRate = (totalBytes * 8) / (stopWatch.ElapsedMilliseconds * 1000 * 1.0); // totalBytes -> MBit   ,   ElapsedMilliseconds -> seconds
                    }

                    // lastProgressTime starts at MinValue, so the first chunk always raises an
                    // event. Later chunks raise one only after more than the minimum wait, so the
                    // final chunk may pass without its own event.
                    if (MinWaitTimeBetweenProgressEvents == 0 || (DateTime.Now - lastProgressTime).TotalMilliseconds > MinWaitTimeBetweenProgressEvents)
                    {
                        lastProgressTime = DateTime.Now;
                        FireProgressEvent();
                    }
                } while (bytesRead > 0 && !_stopDownload);
            }
        }

        /// <summary>
        /// Each close has its own try, so a failing file close still closes the response; errors
        /// are only logged.
        /// </summary>
        private static void CloseStreams(FileStream outputFileStream, WebResponse response)
        {
            try
            {
                if (outputFileStream != null)
                {
                    outputFileStream.Close();
                }
            }
            catch (Exception e)
            {
                Logger.Error("CloseStreams: exception caught when closing the file stream: " + e.Message);
            }

            try
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            catch (Exception e)
            {
                Logger.Error("CloseStreams: exception caught when closing the response: " + e.Message);
            }
        }

        /// <summary>
        /// Replaces any existing destination with the partial file and stamps the server's
        /// Last-Modified as its last write time. The size-and-time check later compares this time
        /// with the remote value. A failure is recorded and yields false.
        /// </summary>
        private bool RenamePartialFile(string partialPath)
        {
            bool renamed = false;

            try
            {
                if (File.Exists(DestinationFilePath))
                {
                    File.Delete(DestinationFilePath);
                }

                File.Move(partialPath, DestinationFilePath);
                File.SetLastWriteTime(DestinationFilePath, LastModifiedOnServer);
                renamed = true;
            }
            catch (Exception e)
            {
                Logger.Error("RenamePartialFile: exception caught: " + e.Message);
                ExceptionCaughtDuringLastDownload = e;
            }

            return renamed;
        }

        public event EventHandler ProgressEvent;
        /// <summary>
        /// Handlers run synchronously on the download thread, so a slow handler slows the read
        /// loop.
        /// </summary>
        private void FireProgressEvent()
        {
            if (ProgressEvent != null)
            {
                ProgressEvent(this, EventArgs.Empty);
            }
        }

        public event EventHandler FinishedEvent;
        /// <summary>
        /// Raised once at the end of HandlerPerformDownload, on the worker thread, with no result
        /// in the event arguments.
        /// </summary>
        private void FireFinishedEvent()
        {
            if (FinishedEvent != null)
            {
                FinishedEvent(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Compares the host case-insensitively with two fixed production host names. Reading Host
        /// throws for a relative URI, and derived classes can override the test.
        /// </summary>
        protected virtual bool IsUriOnSesuProductionHostUnSafe(Uri uri)
        {
            string host = uri.Host;
            return host.Equals("www.update.vendor.example", StringComparison.OrdinalIgnoreCase) || host.Equals("www.seupdate.vendor.example", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs the same test, but any exception is logged and answered with false.
        /// </summary>
        public bool IsUriOnSesuProductionHost(Uri uri)
        {
            bool isIt = false;

            try
            {
                isIt = IsUriOnSesuProductionHostUnSafe(uri);
            }
            catch (Exception e)
            {
                Logger.Error("IsUriOnSesuProductionHost: exception caught" + e.ToString());
            }

            return isIt;
        }

        /// <summary>
        /// copies a file from the remote Uri to the local destinationFilePath.
        /// Uri can be a network drive or a real local file path
        /// </summary>
        /// <returns>true if the file was copied successfully, false in all other cases</returns>
        private bool CopyFile()
        {
            bool success = false;

            Logger.Debug("CopyFile started, DownloadUri=" + DownloadUri);

            Stopwatch stopWatch = new Stopwatch();
            FileStream outputFileStream = null;
            WebResponse response = null;
            try
            {
                stopWatch.Start();

                // Size and time come straight from the file system, so no remote info request is
                // needed for file URIs.
                FileInfo sourceInfo = new FileInfo(DownloadUri.LocalPath);
                LastModifiedOnServer = sourceInfo.LastWriteTime;
                TotalFileSizeInBytes = sourceInfo.Length;
                IsRemoteInfoValid = true;

                DownloadedFileSizeInBytes = 0;


                // A file URI yields a FileWebRequest. Its response stream is read by the same loop
                // as HTTP downloads, with offset -1 so the destination is created fresh.
                FileWebRequest req = (FileWebRequest)WebRequest.Create(DownloadUri);
                response = req.GetResponse();


                FireProgressEvent();
                WriteFromNetworkToFile(DestinationFilePath, response, -1, out outputFileStream);

                success = !_stopDownload;
            }
            catch (Exception e)
            {
                Logger.Error("CopyFile: exception caught: " + e.Message);
                if (e.InnerException != null)
                {
                    Logger.Error("CopyFile: inner exception caught: " + e.InnerException.Message);
                }

                ExceptionCaughtDuringLastDownload = e;
            }
            // Cleanup has its own try: the destination gets the source's time and is removed again
            // after an error or a stop, so an incomplete copy does not stay behind. If stamping
            // the time fails, for example because the file was never created, the copy counts as
            // failed.
            try
            {
                CloseStreams(outputFileStream, response);

                File.SetLastWriteTime(DestinationFilePath, LastModifiedOnServer);

                if (ExceptionCaughtDuringLastDownload != null || _stopDownload)
                {
                    if (File.Exists(DestinationFilePath))
                    {
                        File.Delete(DestinationFilePath);
                    }
                }
            }
            catch(Exception e)
            {
                Logger.Error("CopyFile: exception caught at the end: " + e.Message);
                success = false;
            }


            stopWatch.Stop();
            string totalSeconds = (stopWatch.ElapsedMilliseconds / 1000.0).ToString(format: "0.000s");
            Logger.Info("CopyFile ended after " + totalSeconds + ", result=" + success +
                ",  DownloadUri=" + DownloadUri);

            return success;
        }
    }

    #region Exceptions
    /// <summary>
    /// Common base of the download errors that end up in ExceptionCaughtDuringLastDownload; the
    /// protected constructor and GetObjectData keep it serializable.
    /// </summary>
    [Serializable]
    public class BaseDownloadException : Exception
    {
        public BaseDownloadException(string message) : base(message) { }
        public BaseDownloadException(string message, Exception exception) : base(message, exception) { }

        protected BaseDownloadException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
        {}

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand,
            SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    };

    /// <summary>
    /// StartDownload creates it only to log its message when a download is already running, and
    /// throws it only if the worker turns busy between its two checks.
    /// </summary>
    [Serializable]
    public class DownloadAlreadyRunningException : BaseDownloadException
    {
        public DownloadAlreadyRunningException() : base("this DownloadChannel is already running a download, therefore no new one can be started") { }
    };

    [Serializable]
    public class NoHttpWebResponse : BaseDownloadException
    {
        public NoHttpWebResponse() : base("The received WebResponse was no HttpWebResponse") { }
    };

    [Serializable]
    public class DownloadedFileHasWrongSignatureException : BaseDownloadException
    {
        public DownloadedFileHasWrongSignatureException() : base("the downloaded file had a wrong signature and was deleted") { }
    };

    /// <summary>
    /// Created when the pre-check finds no signature on the server, or when that check failed with
    /// a 404.
    /// </summary>
    [Serializable]
    public class SignatureDoesNotExistOnTheServer : BaseDownloadException
    {
        public SignatureDoesNotExistOnTheServer(Uri uri) : base("MustCheckSignatureAfterDownload is true, but no signature file exists for " + uri.ToString()) { }
    };

    /// <summary>
    /// Carries the refused length in its message.
    /// </summary>
    [Serializable]
    public class NegativeContentLengthException : BaseDownloadException
    {
        public NegativeContentLengthException(long contentLength) : base("The received WebResponse has a ContentLength of " + contentLength) { }
    };

    /// <summary>
    /// Thrown by StartDownload when a production-host URI is combined with a disabled signature
    /// check.
    /// </summary>
    [Serializable]
    public class SignatureMustBeCheckedOnSesuProductionServer : BaseDownloadException
    {
        public SignatureMustBeCheckedOnSesuProductionServer() : base("when downloading from SESU Production server, the signature must be checked.") { }
    };
    #endregion
}

/*
 * Decides for DownloadChannel whether an existing local file must be fetched again, and provides
 * the signature lookups that decision needs. A server file's signature is read from a companion
 * resource at the download URI plus ".signature", then compared with the local file through
 * FileSigner. RemoteFileExplorer checks whether that companion exists. Failures are logged and
 * turned into the answer "download again" or "not correct" instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace JaldeMex.DownloadBrick
{
    /// <summary>
    /// this class is used locally by the class DownloadChannel only
    /// </summary>
    public static class ExistingLocalFileChecker
    {
        /// <summary>
        /// A missing destination file, an unknown mode or any exception all yield true.
        /// remoteFileInfo is assigned only in the size-and-time mode and stays null otherwise.
        /// </summary>
        public static bool MustFileBeDownloaded(Uri downloadUri, string destinationFilePath, ReactOnExistingFileMode reactOnExistingMode, out RemoteFileInfo remoteFileInfo, NetworkCredential networkCredential=null)
        {
            bool mustFileBeDownloaded = true;
            remoteFileInfo = null;

            try
            {
                if (File.Exists(destinationFilePath))
                {
                    switch (reactOnExistingMode)
                    {
                        case ReactOnExistingFileMode.NeverOverride:
                            // An existing file is kept without any server request.
                            mustFileBeDownloaded = false;
                            break;
                        case ReactOnExistingFileMode.OverrideOnSizeOrTimeConflict:
                            mustFileBeDownloaded = !IsLocalSizeAndTimeCorrect(downloadUri, destinationFilePath, out remoteFileInfo, networkCredential);
                            break;
                        case ReactOnExistingFileMode.OverrideOnSignatureConflict:
                            mustFileBeDownloaded = !IsLocalSignatureCorrect(downloadUri, destinationFilePath, networkCredential);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception caught in MustFileBeDownloaded: " + e.Message);
            }

            return mustFileBeDownloaded;
        }

        /// <summary>
        /// Length and last write time must both match exactly. The time matches only if the server
        /// time was stamped onto the local file, as DownloadChannel does after a download. Invalid
        /// remote info counts as a mismatch.
        /// </summary>
        private static bool IsLocalSizeAndTimeCorrect(Uri downloadUri, string destinationFilePath, out RemoteFileInfo remoteFileInfo, NetworkCredential networkCredential = null)
        {
            bool correct = false;

            remoteFileInfo = RemoteFileExplorer.GetRemoteFileInfo(downloadUri, networkCredential: networkCredential);

            if (remoteFileInfo.IsValid)
            {
                FileInfo fileInfo = new FileInfo(destinationFilePath);
                long localLength = fileInfo.Length;
                DateTime localLastModified = fileInfo.LastWriteTime;

                if (localLength == remoteFileInfo.Length)
                {
                    if (localLastModified == remoteFileInfo.LastModified)
                    {
                        correct = true;
                    }
                    else
                    {
                        Logger.Info("IsLocalSizeAndTimeCorrect: localLastModified = " + localLastModified + " != " + remoteFileInfo.LastModified);
                    }
                }
                else
                {
                    Logger.Info("IsLocalSizeAndTimeCorrect: localLength = " + localLength + " != " + remoteFileInfo.Length);
                }
            }
            else
            {
                Logger.Error("IsLocalSizeAndTimeCorrect: invalid RemoteFileInfo for " + downloadUri);
                Logger.Error("IsLocalSizeAndTimeCorrect: ExceptionCaughtDuringLastRetrieval was " + remoteFileInfo.ExceptionCaughtDuringLastRetrieval);
            }

            return correct;
        }

        public static bool IsLocalSignatureCorrect(Uri downloadUri, string destinationFilePath, NetworkCredential networkCredential = null)
        {
            // An empty server signature, meaning missing or unreadable, counts as incorrect
            // without the local file being read.
            bool correct = false;
            string signatureOfServerFile = GetSignatureOfServerFile(downloadUri, networkCredential);

            if (!string.IsNullOrEmpty(signatureOfServerFile))
            {
                correct = FileSigner.IsFileSignatureAsExpected(destinationFilePath, expectedSignature: signatureOfServerFile);
            }

            return correct;
        }

        public static string GetSignatureOfServerFile(Uri downloadUri, NetworkCredential networkCredential = null)
        {
            string serverSignature = string.Empty;

            // For example, a download ending in "app.zip" gives "app.zip.signature" at the same
            // location.
            string signatureFilePath = downloadUri.ToString() + ".signature";
            Uri signatureUri = new Uri(signatureFilePath);

            Stopwatch stopWatch = new Stopwatch();
            WebResponse response = null;
            try
            {
                stopWatch.Start();

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(signatureUri);
                if (networkCredential != null)
                {
                    req.Credentials = networkCredential;
                }
                response = req.GetResponse();
                Logger.Info("GetSignatureOfServerFile, response.ContentLength = " + response.ContentLength);

                // At most 1024 bytes are read. The loop keeps reading until the stream ends or the
                // buffer is full, because one Read may return fewer bytes than requested.
                byte[] buffer = new byte[1024];
                int bytesRead;
                int totalBytesRead = 0;

                using (Stream networkInputStream = response.GetResponseStream())
                {
                    do
                    {
                        bytesRead = networkInputStream.Read(buffer, totalBytesRead, buffer.Length - totalBytesRead);
                        totalBytesRead += bytesRead;
                    } while (bytesRead > 0 && totalBytesRead < buffer.Length);
                }
                
                // The whole buffer is decoded, so its unused tail turns into NUL characters, which
                // TrimEnd removes; other trailing whitespace stays.
                string rawSignature = Encoding.UTF8.GetString(buffer);
                serverSignature = rawSignature.TrimEnd(new char[] { '\0' });
            }
            catch (Exception e)
            {
                // Any failure, including an invalid cast for a non-HTTP URI, leaves the empty
                // string, which callers treat as "no signature".
                Logger.Error("GetSignatureOfServerFile: exception caught -> " + e);
            }
            finally
            {
                stopWatch.Stop();
                string totalSeconds = (stopWatch.ElapsedMilliseconds / 1000.0).ToString(format: "0.000s");
                Logger.Info("GetSignatureOfServerFile ended after " + totalSeconds + ",  signatureUri=" + signatureUri);

                if (response != null)
                {
                    response.Close();
                }
            }

            return serverSignature;
        }

        /// <summary>
        /// The answer is the validity of the remote info for the companion URI. Its exception is
        /// passed out so the caller can tell a 404 from other failures.
        /// </summary>
        public static bool SignatureExistsOnServer(Uri downloadUri, out Exception exceptionFromGetRemoteFileInfo, NetworkCredential networkCredential = null)
        {
            string signatureFilePath = downloadUri.ToString() + ".signature";
            Uri signatureUri = new Uri(signatureFilePath);

            RemoteFileInfo remoteInfo = RemoteFileExplorer.GetRemoteFileInfo(signatureUri, networkCredential:networkCredential);
            exceptionFromGetRemoteFileInfo = remoteInfo.ExceptionCaughtDuringLastRetrieval;

            return remoteInfo.IsValid;
        }
    }
}

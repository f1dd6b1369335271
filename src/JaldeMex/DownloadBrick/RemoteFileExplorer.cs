/*
 * Reads the last-write time and length of a resource addressed by a URI into a RemoteFileInfo.
 * File URIs are read from the file system, and other URIs through an HTTP request. Before any
 * request, GetRemoteFileInfo calls EnableTls12, which adds TLS 1.2 to the process-wide
 * ServicePointManager setting, guarded by a static flag shared by all calls. Exceptions are caught
 * and stored on the returned object instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace JaldeMex.DownloadBrick {

    public static class RemoteFileExplorer {
        /// <summary>
        /// Set once EnableTls12 has made its attempt, whether or not the attempt succeeded, so
        /// later calls skip it.
        /// </summary>
        private static bool _tls12Initialized = false;

        /// <param name="uri">
        /// A URI of type "File", e.g.:
        ///   file:///C:/Temp/TestFile.htm
        /// 
        /// -or- a URI of type "HTTP"/"HTTPS"
        /// </param>
        /// <param name="timeOutInMilliSeconds">Timeout-value for WebRequest</param>
        /// <param name="networkCredential">Username and Password for advanced authentication</param>
        /// <returns>A filled RemoteFileInfo-object</returns>
        public static RemoteFileInfo GetRemoteFileInfo(Uri uri, int timeOutInMilliSeconds = 0, NetworkCredential networkCredential = null) {
            Logger.Debug("GetRemoteFileInfo started, DownloadUri=" + uri.ToString() + ", timeOutInMilliSeconds=" + timeOutInMilliSeconds); 
            if (networkCredential != null) {
                Logger.Debug("GetRemoteFileInfo: networkCredentials is not null, UserName is " + networkCredential.UserName);
            }

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // Must run before WebRequest.Create so the global protocol setting already includes
            // TLS 1.2 when an HTTPS connection is made.
            EnableTls12();

            WebResponse response = null;
            var rfi = new RemoteFileInfo();
            try {
                if (uri.IsFile) {
                    // the uri is pointing to a local or network located file
                    var fi = new FileInfo(uri.LocalPath);
                    rfi.LastModified = fi.LastWriteTime;
                    rfi.Length = fi.Length;
                    rfi.IsValid = true;
                }
                else {
                    // The cast assumes an http or https URI; other schemes produce a different
                    // request type, and the cast exception lands in the catch.
                    var request = (HttpWebRequest)WebRequest.Create(uri);
                    // enhance request, optionally with a timeout and authentication/credentials
                    if (networkCredential != null) {
                        request.Credentials = networkCredential;
                    }
                    // A value of zero or less keeps the framework's default HttpWebRequest timeout
                    // of 100 seconds.
                    if (timeOutInMilliSeconds > 0) {
                        request.Timeout = timeOutInMilliSeconds;
                    }
                    Logger.Debug("GetRemoteFileInfo after Create WebRequest, timeout = " + request.Timeout);

                    // A non-success status code makes GetResponse throw WebException, so the catch
                    // handles it and response stays null.
                    response = request.GetResponse();
                    Logger.Debug("GetRemoteFileInfo after GetResponse");
                    var httpWebResponse = response as HttpWebResponse;
                    if (httpWebResponse != null) {
                        rfi.IsValid = true;
                        rfi.LastModified = httpWebResponse.LastModified;
                    }
                    else {
                        Logger.Error("GetRemoteFileInfo: response in no HttpWebResponse");
                    }
                    // Stays -1 when the server sends no Content-Length header.
                    rfi.Length = response.ContentLength;
                }
            }
            catch (Exception ex) {
                Logger.Error("GetRemoteFileInfo: exception caught: " + ex.Message);
                if (ex.InnerException != null) {
                    Logger.Error("GetRemoteFileInfo: inner exception was: " + ex.InnerException.Message);
                }
                // Only true if the exception came after GetResponse returned, since a throwing
                // GetResponse never assigns response.
                if (response != null && response is HttpWebResponse) {
                    Logger.Error("GetRemoteFileInfo: response.StatusCode: " + (response as HttpWebResponse).StatusCode);
                }
                rfi.ExceptionCaughtDuringLastRetrieval = ex;
            }
            finally {
                stopWatch.Stop();
                // For example, 1234 ms becomes 1.234 and is formatted as "1.234s".
                double nSeconds = stopWatch.ElapsedMilliseconds / 1000.0;
                string elapsed = nSeconds.ToString("0.000s");

                Logger.Info("GetRemoteFileInfo ended after " + elapsed + ", IsValid=" + rfi.IsValid + ",  uri=" + uri.ToString());

                // Done in finally so the connection is released on the error path as well.
                if (response != null)
                    response.Close();
            }
            return rfi;
        }

        /// <summary>
        /// When setting "SecurityProtocolType.Tls12" for every WebRequest, we get the error "The underlying connection was closed: An unexpected error occurred on a send."
        /// So we just modify the ServicePointManager and enable TLS 1.2 globally!
        /// </summary>
        public static void EnableTls12() {
            // we should only set "ServicePointManager.SecurityProtocol" once!
            if (!_tls12Initialized) {
                try {
                    SecurityProtocolType saveProtocol = System.Net.ServicePointManager.SecurityProtocol;
                    Logger.Info("EnableTls12: SecurityProtocol was " + saveProtocol);
                    // The OR keeps any protocols that were already enabled and adds TLS 1.2
                    // instead of replacing them.
                    ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                    Logger.Info("EnableTls12: SecurityProtocol is now " + System.Net.ServicePointManager.SecurityProtocol);
                }
                catch (Exception ex) {
                    Logger.Error("EnableTls12: Exception when setting SecurityProtocol: " + ex.ToString());
                }
                // Set outside the try so that an attempt that fails is not repeated.
                _tls12Initialized = true;
            }
        }
    }
}

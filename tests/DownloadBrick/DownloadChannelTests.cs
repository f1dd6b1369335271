/*
 * Runs a small HTTP server inside the test process and checks how DownloadChannel fetches a file,
 * stores it in a temporary folder and checks it against a SHA-256 signature file served next to
 * it. The constructor starts the server on a background thread. Each test registers its files in
 * the shared dictionary through the three-argument Serve, and the server thread looks requests up
 * in that dictionary under a lock. Download starts the channel and blocks until it finishes.
 * Dispose closes the listener, which ends the server loop, and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using JaldeMex.DownloadBrick;
using Xunit;

namespace DriveDtm.Tests.DownloadBrick
{
    // Downloads from an HTTP server on 127.0.0.1 serving the files in a dictionary (a file "x.signature" holds the SHA-256 of "x").
    public class DownloadChannelTests : IDisposable
    {
        /// <summary>
        /// The listener is created with the instance and started in the constructor once the prefix
        /// is set; Dispose closes it.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Maps a request path without its leading slash to the bytes sent back; shared between the
        /// test thread and the server thread, so it is always used under its own lock.
        /// </summary>
        private readonly Dictionary<string, byte[]> served = new Dictionary<string, byte[]>();
        private readonly string baseUri;
        /// <summary>
        /// The folder name includes a new GUID, so each test instance downloads into a folder of
        /// its own; Dispose deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "DownloadBrickTests-" + Guid.NewGuid().ToString("N"));

        public DownloadChannelTests()
        {
            // Binding a TcpListener to port 0 makes the system pick a free port, which is read
            // back and then released for the HttpListener to use.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            baseUri = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(baseUri);
            listener.Start();
            // A background thread does not keep the test process alive if the loop is still
            // blocked in GetContext.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            // GetContext blocks until a request arrives; once Dispose closes the listener it
            // throws, and the catch below ends the thread.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                byte[] content;
                lock (served)
                {
                    // A request for "/firmware.bin.signature" looks up the key
                    // "firmware.bin.signature", the entry the Serve overload adds.
                    served.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out content);
                }
                if (content == null)
                {
                    // A missing entry gives 404, which is how a file without a signature looks to
                    // the channel.
                    context.Response.StatusCode = 404;
                }
                else
                {
                    // The content length is set before the body is written. The server never reads
                    // a Range header, so it always sends the whole file.
                    context.Response.ContentLength64 = content.Length;
                    context.Response.OutputStream.Write(content, 0, content.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// With a null signature no ".signature" entry is added, so a request for it gets 404.
        /// </summary>
        private void Serve(string name, byte[] content, string signature)
        {
            lock (served)
            {
                served[name] = content;
                if (signature != null)
                {
                    served[name + ".signature"] = Encoding.UTF8.GetBytes(signature);
                }
            }
        }

        private static string Sha256(byte[] content)
        {
            using (SHA256Managed sha256 = new SHA256Managed())
            {
                // Gives the hash as upper-case hex without dashes, 64 characters long; one test
                // lowercases it, so both cases are served.
                return BitConverter.ToString(sha256.ComputeHash(content)).Replace("-", string.Empty);
            }
        }

        private DownloadChannel Download(string name)
        {
            DownloadChannel channel = new DownloadChannel();
            ManualResetEvent finished = new ManualResetEvent(false);
            // The handler is attached before StartDownload, so a finish raised early is still
            // caught.
            channel.FinishedEvent += (sender, e) => finished.Set();

            channel.StartDownload(new Uri(baseUri + name), folder);

            // The test waits only when StartDownload recorded no exception; a failure caught
            // during the call is returned at once.
            if (channel.ExceptionCaughtDuringLastDownload == null)
            {
                // A finish that never comes fails the test after 30 seconds instead of hanging it.
                Assert.True(finished.WaitOne(30000), "the download did not finish");
            }
            return channel;
        }

        [Fact]
        public void FileIsDownloadedAndItsSignatureChecked()
        {
            byte[] content = new byte[50000];
            // A fixed seed makes the 50000 bytes the same on every run.
            new Random(1).NextBytes(content);
            Serve("firmware.bin", content, Sha256(content).ToLowerInvariant());

            DownloadChannel channel = Download("firmware.bin");

            Assert.Null(channel.ExceptionCaughtDuringLastDownload);
            Assert.True(channel.IsLocalFileReadyToUse);
            Assert.Equal(Path.Combine(folder, "firmware.bin"), channel.DestinationFilePath);
            Assert.Equal(content, File.ReadAllBytes(channel.DestinationFilePath));
            Assert.Equal(content.Length, channel.TotalFileSizeInBytes);
            // After a good download no file with the partial suffix is left behind.
            Assert.False(File.Exists(channel.DestinationFilePath + DownloadChannel.PartialSuffix));
        }

        [Fact]
        public void APartialFileIsDownloadedAgainWholeWhenTheServerSendsTheWholeFile()
        {
            byte[] content = new byte[50000];
            new Random(2).NextBytes(content);
            Serve("resumed.bin", content, Sha256(content));
            Directory.CreateDirectory(folder);
            // The partial file holds the first 20000 of the 50000 bytes. Because this server
            // always sends the whole file, the result must equal the content exactly, not 20000 +
            // 50000 bytes.
            byte[] partial = new byte[20000];
            Array.Copy(content, partial, partial.Length);
            File.WriteAllBytes(Path.Combine(folder, "resumed.bin" + DownloadChannel.PartialSuffix), partial);

            DownloadChannel channel = Download("resumed.bin");

            Assert.True(channel.IsLocalFileReadyToUse);
            Assert.Equal(content, File.ReadAllBytes(channel.DestinationFilePath));
        }

        [Fact]
        public void FileWithWrongSignatureIsDeleted()
        {
            byte[] content = Encoding.ASCII.GetBytes("catalog");
            // The signature is the hash of "other", so it cannot match the bytes of "catalog" that
            // are served.
            Serve("catalog.zip", content, Sha256(Encoding.ASCII.GetBytes("other")));

            DownloadChannel channel = Download("catalog.zip");

            Assert.False(channel.IsLocalFileReadyToUse);
            Assert.IsType<DownloadedFileHasWrongSignatureException>(channel.ExceptionCaughtDuringLastDownload);
            Assert.False(File.Exists(channel.DestinationFilePath));
        }

        [Fact]
        public void FileWithoutSignatureOnTheServerIsNotDownloaded()
        {
            Serve("unsigned.bin", new byte[] { 1, 2, 3 }, null);

            DownloadChannel channel = Download("unsigned.bin");

            Assert.False(channel.IsLocalFileReadyToUse);
            Assert.IsType<SignatureDoesNotExistOnTheServer>(channel.ExceptionCaughtDuringLastDownload);
            Assert.False(File.Exists(channel.DestinationFilePath));
        }

        [Fact]
        public void LocalFileWithTheServersSignatureIsKept()
        {
            byte[] content = Encoding.ASCII.GetBytes("already here");
            // The server's file is a single byte, but its signature is the hash of the local file.
            // The test expects the local file to be unchanged, not replaced by that byte.
            Serve("kept.bin", new byte[] { 9 }, Sha256(content));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "kept.bin"), content);

            DownloadChannel channel = Download("kept.bin");

            Assert.True(channel.IsLocalFileReadyToUse);
            Assert.Equal(content, File.ReadAllBytes(channel.DestinationFilePath));
        }
    }
}

// Plain stand-in for the software update server (www.update.example): an HTTP proxy on 127.0.0.1 that serves that host
// itself, from a folder.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace UpdateServer
{
	/// <summary>
	/// An HTTP proxy on 127.0.0.1 that answers the requests for the update host itself, never forwarding anything: a tunnel
	/// asked for that host (CONNECT host:443, as an https URL gives) is answered with TLS under the server's certificate,
	/// plain proxy requests (GET http://host/...) directly. A GET (or HEAD) of a path gives the file of the site folder at
	/// that path; "X.signature" the SHA-256 (hex) of X when the folder holds none; "X.zip" or "X.sedp" the zip of the folder
	/// X (its sub-folders named so zipped in turn). Requests for other hosts are refused. Each request is written to the log.
	/// </summary>
	public class Server : IDisposable
	{
		private const string SignatureExtension = ".signature";

		private readonly string siteFolder;
		private readonly string host;
		private readonly X509Certificate2 certificate;
		private readonly TextWriter log;
		private readonly TcpListener listener;

		/// <param name="port">The port to listen on (0: any free port, then given by Port).</param>
		public Server(string siteFolder, string host, X509Certificate2 certificate, int port, TextWriter log)
		{
			this.siteFolder = siteFolder;
			this.host = host;
			this.certificate = certificate;
			this.log = log;
			this.listener = new TcpListener(IPAddress.Loopback, port);
			this.listener.Start();
			new Thread(this.Accept) { IsBackground = true }.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)this.listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// A self-signed certificate for the host, with its private key.
		/// </summary>
		public static X509Certificate2 CreateCertificate(string host)
		{
			RSA key = new RSACryptoServiceProvider(2048);
			Mono.Security.X509.X509CertificateBuilder builder = new Mono.Security.X509.X509CertificateBuilder(3);
			builder.SerialNumber = Guid.NewGuid().ToByteArray();
			builder.IssuerName = "CN=" + host;
			builder.SubjectName = "CN=" + host;
			builder.NotBefore = DateTime.UtcNow.AddDays(-1);
			builder.NotAfter = DateTime.UtcNow.AddYears(5);
			builder.SubjectPublicKey = key;
			builder.Hash = "SHA256";
			builder.Extensions.Add(new Mono.Security.X509.Extensions.SubjectAltNameExtension(null, new[] { host }, null, null));
			Mono.Security.X509.PKCS12 pkcs12 = new Mono.Security.X509.PKCS12();
			pkcs12.Password = host;
			pkcs12.AddCertificate(new Mono.Security.X509.X509Certificate(builder.Sign(key)));
			pkcs12.AddPkcs8ShroudedKeyBag(key);
			return new X509Certificate2(pkcs12.GetBytes(), host, X509KeyStorageFlags.Exportable);
		}

		private void Log(string text)
		{
			lock (this.log)
			{
				this.log.WriteLine("update server: " + text);
				this.log.Flush();
			}
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = this.listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					Stream stream = client.GetStream();
					string[] request = ReadRequest(stream);
					if (request == null)
					{
						return;
					}
					Uri uri;
					if (request[0] == "CONNECT")
					{
						if (!string.Equals(request[1], this.host + ":443", StringComparison.OrdinalIgnoreCase))
						{
							this.Refuse(stream, request);
							return;
						}
						Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
						SslStream tunnel = new SslStream(stream);
						tunnel.AuthenticateAsServer(this.certificate, false, SslProtocols.Tls12, false);
						stream = tunnel;
						request = ReadRequest(stream);
						if (request == null)
						{
							return;
						}
						this.Answer(stream, request[0], request[1]);
					}
					else if (Uri.TryCreate(request[1], UriKind.Absolute, out uri) && string.Equals(uri.Host, this.host, StringComparison.OrdinalIgnoreCase))
					{
						this.Answer(stream, request[0], uri.AbsolutePath);
					}
					else
					{
						this.Refuse(stream, request);
					}
				}
				catch (Exception e)
				{
					this.Log("connection ended: " + e.Message);
				}
			}
		}

		private void Refuse(Stream stream, string[] request)
		{
			this.Log(request[0] + " " + request[1] + " -> 403 (not " + this.host + ")");
			Write(stream, "HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
		}

		private void Answer(Stream stream, string method, string path)
		{
			DateTime modified;
			byte[] content = this.Content(Uri.UnescapeDataString(path), out modified);
			this.Log(method + " " + path + " -> " + (content == null ? "404" : content.Length + " bytes"));
			if (content == null)
			{
				Write(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
				return;
			}
			Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + content.Length.ToString(CultureInfo.InvariantCulture) +
				"\r\nLast-Modified: " + modified.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture) + "\r\nConnection: close\r\n\r\n");
			if (method != "HEAD")
			{
				stream.Write(content, 0, content.Length);
			}
			stream.Flush();
		}

		/// <summary>
		/// The content of a path of the site, null if it has none.
		/// </summary>
		private byte[] Content(string path, out DateTime modified)
		{
			string local = Path.GetFullPath(Path.Combine(this.siteFolder, path.TrimStart('/')));
			modified = DateTime.MinValue;
			if (!local.StartsWith(Path.GetFullPath(this.siteFolder), StringComparison.Ordinal))
			{
				return null;
			}
			if (File.Exists(local))
			{
				modified = File.GetLastWriteTimeUtc(local);
				return File.ReadAllBytes(local);
			}
			string extension = Path.GetExtension(local);
			if (extension == SignatureExtension)
			{
				byte[] signed = this.Content(path.Substring(0, path.Length - SignatureExtension.Length), out modified);
				if (signed == null)
				{
					return null;
				}
				using (SHA256 sha256 = SHA256.Create())
				{
					return Encoding.ASCII.GetBytes(BitConverter.ToString(sha256.ComputeHash(signed)).Replace("-", string.Empty));
				}
			}
			string folder = local.Substring(0, local.Length - extension.Length);
			if ((extension == ".zip" || extension == ".sedp") && Directory.Exists(folder))
			{
				modified = Directory.GetLastWriteTimeUtc(folder);
				return Zip(folder);
			}
			return null;
		}

		/// <summary>
		/// The zip of a folder: its files, its sub-folders named X.zip or X.sedp as the zip X.zip or X.sedp, the others as folders.
		/// </summary>
		private static byte[] Zip(string folder)
		{
			using (MemoryStream zip = new MemoryStream())
			{
				using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create))
				{
					AddFolder(archive, folder, string.Empty);
				}
				return zip.ToArray();
			}
		}

		private static void AddFolder(ZipArchive archive, string folder, string prefix)
		{
			foreach (string file in Directory.GetFiles(folder))
			{
				AddEntry(archive, prefix + Path.GetFileName(file), File.ReadAllBytes(file), File.GetLastWriteTime(file));
			}
			foreach (string subFolder in Directory.GetDirectories(folder))
			{
				string name = Path.GetFileName(subFolder);
				string extension = Path.GetExtension(name);
				if (extension == ".zip" || extension == ".sedp")
				{
					AddEntry(archive, prefix + name, Zip(subFolder), Directory.GetLastWriteTime(subFolder));
				}
				else
				{
					AddFolder(archive, subFolder, prefix + name + "/");
				}
			}
		}

		private static void AddEntry(ZipArchive archive, string name, byte[] content, DateTime modified)
		{
			ZipArchiveEntry entry = archive.CreateEntry(name);
			entry.LastWriteTime = modified;
			using (Stream stream = entry.Open())
			{
				stream.Write(content, 0, content.Length);
			}
		}

		/// <summary>
		/// Reads a request's line and headers: its method and target, null if the client has closed.
		/// </summary>
		private static string[] ReadRequest(Stream stream)
		{
			string requestLine = ReadLine(stream);
			if (string.IsNullOrEmpty(requestLine))
			{
				return null;
			}
			while (!string.IsNullOrEmpty(ReadLine(stream)))
			{
			}
			string[] parts = requestLine.Split(' ');
			return parts.Length >= 2 ? parts : null;
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			int read;
			while ((read = stream.ReadByte()) >= 0 && read != '\n')
			{
				if (read != '\r')
				{
					line.Append((char)read);
				}
			}
			return read < 0 && line.Length == 0 ? null : line.ToString();
		}

		private static void Write(Stream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
		}

		public void Dispose()
		{
			this.listener.Stop();
		}
	}
}

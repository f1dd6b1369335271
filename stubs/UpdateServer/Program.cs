// Plain stand-in for the software update server (www.update.example): starts its HTTP proxy.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace UpdateServer
{
	/// <summary>
	/// UpdateServer [--port PORT] [--site FOLDER] [--certificate FILE]
	/// Listens on 127.0.0.1 at PORT (default: the Port setting of UpdateServer.exe.config) as the HTTP proxy through which the
	/// update host (the Host setting) is reached, and serves that host from FOLDER (default: the Site folder beside the
	/// program). Its certificate for the host is kept in FILE (default: UpdateServer.pfx beside the program), made at the
	/// first start; its public part is written beside it (FILE with the extension .crt), for the user to trust it once
	/// (cert-sync --user FILE.crt). Logs each request on the console; stops on Enter or end of input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = int.Parse(ConfigurationManager.AppSettings["Port"], CultureInfo.InvariantCulture);
			string host = ConfigurationManager.AppSettings["Host"];
			string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Site");
			string certificateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer.pfx");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
					case "--site": site = Path.GetFullPath(args[i + 1]); break;
					case "--certificate": certificateFile = Path.GetFullPath(args[i + 1]); break;
				}
			}

			X509Certificate2 certificate;
			if (File.Exists(certificateFile))
			{
				certificate = new X509Certificate2(certificateFile, host);
			}
			else
			{
				certificate = Server.CreateCertificate(host);
				File.WriteAllBytes(certificateFile, certificate.Export(X509ContentType.Pkcs12, host));
				File.WriteAllText(Path.ChangeExtension(certificateFile, ".crt"), "-----BEGIN CERTIFICATE-----\n" +
					Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
			}

			using (Server server = new Server(site, host, certificate, port, Console.Out))
			{
				Console.WriteLine("update server: " + host + " through the proxy 127.0.0.1:" + server.Port + ", site " + site +
					", certificate " + Path.ChangeExtension(certificateFile, ".crt"));
				if (Console.In.ReadLine() == null)
				{
					// No console input (started in the background): serve until killed.
					Thread.Sleep(Timeout.Infinite);
				}
			}
			return 0;
		}
	}
}

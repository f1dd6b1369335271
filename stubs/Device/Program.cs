// Plain stand-in for the drive (a device on the network): starts its Modbus TCP server.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Device
{
	/// <summary>
	/// Device [--port PORT] [--files FOLDER] [MODEL_FILE_OR_FOLDER ...]
	/// Listens on 127.0.0.1 at PORT (default: the Port setting of Device.exe.config), answers from the registers of the
	/// parameter models given (files, or every *.PM.xml of a folder and its subfolders) and keeps the files written to it in
	/// FOLDER (default: a Files folder beside the program). Logs each request on the console. A console line "write ADDR VALUE"
	/// writes a register; an empty line stops it, the end of input leaves it serving.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = int.Parse(ConfigurationManager.AppSettings["Port"], CultureInfo.InvariantCulture);
			string files = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files");
			RegisterTable registers = new RegisterTable();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[++i], CultureInfo.InvariantCulture);
				}
				else if (args[i] == "--files")
				{
					files = Path.GetFullPath(args[++i]);
				}
				else
				{
					string[] models = Directory.Exists(args[i]) ? Directory.GetFiles(args[i], "*.PM.xml", SearchOption.AllDirectories) : new[] { args[i] };
					foreach (string model in models)
					{
						registers.Seed(model);
					}
				}
			}

			Dictionary<byte, string> identification = new Dictionary<byte, string>();
			foreach (string key in ConfigurationManager.AppSettings.AllKeys)
			{
				if (key.StartsWith("Identification.", StringComparison.Ordinal))
				{
					identification[byte.Parse(key.Substring(15), NumberStyles.HexNumber)] = ConfigurationManager.AppSettings[key];
				}
			}

			using (ModbusServer server = new ModbusServer(registers, identification, files, port, Console.Out))
			{
				Console.WriteLine("device: listening on 127.0.0.1:" + server.Port + ", " + registers.Count + " registers, files in " + files);
				string line;
				while ((line = Console.In.ReadLine()) != null && line.Length > 0)
				{
					// "write ADDR VALUE": the register changes as the drive's own value would while it runs.
					string[] words = line.Split(' ');
					ushort address, value;
					bool written = words.Length == 3 && words[0] == "write" && ushort.TryParse(words[1], out address) && ushort.TryParse(words[2], out value)
						&& registers.Write(Console.In, address, new[] { value });
					Console.WriteLine("device: " + line + (written ? " done" : " refused"));
				}
				if (line == null)
				{
					// No console input (started in the background): serve until killed.
					Thread.Sleep(Timeout.Infinite);
				}
			}
			return 0;
		}
	}
}

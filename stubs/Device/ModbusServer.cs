// Plain stand-in for the drive (a device on the network): its Modbus TCP server.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Device
{
	/// <summary>
	/// Answers Modbus TCP requests on 127.0.0.1: read holding registers (03), write single register (06), write multiple
	/// registers (16) from the register table, read device identification (43/14, basic 0x01 and extended 0x03), and the
	/// UMAS file blocks (90) read from and written to the device's files. A bad address, function or value gets a Modbus
	/// exception reply. The registers and files answer at any unit; the identification is the drive's, answered at its unit
	/// 255 only, and at any other unit (a device behind the drive) with the exception 0x0B (gateway target device failed to
	/// respond). Each request is written to the log, an identification with its unit. A firmware package written to
	/// /usr/update/dlvpkg is validated when the transfer status register is set to 1 (validation in progress): the validation
	/// status gets 1 if the newest package is a zip holding its packageDescription.xml (2 if not), then the transfer status 2
	/// (validation completed).
	/// </summary>
	public class ModbusServer : IDisposable
	{
		private const byte ReadHoldingRegisters = 0x03;
		private const byte WriteSingleRegister = 0x06;
		private const byte WriteMultipleRegisters = 0x10;
		private const byte EncapsulatedInterface = 0x2B;
		private const byte ReadDeviceIdentification = 0x0E;
		private const byte Umas = 0x5A;
		private const byte UmasReadFileBlock = 0x31;
		private const byte UmasWriteFileBlock = 0x34;
		private const byte UmasOk = 0xFE;
		private const byte UmasError = 0xFD;
		private const byte IllegalFunction = 0x01;
		private const byte IllegalDataAddress = 0x02;
		private const byte IllegalDataValue = 0x03;
		private const byte GatewayTargetFailed = 0x0B;
		private const byte DriveUnit = 255;

		private readonly RegisterTable registers;
		private readonly SortedDictionary<byte, string> identification;
		private readonly string filesFolder;
		private readonly TextWriter log;
		private readonly TcpListener listener;
		private readonly List<TcpClient> clients = new List<TcpClient>();

		/// <param name="port">The port to listen on (0: any free port, then given by Port).</param>
		public ModbusServer(RegisterTable registers, IDictionary<byte, string> identification, string filesFolder, int port, TextWriter log)
		{
			this.registers = registers;
			this.identification = new SortedDictionary<byte, string>(identification);
			this.filesFolder = filesFolder;
			this.log = log;
			this.listener = new TcpListener(IPAddress.Loopback, port);
			this.listener.Start();
			new Thread(this.Accept) { IsBackground = true }.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)this.listener.LocalEndpoint).Port; }
		}

		private void Log(string text)
		{
			lock (this.log)
			{
				this.log.WriteLine("device: " + text);
				this.log.Flush();
			}
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = this.listener.AcceptTcpClient();
					lock (this.clients)
					{
						this.clients.Add(client);
					}
					new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Serve(TcpClient client)
		{
			string name = client.Client.RemoteEndPoint.ToString();
			this.Log(name + " connected");
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] header = new byte[7];
				while (ReadFully(stream, header))
				{
					byte[] pdu = new byte[((header[4] << 8) | header[5]) - 1];
					if (!ReadFully(stream, pdu))
					{
						break;
					}
					byte[] answer = this.Answer(client, name, header[6], pdu);
					byte[] frame = new byte[7 + answer.Length];
					Array.Copy(header, frame, 4);
					frame[4] = (byte)((answer.Length + 1) >> 8);
					frame[5] = (byte)(answer.Length + 1);
					frame[6] = header[6];
					answer.CopyTo(frame, 7);
					stream.Write(frame, 0, frame.Length);
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			this.registers.Release(client);
			client.Close();
			this.Log(name + " disconnected");
		}

		private static bool ReadFully(Stream stream, byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int count = stream.Read(buffer, read, buffer.Length - read);
				if (count == 0)
				{
					return false;
				}
				read += count;
			}
			return true;
		}

		private static ushort Word(byte[] pdu, int index)
		{
			return (ushort)((pdu[index] << 8) | pdu[index + 1]);
		}

		private byte[] Exception(string name, byte[] pdu, byte code)
		{
			this.Log(name + " function " + pdu[0] + ": exception " + code);
			return new[] { (byte)(pdu[0] | 0x80), code };
		}

		/// <summary>
		/// The reply PDU to a request PDU sent at a unit.
		/// </summary>
		public byte[] Answer(object client, string name, byte unit, byte[] pdu)
		{
			switch (pdu[0])
			{
				case ReadHoldingRegisters:
				{
					ushort address = Word(pdu, 1);
					ushort count = Word(pdu, 3);
					ushort[] values;
					if (count == 0 || count > 125 || !this.registers.Read(client, address, count, out values))
					{
						return this.Exception(name, pdu, count == 0 || count > 125 ? IllegalDataValue : IllegalDataAddress);
					}
					this.Log(name + " read " + address + " x" + count + ": " + string.Join(" ", values.Select(v => v.ToString("X4"))));
					List<byte> answer = new List<byte> { pdu[0], (byte)(2 * count) };
					foreach (ushort value in values)
					{
						answer.Add((byte)(value >> 8));
						answer.Add((byte)value);
					}
					return answer.ToArray();
				}
				case WriteSingleRegister:
				case WriteMultipleRegisters:
				{
					ushort address = Word(pdu, 1);
					ushort[] values = pdu[0] == WriteSingleRegister
						? new[] { Word(pdu, 3) }
						: Enumerable.Range(0, Word(pdu, 3)).Select(i => Word(pdu, 6 + 2 * i)).ToArray();
					if (!this.registers.Write(client, address, values))
					{
						return this.Exception(name, pdu, IllegalDataAddress);
					}
					this.Log(name + " write " + address + ": " + string.Join(" ", values.Select(v => v.ToString("X4"))));
					if (address == RegisterTable.PackageTransferStatus && values[0] == 1)
					{
						this.ValidatePackage(name);
					}
					return pdu.Take(5).ToArray();
				}
				case EncapsulatedInterface:
					return pdu.Length > 2 && pdu[1] == ReadDeviceIdentification && (pdu[2] == 0x01 || pdu[2] == 0x03)
						? this.Identify(name, unit, pdu)
						: this.Exception(name, pdu, IllegalDataValue);
				case Umas:
					return pdu.Length > 2 && pdu[2] == UmasReadFileBlock ? this.ReadFileBlock(name, pdu)
						: pdu.Length > 2 && pdu[2] == UmasWriteFileBlock ? this.WriteFileBlock(name, pdu)
						: this.Exception(name, pdu, IllegalFunction);
				default:
					return this.Exception(name, pdu, IllegalFunction);
			}
		}

		/// <summary>
		/// The identification objects of a read device identification: the basic ones (0x01) or all (0x03), at the drive's unit.
		/// </summary>
		private byte[] Identify(string name, byte unit, byte[] pdu)
		{
			byte code = pdu[2];
			string request = name + " identification " + code + " at unit " + unit;
			if (unit != DriveUnit)
			{
				return this.Exception(request, pdu, GatewayTargetFailed);
			}
			KeyValuePair<byte, string>[] objects = this.identification.Where(o => code == 0x03 || o.Key <= 0x02).ToArray();
			this.Log(request + ": " + string.Join(", ", objects.Select(o => o.Value)));
			List<byte> answer = new List<byte> { EncapsulatedInterface, ReadDeviceIdentification, code, (byte)(0x80 | code), 0x00, 0x00, (byte)objects.Length };
			foreach (KeyValuePair<byte, string> item in objects)
			{
				byte[] value = Encoding.ASCII.GetBytes(item.Value);
				answer.Add(item.Key);
				answer.Add((byte)value.Length);
				answer.AddRange(value);
			}
			return answer.ToArray();
		}

		/// <summary>
		/// The device path of a UMAS file request (length byte then ASCII) in the files folder.
		/// </summary>
		private string FilePath(byte[] pdu, int index)
		{
			string path = Encoding.ASCII.GetString(pdu, index + 1, pdu[index]);
			return Path.Combine(this.filesFolder, path.TrimStart('/'));
		}

		/// <summary>
		/// UMAS read file block: offset (4 bytes), largest block (2), path. Reply: last block flag, length (2), data.
		/// </summary>
		private byte[] ReadFileBlock(string name, byte[] pdu)
		{
			int offset = (Word(pdu, 3) << 16) | Word(pdu, 5);
			string path = this.FilePath(pdu, 9);
			if (!File.Exists(path))
			{
				this.Log(name + " file read " + path + ": not found");
				return new byte[] { Umas, pdu[1], UmasError, 0x01 };
			}
			byte[] content = File.ReadAllBytes(path);
			int length = Math.Max(0, Math.Min(Word(pdu, 7), content.Length - offset));
			this.Log(name + " file read " + path + " at " + offset + ": " + length + " bytes");
			List<byte> answer = new List<byte> { Umas, pdu[1], UmasOk, (byte)(offset + length >= content.Length ? 1 : 0), (byte)(length >> 8), (byte)length };
			answer.AddRange(content.Skip(offset).Take(length));
			return answer.ToArray();
		}

		/// <summary>
		/// UMAS write file block: offset (4 bytes), path, length (2), data. A block at offset 0 starts the file anew.
		/// </summary>
		private byte[] WriteFileBlock(string name, byte[] pdu)
		{
			int offset = (Word(pdu, 3) << 16) | Word(pdu, 5);
			string path = this.FilePath(pdu, 7);
			int dataIndex = 8 + pdu[7];
			int length = Word(pdu, dataIndex);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (FileStream file = new FileStream(path, offset == 0 ? FileMode.Create : FileMode.OpenOrCreate))
			{
				file.Position = offset;
				file.Write(pdu, dataIndex + 2, length);
			}
			this.Log(name + " file write " + path + " at " + offset + ": " + length + " bytes");
			return new byte[] { Umas, pdu[1], UmasOk };
		}

		/// <summary>
		/// Validates the newest firmware package written to the device and sets the validation and transfer status registers.
		/// </summary>
		private void ValidatePackage(string name)
		{
			string folder = Path.Combine(this.filesFolder, "usr/update/dlvpkg");
			string package = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(File.GetLastWriteTimeUtc).LastOrDefault() : null;
			bool valid = false;
			try
			{
				using (ZipArchive archive = ZipFile.OpenRead(package))
				{
					valid = archive.Entries.Any(entry => entry.Name == "packageDescription.xml");
				}
			}
			catch (Exception)
			{
			}
			this.Log(name + " package " + package + (valid ? " valid" : " not valid"));
			this.registers.Write(this, RegisterTable.PackageValidationStatus, new ushort[] { (ushort)(valid ? 1 : 2) });
			this.registers.Write(this, RegisterTable.PackageTransferStatus, new ushort[] { 2 });
		}

		public void Dispose()
		{
			this.listener.Stop();
			lock (this.clients)
			{
				foreach (TcpClient client in this.clients)
				{
					client.Close();
				}
			}
		}
	}
}

// Plain stand-in for an FDT frame application: the communication channel its EtherNet/IP (or Modbus TCP) communication DTM hands the DTM.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;

namespace FdtFrame
{
	/// <summary>
	/// The channel of the frame's EtherNet/IP communication DTM (FDT CIP communication XML): a connect request opens a
	/// connection to the device at the address it names (on the port the frame's DevicePort setting names), each data
	/// exchange (the Modbus object's passthrough service, carrying a Modbus request) goes to the device as a Modbus TCP
	/// request, a disconnect request or an abort closes the connection. Every request is answered asynchronously, through
	/// the communication events handed in with the connect request. As a Modbus TCP channel (FDT Modbus TCP communication XML),
	/// the connect request names the device's address, and each transaction carries a whole Modbus TCP frame.
	/// </summary>
	public class CommunicationChannel : IFdtCommunication
	{
		private const string CipNamespace = "x-schema:DTMCIPDataTypeSchema.xml";
		private const string FdtNamespace = "x-schema:FDTDataTypesSchema.xml";
		private const string CommunicationNamespace = "x-schema:FDTCIPCommunicationSchema.xml";

		/// <summary>The protocols of the channels: EtherNet/IP, Modbus TCP.</summary>
		public const string EtherNetIPId = "6cd80f51-019d-4e60-aeac-b10144943b4b";
		public const string ModbusTCPId = "59629a41-285f-11db-a98b-0800200c9a66";

		private readonly int port;
		private readonly Dictionary<string, TcpClient> connections = new Dictionary<string, TcpClient>();
		private IFdtCommunicationEvents events;
		private int lastReference;
		private ushort lastTransaction;
		private readonly string protocolId;

		/// <param name="port">The TCP port of the devices.</param>
		/// <param name="protocolId">The channel's protocol: EtherNet/IP or Modbus TCP.</param>
		public CommunicationChannel(int port, string protocolId = EtherNetIPId)
		{
			this.port = port;
			this.protocolId = protocolId;
		}

		public string GetSupportedProtocols()
		{
			return "<FDT xmlns=\"x-schema:DTMProtocolsSchema.xml\" xmlns:fdt=\"" + FdtNamespace + "\"><Protocols><fdt:BusCategory busCategory=\"" + this.protocolId + "\"/></Protocols></FDT>";
		}

		private static void Log(string text)
		{
			Console.WriteLine("frame: channel " + text);
		}

		private static XmlElement Find(string xml, string localName)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			return (XmlElement)document.SelectSingleNode("//*[local-name()='" + localName + "']");
		}

		private static string Answer(string body)
		{
			return "<FDT xmlns=\"" + CommunicationNamespace + "\" xmlns:fdt=\"" + FdtNamespace + "\" xmlns:cip=\"" + CipNamespace + "\">" + body + "</FDT>";
		}

		private static string Error(string error, string description)
		{
			return Answer("<fdt:CommunicationError communicationError=\"" + error + "\" descriptor=\"" + System.Security.SecurityElement.Escape(description) + "\"/>");
		}

		private TcpClient Connection(string reference)
		{
			lock (this.connections)
			{
				TcpClient client;
				this.connections.TryGetValue(reference ?? string.Empty, out client);
				return client;
			}
		}

		public bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string connectRequest)
		{
			this.events = callback;
			bool modbusTcp = this.protocolId == ModbusTCPId;
			string address = modbusTcp ? Find(connectRequest, "ModbusTCPAddress").GetAttribute("ipAddress") : Find(connectRequest, "ExtendedIdentifier").GetAttribute("extendedIdentifier");
			ThreadPool.QueueUserWorkItem(delegate
			{
				string response;
				try
				{
					TcpClient client = new TcpClient();
					client.Connect(IPAddress.Parse(address), this.port);
					string reference;
					lock (this.connections)
					{
						reference = (++this.lastReference).ToString(CultureInfo.InvariantCulture);
						this.connections[reference] = client;
					}
					Log("connected to " + address + ":" + this.port + ", communication reference " + reference);
					response = Answer(modbusTcp ? "<ConnectResponse communicationReference=\"" + reference + "\"/>" :
						"<ConnectResponse communicationReference=\"" + reference + "\"><cip:CIPDevice cipStatus=\"0\">" +
						"<ExtendedIdentifier cip:extendedIdentifier=\"" + address + "\"/></cip:CIPDevice></ConnectResponse>");
				}
				catch (SocketException exception)
				{
					Log("no device at " + address + ":" + this.port + ": " + exception.Message);
					response = Error("noConnection", exception.Message);
				}
				callback.OnConnectResponse(invokeId, response);
			});
			return true;
		}

		public bool TransactionRequest(string invokeId, string transactionRequest)
		{
			bool modbusTcp = this.protocolId == ModbusTCPId;
			XmlElement exchange = Find(transactionRequest, modbusTcp ? "TransactionRequest" : "DataExchangeRequest");
			string reference = exchange.GetAttribute("communicationReference");
			string serviceCode = exchange.GetAttribute("serviceCode", CipNamespace);
			string request = Find(transactionRequest, "CommunicationData").GetAttribute("byteArray");
			TcpClient client = this.Connection(reference);
			if (client == null)
			{
				return false;
			}
			ThreadPool.QueueUserWorkItem(delegate
			{
				string response;
				try
				{
					string reply;
					if (modbusTcp)
					{
						// A whole Modbus TCP frame: its PDU goes to the device at its unit, whose reply is answered in a frame of
						// the same transaction and unit.
						byte[] frame = FromHex(request);
						byte[] pdu = this.Exchange(client, frame.Skip(7).ToArray(), frame[6]);
						byte[] replyFrame = frame.Take(7).Concat(pdu).ToArray();
						replyFrame[4] = (byte)((pdu.Length + 1) >> 8);
						replyFrame[5] = (byte)(pdu.Length + 1);
						reply = ToHex(replyFrame);
						response = Answer("<TransactionResponse communicationReference=\"" + reference + "\"><fdt:CommunicationData byteArray=\"" + reply + "\"/></TransactionResponse>");
					}
					else
					{
						reply = ToHex(this.Exchange(client, FromHex(request)));
						response = Answer("<DataExchangeResponse communicationReference=\"" + reference + "\"><ServiceResponse cip:serviceCode=\"" + serviceCode +
							"\" statusCode=\"0\"><fdt:CommunicationData byteArray=\"" + reply + "\"/></ServiceResponse></DataExchangeResponse>");
					}
					Log(reference + ": Modbus " + request + " -> " + reply);
				}
				catch (Exception exception)
				{
					Log(reference + ": Modbus " + request + " failed: " + exception.Message);
					response = Error("abort", exception.Message);
				}
				this.events.OnTransactionResponse(invokeId, response);
			});
			return true;
		}

		/// <summary>
		/// Sends a Modbus request (PDU) to the device in a Modbus TCP frame at the unit given (an EtherNet/IP exchange names
		/// none: 255) and gives the PDU of its reply.
		/// </summary>
		private byte[] Exchange(TcpClient client, byte[] pdu, byte unit = 0xFF)
		{
			lock (client)
			{
				ushort transaction = ++this.lastTransaction;
				byte[] frame = new byte[7 + pdu.Length];
				frame[0] = (byte)(transaction >> 8);
				frame[1] = (byte)transaction;
				frame[4] = (byte)((pdu.Length + 1) >> 8);
				frame[5] = (byte)(pdu.Length + 1);
				frame[6] = unit;
				pdu.CopyTo(frame, 7);
				NetworkStream stream = client.GetStream();
				stream.Write(frame, 0, frame.Length);
				byte[] header = ReadFully(stream, 7);
				if (header[0] != frame[0] || header[1] != frame[1])
				{
					throw new IOException("Modbus TCP reply to another transaction.");
				}
				return ReadFully(stream, ((header[4] << 8) | header[5]) - 1);
			}
		}

		private static byte[] ReadFully(Stream stream, int length)
		{
			byte[] buffer = new byte[length];
			for (int read = 0; read < length;)
			{
				int count = stream.Read(buffer, read, length - read);
				if (count == 0)
				{
					throw new IOException("The device closed the connection.");
				}
				read += count;
			}
			return buffer;
		}

		private static byte[] FromHex(string hex)
		{
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
			}
			return bytes;
		}

		private static string ToHex(byte[] bytes)
		{
			StringBuilder hex = new StringBuilder();
			foreach (byte value in bytes)
			{
				hex.Append(value.ToString("X2"));
			}
			return hex.ToString();
		}

		/// <summary>
		/// Closes the connection of a communication reference; false if there is none.
		/// </summary>
		private bool Close(string reference)
		{
			TcpClient client;
			lock (this.connections)
			{
				if (reference == null || !this.connections.TryGetValue(reference, out client))
				{
					return false;
				}
				this.connections.Remove(reference);
			}
			client.Close();
			Log("closed communication reference " + reference);
			return true;
		}

		public bool DisconnectRequest(string invokeId, string disconnectRequest)
		{
			string reference = Find(disconnectRequest, "DisconnectRequest").GetAttribute("communicationReference");
			if (!this.Close(reference))
			{
				return false;
			}
			ThreadPool.QueueUserWorkItem(delegate
			{
				this.events.OnDisconnectResponse(invokeId, Answer("<DisconnectResponse communicationReference=\"" + reference + "\"/>"));
			});
			return true;
		}

		public void Abort(string communicationReference)
		{
			this.Close(Find(communicationReference, "Abort").GetAttribute("communicationReference"));
		}
	}
}

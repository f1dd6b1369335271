/*
 * Converts Modbus TCP traffic between the kernel's PS3 XML messages and FDT XML messages. A
 * connect request records its unit id, and the connect response binds that unit id to the returned
 * communication reference. A transaction request is turned into a PDU and wrapped in an MBAP frame
 * with a fresh transaction id, and the request name is kept in pendingRequest. The response frame
 * is checked against that id and decoded according to pendingRequest, so only one transaction can
 * be outstanding at a time. Process channels are fetched through an internal service and cached by
 * channel id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using CommonTools.IO;

namespace TechnologicalKernel.Communication.Protocols
{
	using CommonTools = TechnologicalKernel.Shared.CommonTools;

	/// <summary>
	/// Translates the Modbus TCP buffers between the internal (PS3) formats and the FDT communication formats. A PS3
	/// transaction request (read holding registers, write registers, device identification, diagnostics, private
	/// request) becomes a Modbus TCP frame (MBAP header + PDU) carried as the byte array of an FDT transaction request;
	/// the frame of the FDT transaction response is checked against the request and decoded into the PS3 response.
	/// </summary>
	internal class ModbusTCPConvertor : IProtocolConvertor
	{
		#region Constants

		/// <summary>
		/// Returned by GetManagedProtocolId and written as the busCategory in every bus and channel
		/// description.
		/// </summary>
		private const string protocolId = "59629a41-285f-11db-a98b-0800200c9a66";

		private const string FDT_ROOT_ELT = "FDT";
		private const string _NS_FDT_PREFIX = "fdt";
		private const string _NS_FDT_DATATYPES_SCHEMA = "x-schema:FDTDataTypesSchema.xml";
		private const string _NS_MB_COM_SCHEMA = "x-schema:FDTModbusTCPCommunicationSchema.xml";
		private const string _NS_MB_PARAM_SCHEMA = "x-schema:FDTModbusTCPParameterSchema.xml";

		private const string PS3_ADDRESS_ELT = "MBAddress";
		private const string DEFAULT_TCP_PORT = "502";
		private const string DEFAULT_UNIT_ID = "255";

		/// <summary>
		/// These are the standard Modbus function codes that BuildPdu writes and DecodePdu expects
		/// back.
		/// </summary>
		private const byte FC_READ_HOLDING_REGISTERS = 0x03;
		private const byte FC_WRITE_SINGLE_REGISTER = 0x06;
		private const byte FC_DIAGNOSTICS = 0x08;
		private const byte FC_WRITE_MULTIPLE_REGISTERS = 0x10;
		private const byte FC_ENCAPSULATED_INTERFACE = 0x2B;
		private const byte MEI_READ_DEVICE_IDENTIFICATION = 0x0E;
		/// <summary>
		/// A response with this bit set in its function code is a Modbus exception; for example
		/// 0x83 answers a failed 0x03 request.
		/// </summary>
		private const byte EXCEPTION_FLAG = 0x80;
		/// <summary>
		/// Transaction id (2 bytes), protocol id (2), length (2) and unit id (1); the PDU starts
		/// right after it.
		/// </summary>
		private const int MBAP_HEADER_LENGTH = 7;

		#endregion

		#region Fields

		private readonly ModbusTCPProtocol protocol;
		private readonly FilesManager filesManager;
		private readonly string systemTag;
		private readonly CommunicationManager communicationManager;
		/// <summary>
		/// Null until ParseProcessChannel first runs, so GetChannels returns null before
		/// SupportsProcessChannel or AppendChannelReference is called.
		/// </summary>
		private Dictionary<string, string> processChannels;

		/// <summary>The unit id of the last connect request, put in the MBAP header of a request on a connection not known below.</summary>
		private byte unitId = byte.Parse(DEFAULT_UNIT_ID, CultureInfo.InvariantCulture);
		/// <summary>The unit id each open connection (by communication reference) was opened for, put in the MBAP header of its requests.</summary>
		private readonly Dictionary<string, byte> connectionUnits = new Dictionary<string, byte>();
		/// <summary>
		/// Incremented before each request and wraps from 65535 to 0; a response is accepted only
		/// if it echoes this value.
		/// </summary>
		private ushort lastTransactionId;
		/// <summary>The PS3 request whose response is awaited, to decode the response frame.</summary>
		private string pendingRequest;

		#endregion

		public ModbusTCPConvertor(ModbusTCPProtocol protocol, FilesManager filesManager, string systemTag, CommunicationManager communicationManager)
		{
			this.protocol = protocol;
			this.filesManager = filesManager;
			this.systemTag = systemTag;
			this.communicationManager = communicationManager;
		}

		#region IProtocolConvertor

		public string GetManagedProtocolId()
		{
			return protocolId;
		}

		public string FromPS3DeviceIdentificationToFdt(string fromPS3DeviceIdentificationToFdt)
		{
			XmlReader reader = CommonTools.CreateXmlReader(filesManager, fromPS3DeviceIdentificationToFdt, true, true, true);
			// The reader only moves forward, so VendorName, ProductCode and MajorMinorRevision
			// must appear in this order; any one found out of order, or missing, gives an empty
			// string.
			string vendorName = ReadMatch(reader, "VendorName");
			string productCode = ReadMatch(reader, "ProductCode");
			string revision = ReadMatch(reader, "MajorMinorRevision");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = CommonTools.CreateXmlWriter(true, outputXml);
			CommonTools.StartBuffer(writer, FDT_ROOT_ELT, null, new KeyValuePair<string, string>(_NS_FDT_PREFIX, _NS_FDT_DATATYPES_SCHEMA));
			writer.WriteStartElement("DeviceIdentifications", "x-schema:FDTModbusTCPDeviceTypeIdentSchema.xml");
			writer.WriteAttributeString("busCategory", _NS_FDT_DATATYPES_SCHEMA, protocolId);
			writer.WriteStartElement("DeviceIdentification");
			writer.WriteAttributeString("vendorName", vendorName);
			writer.WriteAttributeString("productCode", productCode);
			writer.WriteAttributeString("majorMinorRevision", revision);
			writer.WriteEndElement();
			writer.WriteEndElement();
			CommonTools.CloseBuffer(writer);
			return outputXml.ToString();
		}

		public string ToFdtConnectionRequest(XmlReader ps3ComRequest)
		{
			MoveTo(ps3ComRequest, ModbusTCPProtocol.CONNECT_ID_REQUEST);
			string ipAddress = ps3ComRequest.GetAttribute("ipaddress");
			string tcpPort = ps3ComRequest.GetAttribute("tcpport") ?? DEFAULT_TCP_PORT;
			string unit = ps3ComRequest.GetAttribute("unitid") ?? DEFAULT_UNIT_ID;
			// byte.Parse throws for unit ids above 255. The value is kept for
			// ToPs3ConnectionResponse, so the response must follow the request it answers.
			unitId = byte.Parse(unit, CultureInfo.InvariantCulture);

			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = StartFdtBuffer(outputXml);
			writer.WriteStartElement("ConnectRequest");
			WriteAddress(writer, ipAddress, tcpPort, unit);
			writer.WriteEndElement();
			CommonTools.CloseBuffer(writer);
			return outputXml.ToString();
		}

		public string ToPs3ConnectionResponse(XmlReader fdtComResponse)
		{
			string response = ReferenceResponse(fdtComResponse, "ConnectResponse", "MBConnectResponse");
			// An empty result means the FDT response held no ConnectResponse, and no unit binding
			// is recorded; a missing reference binds under the empty-string key.
			if (response.Length != 0)
			{
				connectionUnits[fdtComResponse.GetAttribute("communicationReference") ?? string.Empty] = unitId;
			}
			return response;
		}

		public string ToFdtDisconnectionRequest(XmlReader ps3ComRequest)
		{
			MoveTo(ps3ComRequest, ModbusTCPProtocol.DISCONNECT_ID_REQUEST);
			// The binding is dropped when the disconnect is requested, so later requests on that
			// reference fall back to the last connect's unitId.
			connectionUnits.Remove(ps3ComRequest.GetAttribute("communicationReference") ?? string.Empty);
			return ReferenceRequest("DisconnectRequest", ps3ComRequest.GetAttribute("communicationReference"));
		}

		public string ToPs3DisconnectionResponse(XmlReader fdtComResponse)
		{
			return ReferenceResponse(fdtComResponse, "DisconnectResponse", "MBDisconnectResponse");
		}

		public string ToAbortRequest(XmlReader ps3Request)
		{
			MoveTo(ps3Request, ModbusTCPProtocol.ABORT_REQUEST);
			return ReferenceRequest("Abort", ps3Request.GetAttribute("communicationReference"));
		}

		public string ToFdtTransactionRequest(XmlReader ps3ComRequest)
		{
			// Skips the declaration and whitespace so that Name and GetAttribute read the request
			// element.
			while (!ps3ComRequest.IsStartElement() && ps3ComRequest.Read())
			{
			}

			string requestName = ps3ComRequest.Name;
			// The PDU is built before the id is incremented, so a request BuildPdu rejects leaves
			// lastTransactionId and pendingRequest untouched.
			byte[] pdu = BuildPdu(requestName, ps3ComRequest);
			string communicationReference = ps3ComRequest.GetAttribute("communicationReference");

			// The first request gets id 1; after 65535 the id wraps to 0 instead of overflowing.
			lastTransactionId = unchecked((ushort)(lastTransactionId + 1));
			pendingRequest = requestName;
			byte unit;
			// The unit bound to this connection is used if there is one; otherwise, including when
			// the reference is null, the last connect's unitId is used.
			byte[] frame = BuildFrame(lastTransactionId, communicationReference != null && connectionUnits.TryGetValue(communicationReference, out unit) ? unit : unitId, pdu);

			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = StartFdtBuffer(outputXml);
			writer.WriteStartElement("TransactionRequest");
			writer.WriteAttributeString("communicationReference", communicationReference);
			writer.WriteStartElement(_NS_FDT_PREFIX, "CommunicationData", null);
			// The whole frame, MBAP header included, travels as uppercase hex, two digits per
			// byte.
			writer.WriteAttributeString("byteArray", ToHex(frame, 0, frame.Length));
			writer.WriteEndElement();
			writer.WriteEndElement();
			CommonTools.CloseBuffer(writer);
			return outputXml.ToString();
		}

		public string ToPs3TransactionResponse(XmlReader fdtComRequest)
		{
			// No TransactionResponse gives an empty string, and pendingRequest stays set for a
			// later response.
			if (!fdtComRequest.ReadToFollowing("TransactionResponse"))
			{
				return "";
			}
			string communicationReference = fdtComRequest.GetAttribute("communicationReference");
			fdtComRequest.ReadToFollowing("CommunicationData", _NS_FDT_DATATYPES_SCHEMA);
			byte[] frame = FromHex(fdtComRequest.GetAttribute("byteArray"));

			// At least the 7 header bytes plus a function code are needed before any field is
			// read.
			if (frame.Length < MBAP_HEADER_LENGTH + 1)
			{
				throw new FormatException("Modbus TCP response shorter than its MBAP header.");
			}
			ushort transactionId = (ushort)((frame[0] << 8) | frame[1]);
			int frameProtocolId = (frame[2] << 8) | frame[3];
			// The length field counts the unit id and the PDU. For example, a 2-register read
			// answer has a PDU of 1+1+4 = 6 bytes, a frame of 13 bytes and a length of 7 = 13 - 6.
			int length = (frame[4] << 8) | frame[5];
			if (frameProtocolId != 0 || length != frame.Length - 6)
			{
				throw new FormatException("Modbus TCP response with a bad MBAP header.");
			}
			// Only the most recent request's answer is accepted; a late answer to an earlier
			// transaction is rejected.
			if (transactionId != lastTransactionId)
			{
				throw new FormatException("Modbus TCP response to transaction " + transactionId + " while " + lastTransactionId + " is awaited.");
			}

			// None of the checks above clear pendingRequest, so a rejected frame leaves the
			// request still awaited.
			return DecodePdu(communicationReference, frame, MBAP_HEADER_LENGTH);
		}

		public void AppendConnectionInfo(XmlWriter outputWriter, XmlReader ps3Information)
		{
			MoveTo(ps3Information, PS3_ADDRESS_ELT);

			outputWriter.WriteStartElement("BusInformation");
			outputWriter.WriteAttributeString("busCategory", _NS_FDT_DATATYPES_SCHEMA, protocolId);
			outputWriter.WriteStartElement("UserDefinedBus");
			WriteAddress(outputWriter, ps3Information.GetAttribute("ipaddress"),
				ps3Information.GetAttribute("tcpport") ?? DEFAULT_TCP_PORT, ps3Information.GetAttribute("unitid") ?? DEFAULT_UNIT_ID);
			outputWriter.WriteEndElement(); // UserDefinedBus
			outputWriter.WriteEndElement(); // BusInformation
		}

		public void AppendChannelReference(XmlWriter writer)
		{
			ParseProcessChannel();

			// One ChannelReference is written per cached channel, each in process-value mode only.
			foreach (string channelId in processChannels.Keys)
			{
				writer.WriteStartElement("ChannelReference", _NS_FDT_DATATYPES_SCHEMA);
				writer.WriteAttributeString("idref", channelId);
				writer.WriteStartElement("ChannelInformation", _NS_FDT_DATATYPES_SCHEMA);
				writer.WriteStartElement("BusCategories", _NS_FDT_DATATYPES_SCHEMA);
				writer.WriteStartElement("BusCategory", _NS_FDT_DATATYPES_SCHEMA);
				writer.WriteAttributeString("busCategory", protocolId);
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteStartElement("ChannelModes", _NS_FDT_DATATYPES_SCHEMA);
				writer.WriteStartElement("ChannelMode", _NS_FDT_DATATYPES_SCHEMA);
				writer.WriteAttributeString("channelMode", "processValue");
				writer.WriteEndElement(); // ChannelMode
				writer.WriteEndElement(); // ChannelModes
				writer.WriteEndElement(); // ChannelInformation
				writer.WriteEndElement(); // ChannelReference
			}
		}

		public bool SupportsProcessChannel()
		{
			ParseProcessChannel();
			return processChannels.Count > 0;
		}

		public Dictionary<string, string> GetChannels()
		{
			return processChannels;
		}

		public string ToPs3ConnectionInfo(XmlReader fdtConnectionInfo)
		{
			// If no ModbusTCPAddress is found, the reader ends up with no attributes, so the port
			// and unit fall back to 502 and 255.
			fdtConnectionInfo.ReadToFollowing("ModbusTCPAddress");
			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = CommonTools.CreateXmlWriter(true, outputXml);
			CommonTools.StartBuffer(writer, PS3_ADDRESS_ELT, null);
			writer.WriteAttributeString("protocolId", protocolId);
			writer.WriteAttributeString("ipaddress", fdtConnectionInfo.GetAttribute("ipAddress"));
			writer.WriteAttributeString("tcpport", fdtConnectionInfo.GetAttribute("tcpPort") ?? DEFAULT_TCP_PORT);
			writer.WriteAttributeString("unitid", fdtConnectionInfo.GetAttribute("unitId") ?? DEFAULT_UNIT_ID);
			CommonTools.CloseBuffer(writer);
			return outputXml.ToString();
		}

		public void PassProtocolSpecificInfoToDtm(XmlReader fdtConnectionInfo)
		{
			// Modbus TCP channels carry no connection data (rpi...) for the device: nothing to pass.
		}

		public string GetBasicChannelParameter(string channelId)
		{
			// The channel id is used as the id and, with "_TAG" appended, as the tag.
			return String.Format("<?xml version='1.0'?><FDT xmlns='x-schema:FDTBasicChannelParameterSchema.xml' xmlns:fdt='x-schema:FDTDataTypesSchema.xml'><FDTChannelType><fdt:VersionInformation name='' /></FDTChannelType><FDTBasicChannel fdt:tag='{0}_TAG' fdt:id='{0}' /></FDT>", channelId);
		}

		#endregion

		#region Modbus frames

		/// <summary>
		/// Builds the Modbus PDU (function code and data) of a PS3 transaction request.
		/// </summary>
		private static byte[] BuildPdu(string requestName, XmlReader request)
		{
			switch (requestName)
			{
				case ModbusTCPProtocol.READ_HOLDING_REGISTERS_REQUEST:
					// For example, startAddress 100 and quantity 2 give the bytes 03 00 64 00 02.
					return Pdu(FC_READ_HOLDING_REGISTERS, Word(request, "startAddress"), Word(request, "quantity"));
				case ModbusTCPProtocol.WRITE_SINGLE_REGISTER_REQUEST:
					return Pdu(FC_WRITE_SINGLE_REGISTER, Word(request, "address"), Word(request, "value"));
				case ModbusTCPProtocol.WRITE_MULTIPLE_REGISTER_REQUEST:
				{
					byte[] values = FromHex(request.GetAttribute("value"));
					// The hex value must hold a whole, non-zero number of 2-byte registers,
					// because the register count is derived as byte count / 2.
					if (values.Length == 0 || values.Length % 2 != 0)
					{
						throw new FormatException("Write multiple registers: the value must hold whole registers.");
					}
					// The layout is function code, start address, register count, byte count, then
					// values. For example, start 100 with value "000A0014" gives 10 00 64 00 02 04
					// 00 0A 00 14.
					byte[] head = Pdu(FC_WRITE_MULTIPLE_REGISTERS, Word(request, "startAddress"), (ushort)(values.Length / 2));
					byte[] pdu = new byte[head.Length + 1 + values.Length];
					head.CopyTo(pdu, 0);
					pdu[head.Length] = (byte)values.Length;
					values.CopyTo(pdu, head.Length + 1);
					return pdu;
				}
				case ModbusTCPProtocol.DEVICE_IDENTIFICATION_REQUEST:
				{
					// Missing attributes default to read code 1 and object id 0.
					string readCode = request.GetAttribute("readDeviceIdCode");
					string objectId = request.GetAttribute("objectId");
					return new byte[]
					{
						FC_ENCAPSULATED_INTERFACE, MEI_READ_DEVICE_IDENTIFICATION,
						readCode == null ? (byte)1 : byte.Parse(readCode, CultureInfo.InvariantCulture),
						objectId == null ? (byte)0 : byte.Parse(objectId, CultureInfo.InvariantCulture)
					};
				}
				case ModbusTCPProtocol.DIAGNOSTIC_REQUEST:
					return Pdu(FC_DIAGNOSTICS, Word(request, "subFunction"), Word(request, "data"));
				case ModbusTCPProtocol.PRIVATE_REQUEST_REQUEST:
					// The hex string is sent as the complete PDU, function code included, without
					// any check.
					return FromHex(request.GetAttribute("privateRequest"));
				default:
					throw new ArgumentException("No Modbus TCP transaction for '" + requestName + "'.");
			}
		}

		/// <summary>
		/// Decodes the PDU of a response frame into the PS3 response of the pending request.
		/// </summary>
		private string DecodePdu(string communicationReference, byte[] frame, int pduStart)
		{
			byte functionCode = frame[pduStart];
			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = CommonTools.CreateXmlWriter(true, outputXml);

			// For private requests the raw PDU is returned even when the exception bit is set,
			// leaving interpretation to the caller.
			if ((functionCode & EXCEPTION_FLAG) != 0 && pendingRequest != ModbusTCPProtocol.PRIVATE_REQUEST_REQUEST)
			{
				writer.WriteStartElement(ModbusTCPProtocol.MODBUS_ERROR);
				writer.WriteAttributeString("communicationReference", communicationReference);
				// Masking off the flag restores the requested code, e.g. 0x90 becomes 16; the
				// exception code is the next byte.
				writer.WriteAttributeString("functionCode", (functionCode & ~EXCEPTION_FLAG).ToString(CultureInfo.InvariantCulture));
				writer.WriteAttributeString("exceptionCode", frame[pduStart + 1].ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				switch (pendingRequest)
				{
					case ModbusTCPProtocol.READ_HOLDING_REGISTERS_REQUEST:
						CheckFunctionCode(functionCode, FC_READ_HOLDING_REGISTERS);
						writer.WriteStartElement(ModbusTCPProtocol.READ_HOLDING_REGISTERS_RESPONSE);
						writer.WriteAttributeString("communicationReference", communicationReference);
						// The byte after the function code is the data byte count, and exactly
						// that many register bytes are returned as hex.
						writer.WriteAttributeString("value", ToHex(frame, pduStart + 2, frame[pduStart + 1]));
						break;
					case ModbusTCPProtocol.WRITE_SINGLE_REGISTER_REQUEST:
						CheckFunctionCode(functionCode, FC_WRITE_SINGLE_REGISTER);
						writer.WriteStartElement(ModbusTCPProtocol.WRITE_SINGLE_REGISTER_RESPONSE);
						writer.WriteAttributeString("communicationReference", communicationReference);
						// Write responses echo address and value, or start and quantity, as
						// big-endian words after the function code.
						writer.WriteAttributeString("address", ReadWord(frame, pduStart + 1).ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("value", ReadWord(frame, pduStart + 3).ToString(CultureInfo.InvariantCulture));
						break;
					case ModbusTCPProtocol.WRITE_MULTIPLE_REGISTER_REQUEST:
						CheckFunctionCode(functionCode, FC_WRITE_MULTIPLE_REGISTERS);
						writer.WriteStartElement(ModbusTCPProtocol.WRITE_MULTIPLE_REGISTER_RESPONSE);
						writer.WriteAttributeString("communicationReference", communicationReference);
						writer.WriteAttributeString("startAddress", ReadWord(frame, pduStart + 1).ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("quantity", ReadWord(frame, pduStart + 3).ToString(CultureInfo.InvariantCulture));
						break;
					case ModbusTCPProtocol.DEVICE_IDENTIFICATION_REQUEST:
						CheckFunctionCode(functionCode, FC_ENCAPSULATED_INTERFACE);
						writer.WriteStartElement(ModbusTCPProtocol.DEVICE_IDENTIFICATION_RESPONSE);
						writer.WriteAttributeString("communicationReference", communicationReference);
						WriteIdentificationObjects(writer, frame, pduStart);
						break;
					case ModbusTCPProtocol.DIAGNOSTIC_REQUEST:
						CheckFunctionCode(functionCode, FC_DIAGNOSTICS);
						writer.WriteStartElement(ModbusTCPProtocol.DIAGNOSTIC_RESPONSE);
						writer.WriteAttributeString("communicationReference", communicationReference);
						writer.WriteAttributeString("subFunction", ReadWord(frame, pduStart + 1).ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("data", ReadWord(frame, pduStart + 3).ToString(CultureInfo.InvariantCulture));
						break;
					// Reached for private requests and also when nothing is pending, such as a
					// second response after a decode.
					default:
						writer.WriteStartElement(ModbusTCPProtocol.PRIVATE_REQUEST_RESPONSE);
						writer.WriteAttributeString("communicationReference", communicationReference);
						// The whole PDU, from the function code to the end of the frame, is
						// returned as hex.
						writer.WriteAttributeString("value", ToHex(frame, pduStart, frame.Length - pduStart));
						break;
				}
			}
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			// Cleared only after a successful decode, so a later response without a new request
			// falls into the private-request branch.
			pendingRequest = null;
			return outputXml.ToString();
		}

		/// <summary>
		/// Writes the objects of a read device identification response (MEI 0x0E): conformity, more follows, next
		/// object id, number of objects, then id, length and value of each object.
		/// </summary>
		private static void WriteIdentificationObjects(XmlWriter writer, byte[] frame, int pduStart)
		{
			// Skips the function code and the MEI type byte to reach the read device id code.
			int position = pduStart + 2;
			writer.WriteAttributeString("readDeviceIdCode", frame[position].ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("conformityLevel", frame[position + 1].ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("moreFollows", frame[position + 2].ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("nextObjectId", frame[position + 3].ToString(CultureInfo.InvariantCulture));
			int count = frame[position + 4];
			position += 5;
			for (int i = 0; i < count; i++)
			{
				// Each object is its id byte, a length byte, then that many ASCII bytes; position
				// advances by 2 + length.
				int length = frame[position + 1];
				writer.WriteStartElement("Object");
				writer.WriteAttributeString("id", frame[position].ToString(CultureInfo.InvariantCulture));
				writer.WriteAttributeString("value", Encoding.ASCII.GetString(frame, position + 2, length));
				writer.WriteEndElement();
				position += 2 + length;
			}
		}

		/// <summary>
		/// A Modbus TCP frame: MBAP header (transaction id, protocol id 0, length of unit id + PDU, unit id) then the PDU.
		/// </summary>
		private static byte[] BuildFrame(ushort transactionId, byte unit, byte[] pdu)
		{
			// Bytes 2 and 3 stay zero, which is the Modbus protocol id that
			// ToPs3TransactionResponse checks for.
			byte[] frame = new byte[MBAP_HEADER_LENGTH + pdu.Length];
			frame[0] = (byte)(transactionId >> 8);
			frame[1] = (byte)transactionId;
			// The length includes the unit id byte, so a 5-byte PDU gives a length of 6 and a
			// 12-byte frame.
			frame[4] = (byte)((pdu.Length + 1) >> 8);
			frame[5] = (byte)(pdu.Length + 1);
			frame[6] = unit;
			pdu.CopyTo(frame, MBAP_HEADER_LENGTH);
			return frame;
		}

		private static byte[] Pdu(byte functionCode, ushort first, ushort second)
		{
			// Both words are written big-endian, high byte first, as Modbus requires.
			return new byte[] { functionCode, (byte)(first >> 8), (byte)first, (byte)(second >> 8), (byte)second };
		}

		private static void CheckFunctionCode(byte received, byte expected)
		{
			if (received != expected)
			{
				throw new FormatException("Modbus TCP response with function code " + received + " to a request of function code " + expected + ".");
			}
		}

		private static ushort Word(XmlReader request, string attributeName)
		{
			// ushort.Parse fails when the attribute is missing or outside 0..65535, which rejects
			// the request before any frame is built.
			return ushort.Parse(request.GetAttribute(attributeName), CultureInfo.InvariantCulture);
		}

		private static ushort ReadWord(byte[] frame, int position)
		{
			return (ushort)((frame[position] << 8) | frame[position + 1]);
		}

		private static string ToHex(byte[] bytes, int start, int count)
		{
			StringBuilder hex = new StringBuilder(count * 2);
			for (int i = start; i < start + count; i++)
			{
				hex.Append(bytes[i].ToString("X2", CultureInfo.InvariantCulture));
			}
			return hex.ToString();
		}

		private static byte[] FromHex(string hex)
		{
			if (string.IsNullOrEmpty(hex))
			{
				return new byte[0];
			}
			// A null or empty string gives an empty array; with an odd number of digits the last
			// digit is ignored.
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
			return bytes;
		}

		#endregion

		#region Messages utilities

		private static void MoveTo(XmlReader reader, string elementName)
		{
			// When the reader is not already on the element it reads forward; if the element is
			// absent, the reader ends and later GetAttribute calls return null.
			if (reader.Name != elementName)
			{
				reader.ReadToFollowing(elementName);
			}
		}

		private static string ReadMatch(XmlReader reader, string elementName)
		{
			// The value is taken from the match attribute of the first RegExpr following the
			// element, not from the element itself.
			if (reader.ReadToFollowing(elementName) && reader.ReadToFollowing("RegExpr"))
			{
				return reader.GetAttribute("match");
			}
			return string.Empty;
		}

		private static XmlWriter StartFdtBuffer(StringBuilder outputXml)
		{
			XmlWriter writer = CommonTools.CreateXmlWriter(true, outputXml);
			CommonTools.StartBuffer(writer, FDT_ROOT_ELT, _NS_MB_COM_SCHEMA, new KeyValuePair<string, string>(_NS_FDT_PREFIX, _NS_FDT_DATATYPES_SCHEMA));
			return writer;
		}

		private static void WriteAddress(XmlWriter writer, string ipAddress, string tcpPort, string unit)
		{
			writer.WriteStartElement("ModbusTCPAddress");
			writer.WriteAttributeString("ipAddress", ipAddress);
			writer.WriteAttributeString("tcpPort", tcpPort);
			writer.WriteAttributeString("unitId", unit);
			writer.WriteEndElement();
		}

		private static string ReferenceRequest(string fdtElement, string communicationReference)
		{
			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = StartFdtBuffer(outputXml);
			writer.WriteStartElement(fdtElement);
			writer.WriteAttributeString("communicationReference", communicationReference);
			writer.WriteEndElement();
			CommonTools.CloseBuffer(writer);
			return outputXml.ToString();
		}

		/// <summary>
		/// An empty string signals that the expected FDT element was absent; callers such as
		/// ToPs3ConnectionResponse test for it.
		/// </summary>
		private static string ReferenceResponse(XmlReader fdtComResponse, string fdtElement, string ps3Element)
		{
			if (!fdtComResponse.ReadToFollowing(fdtElement))
			{
				return "";
			}
			StringBuilder outputXml = new StringBuilder();
			XmlWriter writer = CommonTools.CreateXmlWriter(true, outputXml);
			writer.WriteStartElement(ps3Element);
			writer.WriteAttributeString("communicationReference", fdtComResponse.GetAttribute("communicationReference"));
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			return outputXml.ToString();
		}

		/// <summary>
		/// Reads the process channels of the device (internal service GetModbusTCPChannels) and keeps the FDT channel
		/// parameters of each, by channel id.
		/// </summary>
		private void ParseProcessChannel()
		{
			// A new dictionary is built on every call, so a dictionary already returned by
			// GetChannels keeps the older contents.
			processChannels = new Dictionary<string, string>();
			object[] result = communicationManager.servicesProvider.ExecuteInternalService("GetModbusTCPChannels", new String[] { String.Empty });
			// Anything other than a single non-empty string result leaves the cache empty, and
			// SupportsProcessChannel then returns false.
			string channels = (result != null && result.Length == 1) ? result[0] as string : null;
			if (string.IsNullOrEmpty(channels))
			{
				return;
			}

			XmlReader reader = CommonTools.CreateXmlReader(channels, true, true, true);
			while (reader.ReadToFollowing("Channel"))
			{
				StringBuilder outputXml = new StringBuilder();
				XmlWriter writer = CommonTools.CreateXmlWriter(true, outputXml);
				CommonTools.StartBuffer(writer, FDT_ROOT_ELT, _NS_MB_PARAM_SCHEMA, new KeyValuePair<string, string>(_NS_FDT_PREFIX, _NS_FDT_DATATYPES_SCHEMA));
				writer.WriteStartElement("FDTChannel");
				// The channel attributes are copied one by one into an FDTChannel buffer; absent
				// ones are written with no value.
				writer.WriteAttributeString(_NS_FDT_PREFIX, "id", null, reader.GetAttribute("id"));
				writer.WriteAttributeString(_NS_FDT_PREFIX, "tag", null, reader.GetAttribute("tag"));
				writer.WriteAttributeString(_NS_FDT_PREFIX, "descriptor", null, reader.GetAttribute("descriptor"));
				writer.WriteAttributeString(_NS_FDT_PREFIX, "signalType", null, reader.GetAttribute("signalType"));
				writer.WriteAttributeString(_NS_FDT_PREFIX, "protectedByChannelAssignment", null, reader.GetAttribute("protectedByChannelAssignment"));
				writer.WriteStartElement("ModbusData");
				writer.WriteAttributeString("nodeId", reader.GetAttribute("nodeId"));
				writer.WriteAttributeString("address", reader.GetAttribute("address"));
				writer.WriteAttributeString("modbusDataTypes", reader.GetAttribute("modbusDataTypes"));
				writer.WriteAttributeString("quantity", reader.GetAttribute("quantity"));
				writer.WriteAttributeString("iecDataType", reader.GetAttribute("iecDataType"));
				writer.WriteAttributeString("dataType", reader.GetAttribute("dataType"));
				writer.WriteEndElement(); // ModbusData
				writer.WriteEndElement(); // FDTChannel
				CommonTools.CloseBuffer(writer);
				// Keyed by channel id, so a repeated id keeps only the last channel's parameters.
				processChannels[reader.GetAttribute("id")] = outputXml.ToString();
			}
		}

		#endregion
	}
}

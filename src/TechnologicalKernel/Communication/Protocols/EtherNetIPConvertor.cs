/*
 * Translates EtherNet/IP communication messages between two XML dialects. One dialect uses flat
 * elements whose data sits in attributes, such as EIPConnectRequest and EIPDataExchangeResponse.
 * The other is FDT documents that use cip, cippar and fdt prefixed schemas. Connect, disconnect,
 * abort and connection-info messages each have a dedicated method, while data-exchange and error
 * messages in both directions are dispatched by element name through one shared delegate table.
 * Channel and connection data comes from the "GetEtherNetIPChannels" internal service and is
 * cached in fields. AppendConnectionInfo's connection lists and AppendChannelReference's
 * references are therefore filled only after a parse has run through SupportsProcessChannel or
 * AppendChannelReference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using CommonTools.IO;
using KernelInterfaces.Architecture;
using Tools.EIP;
using TechnologicalKernel.Shared;

namespace TechnologicalKernel.Communication.Protocols {
	using CommonTools = TechnologicalKernel.Shared.CommonTools;

	#region Convertor

	/// <summary>
	/// Keeps per-instance cached channel state (parsed, processChannels,
	/// etherNetProcessChannelInfo), so one instance serves one communication manager. The
	/// FDT-facing and PS3-facing builders share that cache.
	/// </summary>
	internal class EtherNetIPConvertor : IProtocolConvertor {
		readonly FilesManager filesManager;
		readonly string systemTag;
		EtherNetIPProtocol protocol;
		/// <summary>
		/// Maps the name of the element the reader is positioned on to the method that converts it.
		/// Both ToFdtTransactionRequest and ToPs3TransactionResponse look up this same table.
		/// </summary>
		Dictionary<string, TransactionConvertor> transactionConvertors;
		/// <summary>
		/// Prefix/schema pairs passed to CommonTools.StartBuffer so that later WriteStartElement
		/// calls with a cip or fdt prefix and a null namespace can resolve to these schemas.
		/// </summary>
		readonly KeyValuePair<string, string> cipDataTypeSchemaNS = new KeyValuePair<string, string>(_NS_CIP_DATATYPE_PREFIX, _NS_CIP_DATATYPE_SCHEMA);
		readonly KeyValuePair<string, string> fdtDataTypeSchemaNS = new KeyValuePair<string, string>(_NS_FDT_PREFIX, _NS_FDT_DATATYPES_SCHEMA);

		/// <summary>
		/// Set by ParseProcessChannel and cleared at the end of AppendChannelReference, so a parse
		/// done by SupportsProcessChannel is reused by exactly one following AppendChannelReference
		/// call.
		/// </summary>
		bool parsed;
		CommunicationManager communicationManager;
		/// <summary>
		/// Maps each channel ID to a complete FDT channel-parameter document built by
		/// GetFDTChannelInfo. It stays null until the first successful parse.
		/// </summary>
		Dictionary<string, string> processChannels;
		/// <summary>
		/// The last EtherNetProcessChannelInfo returned by the internal service. When it is null,
		/// the connection and assembly-member lists are written as empty elements.
		/// </summary>
		EtherNetProcessChannelInfo etherNetProcessChannelInfo;

		/// <summary>
		/// Takes a reader positioned on, or before, the message element and returns the converted
		/// XML. The response converters return null when the element name or status does not match.
		/// </summary>
		private delegate string TransactionConvertor(XmlReader argument);
		/// <summary>
		/// Written as the busCategory value wherever this convertor labels FDT output, and returned
		/// by GetManagedProtocolId.
		/// </summary>
		const string protocolId = "6cd80f51-019d-4e60-aeac-b10144943b4b";

		#region Constants

		private const string FDT_ROOT_ELT = "FDT";
		
		private const string _NS_FDT_PREFIX = "fdt";
		private const string _NS_FDT_DATATYPES_SCHEMA = "x-schema:FDTDataTypesSchema.xml";
		private const string O_DEVICE_TYPE_IDENT_NS = "x-schema:DTMDeviceTypeIdentSchema.xml";
		
		private const string _NS_CIP_DATATYPE_SCHEMA = "x-schema:DTMCIPDataTypeSchema.xml";
		private const string _NS_CIP_DATATYPE_PREFIX = "cip";

		private const string _NS_CIP_IDENT_SCHEMA = "x-schema:FDTCIPIdentSchema.xml";
		private const string _NS_CIP_IDENT_PREFIX = "cipident";

		private const string _NS_CIP_DTM_PARAM_SCHEMA = "x-schema:FDTCIPDTMParameterSchema.xml";
		private const string _NS_CIP_DTM_PARAM_PREFIX = "cippar";
		
		private const string _NS_CIP_COM_SCHEMA = "x-schema:FDTCIPCommunicationSchema.xml";

		#endregion

		#region Public Methods

		/// <summary>
		/// Registers exactly three transaction converters. The key is the element name the reader
		/// will be on when dispatch happens; a duplicate key would make Dictionary.Add throw here.
		/// </summary>
		public EtherNetIPConvertor(EtherNetIPProtocol protocol, CommunicationManager communicationManager, string systemTag) {
			this.communicationManager = communicationManager;
			this.filesManager = communicationManager.FilesManager;
			this.systemTag = systemTag;
			this.protocol = protocol;

			transactionConvertors = new Dictionary<string, TransactionConvertor>();

			// EIPDataExchangeRequest arrives from the PS3 side, while DataExchangeResponse and
			// CommunicationError arrive inside FDT responses.
			transactionConvertors.Add("EIPDataExchangeRequest", new TransactionConvertor(this.ToDataExchangeRequest));
			transactionConvertors.Add("DataExchangeResponse", new TransactionConvertor(this.ToDataExchangeResponse));
			transactionConvertors.Add("CommunicationError", new TransactionConvertor(this.ToEIPCommunicationError));
		}

		/// <summary>
		/// Builds an FDT DeviceIdentifications document from a GetSupportedDevicesByEIPRet reply.
		/// Each identity field is the "match" attribute of the RegExpr element that follows that
		/// field's element.
		/// </summary>
		public string FromPS3DeviceIdentificationToFdt(string fromPS3DeviceIdentificationToFdt) {
			XmlReader setIdentRequest;
			XmlWriter outputWriter;
			StringBuilder outputXml;

			KeyValuePair<string, string> cipDataType = new KeyValuePair<string, string>(_NS_CIP_DATATYPE_PREFIX, _NS_CIP_DATATYPE_SCHEMA);
			KeyValuePair<string, string> cipIdent = new KeyValuePair<string, string>(_NS_CIP_IDENT_PREFIX, _NS_CIP_IDENT_SCHEMA);

			string vendorId, deviceType, productCode, majorRevision, minorRevision;
			string serialNumber, productName;
			
			outputXml = new StringBuilder();

			// The input string is handed to CommonTools.CreateXmlReader together with
			// filesManager; how the string is interpreted is decided there.
			setIdentRequest = CommonTools.CreateXmlReader(filesManager, fromPS3DeviceIdentificationToFdt, true, true, true);
			// Remembered rather than acted on at once, so every read below still runs; only
			// afterwards does a missing element turn into an exception.
			bool getDevicesFound = setIdentRequest.ReadToFollowing("GetSupportedDevicesByEIPRet");

			// ReadToFollowing only moves forward, so the fields must appear in this exact order.
			// If one is absent, the reader runs to the end and that field and all later ones come
			// back null.
			setIdentRequest.ReadToFollowing("VendorId");
			setIdentRequest.ReadToFollowing("RegExpr");
			vendorId = setIdentRequest.GetAttribute("match");

			setIdentRequest.ReadToFollowing("DeviceType");
			setIdentRequest.ReadToFollowing("RegExpr");
			deviceType = setIdentRequest.GetAttribute("match");

			setIdentRequest.ReadToFollowing("ProductCode");
			setIdentRequest.ReadToFollowing("RegExpr");
			productCode = setIdentRequest.GetAttribute("match");

			setIdentRequest.ReadToFollowing("MajorRevision");
			setIdentRequest.ReadToFollowing("RegExpr");
			majorRevision = setIdentRequest.GetAttribute("match");

			setIdentRequest.ReadToFollowing("MinorRevision");
			setIdentRequest.ReadToFollowing("RegExpr");
			minorRevision = setIdentRequest.GetAttribute("match");

			setIdentRequest.ReadToFollowing("ProductName");
			setIdentRequest.ReadToFollowing("RegExpr");
			productName = setIdentRequest.GetAttribute("match");

			setIdentRequest.ReadToFollowing("SerialNumber");
			setIdentRequest.ReadToFollowing("RegExpr");
			serialNumber = setIdentRequest.GetAttribute("match");

			outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

			// Output is assembled only if the reply element was found. Otherwise an XmlException
			// is thrown and nothing is returned.
			if (getDevicesFound) {
				// Declares the fdt, cip and cipident prefixes on the FDT root; no default schema
				// is given because each child element names its own namespace.
				CommonTools.StartBuffer(outputWriter, FDT_ROOT_ELT, null, fdtDataTypeSchemaNS, cipDataType, cipIdent);
				outputWriter.WriteStartElement("DeviceIdentifications", "x-schema:FDTCIPDeviceTypeIdentSchema.xml");
				// Attributes with an explicit namespace URI get whichever in-scope prefix maps to
				// it, here the fdt prefix from StartBuffer.
				outputWriter.WriteAttributeString("busCategory", _NS_FDT_DATATYPES_SCHEMA, protocolId);
				outputWriter.WriteStartElement("DeviceIdentification");
				outputWriter.WriteAttributeString("idDTMSupportLevel", _NS_CIP_IDENT_SCHEMA, "specificSupport");
				WriteOneElementWithOneAttribute(outputWriter, "IdBusProtocol", "busProtocol", _NS_CIP_IDENT_SCHEMA, "protocol_CIP_EthernetIP");
				// The attributes are written in a different order than they were read
				// (serialNumber before productName); the order of attributes carries no meaning in
				// XML.
				outputWriter.WriteStartElement("CIPDeviceIdentity", _NS_CIP_DATATYPE_SCHEMA);
				outputWriter.WriteAttributeString("vendorID", vendorId);
				outputWriter.WriteAttributeString("deviceType", deviceType);
				outputWriter.WriteAttributeString("productCode", productCode);
				outputWriter.WriteAttributeString("majorRevision", majorRevision);
				outputWriter.WriteAttributeString("minorRevision", minorRevision);
				outputWriter.WriteAttributeString("serialNumber", serialNumber);
				outputWriter.WriteAttributeString("productName", productName);
				outputWriter.WriteEndElement();
				outputWriter.WriteEndElement();
				outputWriter.WriteEndElement();
			} else {
				throw new XmlException("Cannot find the 'GetSupportedDevicesByEIPRet' element.");
			}

			CommonTools.CloseBuffer(outputWriter);
			return outputXml.ToString();
		}

		public string GetManagedProtocolId() {
			return EtherNetIPConvertor.protocolId;
		}

		/// <summary>
		/// Returns an FDT ConnectRequest carrying only the extended identifier, nested as
		/// ConnectRequest/CIPPath/CIPNodeID/ExtendedIdentifier.
		/// </summary>
		public string ToFdtConnectionRequest(XmlReader ps3ComRequest) {
			// If the reader already sits on the request element, ReadToFollowing is skipped,
			// because it would search past the current node and miss it.
			if (ps3ComRequest.Name != "EIPConnectRequest") {
  				ps3ComRequest.ReadToFollowing("EIPConnectRequest");
			}
			string extIdentifier = ps3ComRequest.GetAttribute("extendedIdentifier");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);
			
			// Uses the CIP communication schema as the default and declares fdt and cip. The
			// prefixed WriteStartElement calls with a null namespace below depend on the cip
			// prefix already being in scope.
			CommonTools.StartBuffer(outputWriter, FDT_ROOT_ELT, _NS_CIP_COM_SCHEMA, fdtDataTypeSchemaNS, cipDataTypeSchemaNS);
			outputWriter.WriteStartElement("ConnectRequest");
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPPath", null);
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPNodeID", null);
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "ExtendedIdentifier", null);
			outputWriter.WriteAttributeString("extendedIdentifier", extIdentifier);
			outputWriter.WriteEndElement(); // ExtendedIdentifier
			outputWriter.WriteEndElement(); // CIP_NODE_ID
			outputWriter.WriteEndElement(); // CIP_PATH
			outputWriter.WriteEndElement(); // ConnectRequest

			CommonTools.CloseBuffer(outputWriter);
			return outputXml.ToString();
		}

		/// <summary>
		/// Returns an empty string when no ConnectResponse exists. Otherwise it flattens status,
		/// extended identifier and device identity into attributes on a single EIPConnectResponse
		/// element.
		/// </summary>
		public string ToPs3ConnectionResponse(XmlReader fdtComResponse) {
			if (!fdtComResponse.ReadToFollowing("ConnectResponse")) {
				return "";
			}
			string communicationReference = fdtComResponse.GetAttribute("communicationReference");

			// Searches by local name in the CIP data-type namespace, so the element's prefix does
			// not matter.
			fdtComResponse.ReadToFollowing("CIPDevice", _NS_CIP_DATATYPE_SCHEMA);
			string cipStatus = fdtComResponse.GetAttribute("cipStatus");

			// This overload matches the qualified name, unlike the namespace-aware searches on
			// either side of it. The attribute itself is then read as a namespace-qualified
			// attribute.
			fdtComResponse.ReadToFollowing("ExtendedIdentifier");
			string extendedIdentifier = fdtComResponse.GetAttribute("extendedIdentifier", _NS_CIP_DATATYPE_SCHEMA);

			fdtComResponse.ReadToFollowing("CIPDeviceIdentity", _NS_CIP_DATATYPE_SCHEMA);
			string vendorId = fdtComResponse.GetAttribute("vendorID");
			string deviceType = fdtComResponse.GetAttribute("deviceType");
			string productCode = fdtComResponse.GetAttribute("productCode");
			string majorRevision = fdtComResponse.GetAttribute("majorRevision");
			string minorRevision = fdtComResponse.GetAttribute("minorRevision");
			string serialNumber = fdtComResponse.GetAttribute("serialNumber");
			string productName = fdtComResponse.GetAttribute("productName");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);
			
			// PS3-side replies are written without StartBuffer/CloseBuffer. The writer is flushed
			// and closed directly so the StringBuilder holds the complete element before ToString.
			outputWriter.WriteStartElement("EIPConnectResponse");
			outputWriter.WriteAttributeString("communicationReference", communicationReference);
			outputWriter.WriteAttributeString("status", cipStatus);
			outputWriter.WriteAttributeString("ExtendedId", extendedIdentifier);
			outputWriter.WriteAttributeString("vendorId", vendorId);
			outputWriter.WriteAttributeString("deviceType", deviceType);
			outputWriter.WriteAttributeString("productCode", productCode);
			outputWriter.WriteAttributeString("majorRevision", majorRevision);
			outputWriter.WriteAttributeString("minorRevision", minorRevision);
			outputWriter.WriteAttributeString("serialNumber", serialNumber);
			outputWriter.WriteAttributeString("productName", productName);
			outputWriter.WriteEndElement(); // EIPConnectResponse
			outputWriter.Flush();
			outputWriter.Close();

			return outputXml.ToString();
		}

		/// <summary>
		/// Produces an FDT DisconnectRequest that carries over only the communicationReference
		/// attribute.
		/// </summary>
		public string ToFdtDisconnectionRequest(XmlReader ps3ComRequest) {
			if (ps3ComRequest.Name != "EIPDisconnectRequest") {
					ps3ComRequest.ReadToFollowing("EIPDisconnectRequest");
			}
			string communicationReference = ps3ComRequest.GetAttribute("communicationReference");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);
			
			CommonTools.StartBuffer(outputWriter, FDT_ROOT_ELT, _NS_CIP_COM_SCHEMA, fdtDataTypeSchemaNS, cipDataTypeSchemaNS);
			outputWriter.WriteStartElement("DisconnectRequest");
			outputWriter.WriteAttributeString("communicationReference", communicationReference);
			outputWriter.WriteEndElement(); // DisconnectRequest
			CommonTools.CloseBuffer(outputWriter);

			return outputXml.ToString();
		}

		/// <summary>
		/// Mirrors ToPs3ConnectionResponse: an empty string when no DisconnectResponse is found,
		/// otherwise an EIPDisconnectResponse carrying the same communicationReference.
		/// </summary>
		public string ToPs3DisconnectionResponse(XmlReader fdtComResponse) {
			if (!fdtComResponse.ReadToFollowing("DisconnectResponse")) {
				return "";
			}
			string communicationReference = fdtComResponse.GetAttribute("communicationReference");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

			outputWriter.WriteStartElement("EIPDisconnectResponse");
			outputWriter.WriteAttributeString("communicationReference", communicationReference);
			outputWriter.WriteEndElement(); // EIPDisconnectResponse
			outputWriter.Flush();
			outputWriter.Close();

			return outputXml.ToString();
		}

		/// <summary>
		/// Builds an FDT Abort element from the communicationReference of an EIPAbortRequest, using
		/// the same root and namespaces as the other FDT requests.
		/// </summary>
		public string ToAbortRequest(XmlReader ps3Request) {
			if (ps3Request.Name != "EIPAbortRequest") {
					ps3Request.ReadToFollowing("EIPAbortRequest");
			}
			string communicationReference = ps3Request.GetAttribute("communicationReference");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

			CommonTools.StartBuffer(outputWriter, FDT_ROOT_ELT, _NS_CIP_COM_SCHEMA, fdtDataTypeSchemaNS, cipDataTypeSchemaNS);
			outputWriter.WriteStartElement("Abort");
			outputWriter.WriteAttributeString("communicationReference", communicationReference);
			outputWriter.WriteEndElement();
			CommonTools.CloseBuffer(outputWriter);

			return outputXml.ToString();
		}

		/// <summary>
		/// Skips declarations, whitespace and other non-element nodes up to the first element, then
		/// dispatches on that element's name.
		/// </summary>
		public string ToFdtTransactionRequest(XmlReader ps3ComRequest) {
			// Go to the details
			bool found = true;
			// IsStartElement calls MoveToContent, so the loop normally stops on the first element.
			// It also ends if Read reports end of input.
			while (!ps3ComRequest.IsStartElement() && found) {
				found = ps3ComRequest.Read();
			}

			string rootName = ps3ComRequest.Name;
			// Only the three names registered in the constructor work here; any other name makes
			// the dictionary indexer throw KeyNotFoundException.
			return transactionConvertors[rootName](ps3ComRequest);
		}

		/// <summary>
		/// Consumes the outer start element (the FDT wrapper) first, so dispatch happens on its
		/// first child, for example DataExchangeResponse or CommunicationError.
		/// </summary>
		public string ToPs3TransactionResponse(XmlReader fdtComRequest) {
			bool found = true;

			fdtComRequest.ReadStartElement();
			while (!fdtComRequest.IsStartElement() && found) {
				found = fdtComRequest.Read();
			}

			string rootName = fdtComRequest.Name;
			return transactionConvertors[rootName](fdtComRequest);
		}

		/// <summary>
		/// Writes a BusInformation/UserDefinedBus/CIPNode block into the caller's writer. The input
		/// is the EIPConnectionInfo element produced by ToPs3ConnectionInfo, plus an optional
		/// following CIPDeviceIdentity.
		/// </summary>
		public void AppendConnectionInfo(XmlWriter outputWriter, XmlReader ps3Information) {
			if (ps3Information.Name != "EIPConnectionInfo") {
				ps3Information.ReadToFollowing("EIPConnectionInfo");
			}

			// ToPs3ConnectionInfo writes this value under the attribute name "ExtendedId", so the
			// two names must stay in step.
			string extenedIdentifier = ps3Information.GetAttribute("ExtendedId");

			string vendorId = string.Empty;
			string deviceType = string.Empty;
			string productCode = string.Empty;
			string majorRevision = string.Empty;
			string minorRevision = string.Empty;
			string productName = string.Empty;
			string serialNumber = string.Empty;
			// ReadToFollowing searches the rest of the document, not just the EIPConnectionInfo
			// subtree. When no identity is found, every identity attribute is written as an empty
			// string.
			if(ps3Information.ReadToFollowing("CIPDeviceIdentity")) {
				// The input uses "vendorId" while the FDT output below uses "vendorID"; each name
				// follows its own side's format.
				vendorId = ps3Information.GetAttribute("vendorId");
				deviceType = ps3Information.GetAttribute("deviceType");
				productCode = ps3Information.GetAttribute("productCode");
				majorRevision = ps3Information.GetAttribute("majorRevision");
				minorRevision = ps3Information.GetAttribute("minorRevision");
				productName = ps3Information.GetAttribute("productName");
				serialNumber = ps3Information.GetAttribute("serialNumber");
			}
			
			outputWriter.WriteStartElement("BusInformation");
			outputWriter.WriteAttributeString("busCategory", _NS_FDT_DATATYPES_SCHEMA, protocolId);
			outputWriter.WriteStartElement("UserDefinedBus");
			// Declares the cippar and cip prefixes on this element itself, because the caller's
			// writer is not known to have them in scope. The prefixed elements below resolve
			// against these declarations.
			outputWriter.WriteAttributeString("xmlns", _NS_CIP_DTM_PARAM_PREFIX, null, _NS_CIP_DTM_PARAM_SCHEMA);
			outputWriter.WriteAttributeString("xmlns", _NS_CIP_DATATYPE_PREFIX, null, _NS_CIP_DATATYPE_SCHEMA);
			outputWriter.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "CIPNode", null);
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPDeviceIdentity", null);
			outputWriter.WriteAttributeString("vendorID", vendorId);
			outputWriter.WriteAttributeString("deviceType", deviceType);
			outputWriter.WriteAttributeString("productCode", productCode);
			outputWriter.WriteAttributeString("majorRevision", majorRevision);
			outputWriter.WriteAttributeString("minorRevision", minorRevision);
			outputWriter.WriteAttributeString("serialNumber", serialNumber);
			outputWriter.WriteAttributeString("productName", productName);
			outputWriter.WriteEndElement();
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPNodeID", null);
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "ExtendedIdentifier", null);
			outputWriter.WriteAttributeString("extendedIdentifier", extenedIdentifier);
			outputWriter.WriteEndElement(); // EXTENDED_IDENTIFIER
			outputWriter.WriteEndElement(); // CIP_NODE_ID
			// These three lists come from etherNetProcessChannelInfo, so they are empty unless a
			// channel parse has already run on this instance.
			AppendPossibleConnections(outputWriter);
			AppendCurrentConnections(outputWriter);
			AppendAssemblyMemberDefinitions(outputWriter);
			outputWriter.WriteEndElement(); // CIP_NODE
			outputWriter.WriteEndElement(); // USER_DEFINED_BUS
			outputWriter.WriteEndElement(); // BUS_INFORMATION
	}

		/// <summary>
		/// Emits one fdt ChannelReference per cached channel ID, each declaring this protocol as
		/// its bus category and "processValue" as its channel mode. It parses first only when the
		/// flag is clear.
		/// </summary>
		public void AppendChannelReference(System.Xml.XmlWriter writer) {
			if (!parsed) {
				ParseProcessChannel();
			}

			// A null or empty channel map writes nothing, but the flag is still reset below.
			if (this.processChannels != null && this.processChannels.Count > 0) {
				foreach (String channelId in this.processChannels.Keys) {
					writer.WriteStartElement("ChannelReference", _NS_FDT_DATATYPES_SCHEMA);
					writer.WriteAttributeString("idref", channelId);
					writer.WriteStartElement("ChannelInformation", _NS_FDT_DATATYPES_SCHEMA);
					writer.WriteStartElement("BusCategories", _NS_FDT_DATATYPES_SCHEMA);
					writer.WriteStartElement("BusCategory", _NS_FDT_DATATYPES_SCHEMA);
					writer.WriteAttributeString("busCategory", EtherNetIPConvertor.protocolId);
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

			// Clearing the flag forces the next AppendChannelReference to query the service again,
			// unless SupportsProcessChannel runs in between.
			this.parsed = false;
		}

		/// <summary>
		/// Always re-queries the service, even when a parse is already cached, and leaves parsed
		/// set to true for the next AppendChannelReference.
		/// </summary>
		public bool SupportsProcessChannel() {
			ParseProcessChannel();
			return processChannels != null && processChannels.Count > 0;
		}

		/// <summary>
		/// Returns the live cached dictionary rather than a copy; it is null until a successful
		/// parse and is replaced, not cleared, by each later parse.
		/// </summary>
		public Dictionary<string, string> GetChannels() {
			return this.processChannels;
		}

		/// <summary>
		/// Read moves off the current node first, then the namespace-aware search finds the cip
		/// ExtendedIdentifier. The result is an EIPConnectionInfo element carrying the protocol ID
		/// and that identifier.
		/// </summary>
		public string ToPs3ConnectionInfo(XmlReader fdtConnectionInfo) {
			fdtConnectionInfo.Read();
			fdtConnectionInfo.ReadToFollowing("ExtendedIdentifier", _NS_CIP_DATATYPE_SCHEMA);
			string extenedIdentifier = fdtConnectionInfo.GetAttribute("extendedIdentifier");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

			CommonTools.StartBuffer(outputWriter, "EIPConnectionInfo", null);
			outputWriter.WriteAttributeString("protocolId", protocolId);
			outputWriter.WriteAttributeString("ExtendedId", extenedIdentifier);
			CommonTools.CloseBuffer(outputWriter);

			return outputXml.ToString();
		}

		/// <summary>
		/// Reads the whole remaining input and keeps the last rpi value seen for each direction.
		/// The service is called only when both directions supplied one; for example, only an
		/// Originator2TargetParameters element means no call.
		/// </summary>
		public void PassProtocolSpecificInfoToDtm(System.Xml.XmlReader fdtConnectionInfo) {
			string rpi1 = null;
			string rpi2 = null;
			while (fdtConnectionInfo.Read()) {
				if (fdtConnectionInfo.Name == "Originator2TargetParameters" && fdtConnectionInfo.NodeType == XmlNodeType.Element) {
					rpi1 = fdtConnectionInfo.GetAttribute("rpi");
				}
			    if (fdtConnectionInfo.Name == "Target2OriginatorParameters" && fdtConnectionInfo.NodeType == XmlNodeType.Element) {
					rpi2 = fdtConnectionInfo.GetAttribute("rpi");
				}
			}

			if(rpi1 != null && rpi2 != null) {
				// The rpi strings are passed on exactly as read, ordered originator-to-target then
				// target-to-originator.
				this.communicationManager.servicesProvider.ExecuteInternalService("SetEtherNetIPChannelsData", new String[] { rpi1, rpi2 });
			}
		}

		/// <summary>
		/// Returns a fixed FDT basic-channel document with the ID substituted. For example, channel
		/// "A1" yields fdt:tag "A1_TAG" and fdt:id "A1"; an ID containing XML special characters is
		/// inserted unescaped.
		/// </summary>
		public string GetBasicChannelParameter(String channelId) {
			return String.Format("<?xml version='1.0'?><FDT xmlns='x-schema:FDTBasicChannelParameterSchema.xml' xmlns:fdt='x-schema:FDTDataTypesSchema.xml'><FDTChannelType><fdt:VersionInformation name='' /></FDTChannelType><FDTBasicChannel fdt:tag='{0}_TAG' fdt:id='{0}' /></FDT>", channelId);			
		}
		#endregion

		#region Convertors

		/// <summary>
		/// Copies five attributes from EIPDataExchangeRequest into an FDT DataExchangeRequest,
		/// splitting them into a cip-qualified serviceCode, a CIPObjectId with class and instance,
		/// and fdt CommunicationData.
		/// </summary>
		private string ToDataExchangeRequest(XmlReader ps3Request) {
			if (ps3Request.Name != "EIPDataExchangeRequest") {
					ps3Request.ReadToFollowing("EIPDataExchangeRequest");
			}
			string communicationReference = ps3Request.GetAttribute("communicationReference");
			string serviceCode = ps3Request.GetAttribute("serviceCode");
			string classId = ps3Request.GetAttribute("classId");
			string instanceId = ps3Request.GetAttribute("instanceId");
			string byteArray = ps3Request.GetAttribute("byteArray");

			StringBuilder outputXml = new StringBuilder();
			XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

			CommonTools.StartBuffer(outputWriter, FDT_ROOT_ELT, _NS_CIP_COM_SCHEMA, fdtDataTypeSchemaNS, cipDataTypeSchemaNS);
			outputWriter.WriteStartElement("DataExchangeRequest");
			outputWriter.WriteAttributeString("communicationReference", communicationReference);
			outputWriter.WriteAttributeString(_NS_CIP_DATATYPE_PREFIX, "serviceCode", null, serviceCode);
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPObjectAddress", null);
			outputWriter.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPObjectId", null);
			outputWriter.WriteAttributeString("classId", classId);
			outputWriter.WriteAttributeString("instanceId", instanceId);
			outputWriter.WriteEndElement(); // CIP_OBJECT_ID
			outputWriter.WriteEndElement(); // CIP_OBJECT_ADDRESS
			outputWriter.WriteStartElement(_NS_FDT_PREFIX, "CommunicationData", null);
			// byteArray is copied as the same string and is not decoded or re-encoded.
			outputWriter.WriteAttributeString("byteArray", byteArray);
			outputWriter.WriteEndElement(); // COMMUNICATION_DATA
			outputWriter.WriteEndElement(); // DATA_EXCHANGE_REQUEST
			CommonTools.CloseBuffer(outputWriter);

			return outputXml.ToString();
		}

		/// <summary>
		/// Expects the reader to be on DataExchangeResponse itself, which the transaction dispatch
		/// guarantees. It returns null for any other element or for a non-success status.
		/// </summary>
		private string ToDataExchangeResponse(XmlReader fdtResponse) {
			string returnValue = null;

			if (fdtResponse.Name == "DataExchangeResponse") {
				string communicationReference = fdtResponse.GetAttribute("communicationReference");

				fdtResponse.ReadToFollowing("ServiceResponse");
				// serviceCode is a cip-namespaced attribute, while statusCode is read without a
				// namespace.
				string serviceCode = fdtResponse.GetAttribute("serviceCode", _NS_CIP_DATATYPE_SCHEMA);
				string statusCode = fdtResponse.GetAttribute("statusCode");

				// Only status "0" passes. For example, "0" produces an EIPDataExchangeResponse,
				// while "13" or a missing status (null) makes this converter return null.
				if (!CheckErrorStatus(statusCode)) {
					// CommunicationData is optional; when it is absent, byteArray is written as an
					// empty string instead of being omitted.
					bool exists = fdtResponse.ReadToFollowing("CommunicationData", _NS_FDT_DATATYPES_SCHEMA);
					string byteArray = string.Empty;
					if (exists) {
						byteArray = fdtResponse.GetAttribute("byteArray");
					}

					StringBuilder outputXml = new StringBuilder();
					XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

					outputWriter.WriteStartElement("EIPDataExchangeResponse");
					outputWriter.WriteAttributeString("communicationReference", communicationReference);
					outputWriter.WriteAttributeString("serviceCode", serviceCode);
					outputWriter.WriteAttributeString("statusCode", statusCode);
					outputWriter.WriteAttributeString("byteArray", byteArray);
					outputWriter.WriteEndElement(); // EIPDataExchangeResponse
					outputWriter.Flush();
					outputWriter.Close();

					returnValue = outputXml.ToString();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Copies communicationError, tag and errorCode from an FDT CommunicationError into an
		/// EIPCommunicationError. It returns null when the reader is on a differently named
		/// element.
		/// </summary>
		private string ToEIPCommunicationError(XmlReader fdtResponse) {
			string returnValue = null;

			if (fdtResponse.Name == "CommunicationError") {
				string error = fdtResponse.GetAttribute("communicationError");
				string tag = fdtResponse.GetAttribute("tag");
				string errorCode = fdtResponse.GetAttribute("errorCode");

				StringBuilder outputXml = new StringBuilder();
				XmlWriter outputWriter = CommonTools.CreateXmlWriter(true, outputXml);

				outputWriter.WriteStartElement("EIPCommunicationError");
				outputWriter.WriteAttributeString("communicationError", error);
				outputWriter.WriteAttributeString("tag", tag);
				outputWriter.WriteAttributeString("errorCode", errorCode);
				outputWriter.WriteEndElement(); // EIPCommunicationError
				outputWriter.Flush();
				outputWriter.Close();

				returnValue = outputXml.ToString();
			}
			return returnValue;
		}
		#endregion

		#region Messages utilities
		/// <summary>
		/// Writes an element in the writer's current default namespace with one attribute in the
		/// given namespace URI. The prefix comes from whatever declaration is in scope for that
		/// URI.
		/// </summary>
		private void WriteOneElementWithOneAttribute(XmlWriter outputWriter, String elementName, String attributeName, String attributNs, String attributeValue) {
			outputWriter.WriteStartElement(elementName);
			outputWriter.WriteAttributeString(attributeName, attributNs, attributeValue);
			outputWriter.WriteEndElement(); // element
		}

		/// <summary>
		/// Returns false only for "0". Every other value, including null, which a string switch
		/// routes to default, counts as an error.
		/// </summary>
		private bool CheckErrorStatus(string statusCode) {
			switch (statusCode) {
				case "0":
					return false;
				case "20":
					return true;
				case "13":
					return true;
				default:
					return true;
			}
		}

		/// <summary>
		/// Asks the "GetEtherNetIPChannels" service for channel data and accepts it only as a
		/// single EtherNetProcessChannelInfo. Any other result leaves both cached fields as they
		/// were, yet still marks the data as parsed.
		/// </summary>
		private void ParseProcessChannel() {
			object[] result = communicationManager.servicesProvider.ExecuteInternalService("GetEtherNetIPChannels", new String[] { String.Empty });

			if(result != null && result.Length == 1 && result[0] is EtherNetProcessChannelInfo) {
				etherNetProcessChannelInfo = result[0] as EtherNetProcessChannelInfo;
				ParseChannelInfo();
			}

			this.parsed = true;
		}

		/// <summary>
		/// Rebuilds the channel map from the current connections only; possible connections get no
		/// channel entries.
		/// </summary>
		private void ParseChannelInfo() {
			this.processChannels = new Dictionary<string, string>();

			if(etherNetProcessChannelInfo != null) {
				// Each connection adds two entries, one per direction, keyed by that direction's
				// ChannelInfo.ID. When two entries share an ID, the one written later replaces the
				// earlier.
				foreach (CIPConnection cip in etherNetProcessChannelInfo.CurrentConnections) {
					// get Originator2TargetParameters ChannelInfo
					Parameters parameters = cip.Originator2TargetParameters;
					ChannelInfo channelInfo = parameters.ChannelInfo;
					// add it in transport's channelId
					this.processChannels[channelInfo.ID] = GetFDTChannelInfo(parameters);
					// get Target2OriginatorParameters ChannelInfo
					parameters = cip.Target2OriginatorParameters;
					channelInfo = parameters.ChannelInfo;
					// add it in transport's channelId
					this.processChannels[channelInfo.ID] = GetFDTChannelInfo(parameters);
				}
			}
		}

		/// <summary>
		/// Builds a standalone FDT channel-parameter document for one direction of a connection:
		/// channel type, channel attributes, service code, ePath address and the list of assembly
		/// member references.
		/// </summary>
		private string GetFDTChannelInfo(Parameters parameters) {
			ChannelInfo channelInfo = parameters.ChannelInfo;
			IList<AssemblyMemberDefinition> assemblyMembers = parameters.AssemblyMembers;

			StringBuilder xml = new StringBuilder();
			XmlWriter writer = CommonTools.CreateXmlWriter(true, xml);

			CommonTools.StartBuffer(writer, FDT_ROOT_ELT, "x-schema:FDTCIPChannelParameterSchema.xml", cipDataTypeSchemaNS, fdtDataTypeSchemaNS);
			
			// channel type description
			writer.WriteStartElement("FDTChannelType");
			writer.WriteStartElement("VersionInformation", _NS_FDT_DATATYPES_SCHEMA);
			writer.WriteAttributeString("name", channelInfo.Name);
			writer.WriteEndElement(); // VersionInformation
			writer.WriteEndElement(); // FDTChannelType

			// get channel data
			writer.WriteStartElement("FDTChannel");
			// The channel Name is used both as the FDTChannelType version name and as the fdt:tag,
			// while fdt:id carries the channel ID that also keys processChannels.
			writer.WriteAttributeString(_NS_FDT_PREFIX, "tag", null, channelInfo.Name);
			writer.WriteAttributeString(_NS_FDT_PREFIX, "id", null, channelInfo.ID);
			writer.WriteAttributeString("protectedByChannelAssignment", GetBoolean(channelInfo.ProtectedByChannelAssignment));
			writer.WriteAttributeString(_NS_FDT_PREFIX, "dataType", null, channelInfo.DataType);
			// Numbers are formatted with the invariant culture so the XML does not depend on the
			// machine's locale.
			writer.WriteAttributeString("assemblySize", channelInfo.AssemblySize.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteAttributeString(_NS_FDT_PREFIX, "signalType", null, channelInfo.SignalType);
			writer.WriteStartElement("ServiceSet");
			writer.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "Service", null);
			writer.WriteAttributeString("serviceCode", channelInfo.ServiceCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement(); // Service
			writer.WriteEndElement(); // ServiceSet
			writer.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "CIPObjectAddress", null);
			writer.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "HexAddress", null);
			writer.WriteAttributeString("ePath", channelInfo.EPath);
			writer.WriteEndElement(); // HexAddress
			writer.WriteEndElement(); // CIPObjectAddress
			writer.WriteStartElement("AssemblyMembers");
			foreach (AssemblyMemberDefinition assemblyMember in assemblyMembers) {
				writer.WriteStartElement("AssemblyMember");
				// MemberPosistion is the property's spelling in Tools.EIP and must be kept as
				// written.
				writer.WriteAttributeString("memberPosition", assemblyMember.MemberPosistion.ToString(CultureInfo.InvariantCulture));
				writer.WriteAttributeString("memberSize", assemblyMember.MemberSize.ToString(CultureInfo.InvariantCulture));
				writer.WriteStartElement("AssemblyMemberReference");
				// Refers by fdt:idref to an AssemblyMemberDefinition id, which
				// AppendAssemblyMemberDefinitions writes into the connection info.
				writer.WriteAttributeString(_NS_FDT_PREFIX, "idref", null, assemblyMember.Id);
				writer.WriteEndElement(); // AssemblyMemberReference
				writer.WriteEndElement(); // AssemblyMember
			}
			writer.WriteEndElement(); // AssemblyMembers
			writer.WriteEndElement(); // FDTChannel

			CommonTools.CloseBuffer(writer);

			return xml.ToString();
		}

		/// <summary>
		/// The PossibleConnections element is always written, even when empty; null list entries
		/// are skipped.
		/// </summary>
		private void AppendPossibleConnections(XmlWriter writer) {
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "PossibleConnections", null);
			if(etherNetProcessChannelInfo != null) {
				foreach (CIPConnection cipConnection in etherNetProcessChannelInfo.PossibleConnections) {
					if (cipConnection != null) {
						BuildCIPConnection(cipConnection, writer);
					}
				}
			}
			writer.WriteEndElement(); // POSSIBLE_CONNECTIONS
		}

		/// <summary>
		/// Same pattern as AppendPossibleConnections, but draws on the current connections that
		/// ParseChannelInfo also turns into channels.
		/// </summary>
		private void AppendCurrentConnections(XmlWriter writer) {
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "CurrentConnections", null);
			if (etherNetProcessChannelInfo != null) {
				foreach (CIPConnection cipConnection in etherNetProcessChannelInfo.CurrentConnections) {
					if (cipConnection != null) {
						BuildCIPConnection(cipConnection, writer);
					}
				}
			}
			writer.WriteEndElement(); // CURRENT_CONNECTIONS
		}

		/// <summary>
		/// Writes one cippar AssemblyMemberDefinition per non-null entry, mixing fdt-qualified and
		/// cip-qualified attributes. This depends on both prefixes being declared by
		/// AppendConnectionInfo.
		/// </summary>
		private void AppendAssemblyMemberDefinitions(XmlWriter outputWriter) {
			outputWriter.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "AssemblyMemberDefinitions", null);
			if(etherNetProcessChannelInfo != null) {
				foreach (AssemblyMemberDefinition assemblyMemberDefinition in etherNetProcessChannelInfo.AssemblyMemberDefinitions) {
					if (assemblyMemberDefinition != null) {
						outputWriter.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "AssemblyMemberDefinition", null);
						outputWriter.WriteAttributeString(_NS_FDT_PREFIX, "id", null, assemblyMemberDefinition.Id);
						outputWriter.WriteAttributeString(_NS_FDT_PREFIX, "tag", null, assemblyMemberDefinition.Tag);
						outputWriter.WriteAttributeString(_NS_FDT_PREFIX, "descriptor", null, assemblyMemberDefinition.Descriptor);
						outputWriter.WriteAttributeString(_NS_CIP_DATATYPE_PREFIX, "dataType", null, assemblyMemberDefinition.DataType);
						outputWriter.WriteAttributeString(_NS_FDT_PREFIX, "bitLength", null, assemblyMemberDefinition.BitLength.ToString());
						outputWriter.WriteEndElement(); // ASSEMBLY_MEMBER_DEFINITION
					}
				}
			}
			outputWriter.WriteEndElement(); // ASSEMBLY_MEMBER_DEFINITIONS
		}
		#endregion

		#region Utils

		/// <summary>
		/// Serializes one CIP connection as cippar elements: naming attributes, trigger/transport
		/// flags, then originator-to-target and target-to-originator parameter blocks.
		/// </summary>
		private void BuildCIPConnection(CIPConnection cipConnection, XmlWriter writer) {
			if(cipConnection == null) {
				return;
			}

			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "CIPConnection", null);
			writer.WriteAttributeString("connectionNameString", cipConnection.ConnectionNameString);
			writer.WriteAttributeString("helpString", cipConnection.HelpString);
			writer.WriteAttributeString(_NS_CIP_DATATYPE_PREFIX, "ePath", null, cipConnection.ePath);
			writer.WriteAttributeString(_NS_FDT_PREFIX, "nodeId", null, cipConnection.NodeId);
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "TriggerAndTransport", null);
			// Each class flag is tested separately against the combined ClassType value. For
			// example, a value combining Class1 and Class3 writes class1="1" and class3="1", and
			// "0" for the others.
			writer.WriteAttributeString("class0", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class0));
			writer.WriteAttributeString("class1", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class1));
			writer.WriteAttributeString("class2", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class2));
			writer.WriteAttributeString("class3", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class3));
			writer.WriteAttributeString("class4", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class4));
			writer.WriteAttributeString("class5", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class5));
			writer.WriteAttributeString("class6", GetClassType(cipConnection.TriggerAndTransport.ClassType, ClassType.Class6));
			writer.WriteAttributeString("triggerCyclic", GetBoolean(cipConnection.TriggerAndTransport.TriggerCyclic));
			writer.WriteAttributeString("triggerChangeOfState", GetBoolean(cipConnection.TriggerAndTransport.TriggerChangeOfState));
			writer.WriteAttributeString("triggerApplication", GetBoolean(cipConnection.TriggerAndTransport.TriggerApplication));
			writer.WriteAttributeString("server", GetBoolean(cipConnection.TriggerAndTransport.Server));

			// At most one transport-type child is written; a TransportType other than these three
			// gets none.
			if(cipConnection.TriggerAndTransport.TransportType == Tools.EIP.TransportType.ExclusiveOwner) {
				writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "TransportTypeExclusiveOwner", null);
				writer.WriteAttributeString("transportTypeExclusiveOwner", GetBoolean(true));
				writer.WriteEndElement();
			} else if (cipConnection.TriggerAndTransport.TransportType == Tools.EIP.TransportType.InputOnly) {
				writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "TransportTypeInputOnly", null);
				writer.WriteAttributeString("transportTypeInputOnly", GetBoolean(true));
				writer.WriteEndElement();					
			} else if (cipConnection.TriggerAndTransport.TransportType == Tools.EIP.TransportType.ListenOnly) {
				writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "TransportTypeListenOnly", null);
				writer.WriteAttributeString("transportTypeListenOnly", GetBoolean(true));
				writer.WriteEndElement();
			}
			
			writer.WriteEndElement(); // TRIGGER_AND_TRANSPORT
			
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "Originator2TargetParameters", null);
			// The stored rpi is multiplied by 1000 before formatting. For example, a value of 5 is
			// written as "5000".
			writer.WriteAttributeString("rpi", (cipConnection.Originator2TargetParameters.rpi * 1000).ToString(CultureInfo.InvariantCulture));
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "ConnectionParameters", null);
			writer.WriteAttributeString("fixedSizeSupported", GetBoolean(cipConnection.Originator2TargetParameters.fixedSizeSupported));
			writer.WriteAttributeString("variableSizeSupported", GetBoolean(cipConnection.Originator2TargetParameters.variableSizeSupported));
			writer.WriteAttributeString("realTimeTransferFormat", cipConnection.Originator2TargetParameters.realTimeTransferFormat.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("connectionTypeNULL", GetBoolean(cipConnection.Originator2TargetParameters.connectionTypeNULL));
			writer.WriteAttributeString("connectionTypeMulticast", GetBoolean(cipConnection.Originator2TargetParameters.connectionTypeMulticast));
			writer.WriteAttributeString("connectionTypePoint2Point", GetBoolean(cipConnection.Originator2TargetParameters.connectionTypePoint2Point));
			writer.WriteAttributeString("priorityLow", GetBoolean(cipConnection.Originator2TargetParameters.priorityLow));
			writer.WriteAttributeString("priorityHigh", GetBoolean(cipConnection.Originator2TargetParameters.priorityHigh));
			writer.WriteAttributeString("priorityScheduled", GetBoolean(cipConnection.Originator2TargetParameters.priorityScheduled));
			writer.WriteEndElement(); // ConnectionParameters
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "Size", null);
			writer.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "Constant", null);
			writer.WriteAttributeString("constValue", cipConnection.Originator2TargetParameters.Size.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement(); // Constant
			writer.WriteEndElement(); // Size
			// The originator-to-target Format/ChannelReference appears only for exclusive-owner
			// connections, while the target-to-originator block below always has one.
			if(cipConnection.TriggerAndTransport.TransportType == Tools.EIP.TransportType.ExclusiveOwner) {
				
				writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "Format", null);
				writer.WriteStartElement(_NS_FDT_PREFIX, "ChannelReference", null);
				// The idref must match the fdt:id written by GetFDTChannelInfo for the same
				// ChannelInfo, which is also the processChannels key.
				writer.WriteAttributeString("idref", cipConnection.Originator2TargetParameters.ChannelInfo.ID);
				writer.WriteEndElement(); // ChannelReference
				writer.WriteEndElement(); // Format
			}
			writer.WriteEndElement(); // Originator2TargetParameters
			
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "Target2OriginatorParameters", null);
			writer.WriteAttributeString("rpi", (cipConnection.Target2OriginatorParameters.rpi * 1000).ToString(CultureInfo.InvariantCulture));
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "ConnectionParameters", null);
			writer.WriteAttributeString("fixedSizeSupported", GetBoolean(cipConnection.Target2OriginatorParameters.fixedSizeSupported));
			writer.WriteAttributeString("variableSizeSupported", GetBoolean(cipConnection.Target2OriginatorParameters.variableSizeSupported));
			writer.WriteAttributeString("realTimeTransferFormat", cipConnection.Target2OriginatorParameters.realTimeTransferFormat.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("connectionTypeNULL", GetBoolean(cipConnection.Target2OriginatorParameters.connectionTypeNULL));
			writer.WriteAttributeString("connectionTypeMulticast", GetBoolean(cipConnection.Target2OriginatorParameters.connectionTypeMulticast));
			writer.WriteAttributeString("connectionTypePoint2Point", GetBoolean(cipConnection.Target2OriginatorParameters.connectionTypePoint2Point));
			writer.WriteAttributeString("priorityLow", GetBoolean(cipConnection.Target2OriginatorParameters.priorityLow));
			writer.WriteAttributeString("priorityHigh", GetBoolean(cipConnection.Target2OriginatorParameters.priorityHigh));
			writer.WriteAttributeString("priorityScheduled", GetBoolean(cipConnection.Target2OriginatorParameters.priorityScheduled));
			writer.WriteEndElement(); // ConnectionParameters
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "Size", null);
			writer.WriteStartElement(_NS_CIP_DATATYPE_PREFIX, "Constant", null);
			writer.WriteAttributeString("constValue", cipConnection.Target2OriginatorParameters.Size.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement(); // Constant
			writer.WriteEndElement(); // Size
			writer.WriteStartElement(_NS_CIP_DTM_PARAM_PREFIX, "Format", null);
			writer.WriteStartElement(_NS_FDT_PREFIX, "ChannelReference", null);
			writer.WriteAttributeString("idref", cipConnection.Target2OriginatorParameters.ChannelInfo.ID);
			writer.WriteEndElement(); // ChannelReference
			writer.WriteEndElement(); // Format
			writer.WriteEndElement(); // Target2OriginatorParameters
			writer.WriteEndElement(); // CIP_CONNECTION
		}
		
		/// <summary>
		/// Booleans are encoded as "1" and "0" rather than "true" and "false" in every attribute
		/// this class writes.
		/// </summary>
		private String GetBoolean(bool value) {
			if (value) {
				return "1";
			}

			return "0";
		}
		
		/// <summary>
		/// Returns "1" only when every bit of classType is set in value.
		/// </summary>
		private static String GetClassType(ClassType value, ClassType classType) {
			if((value & classType) == classType) {
				return "1";
			}
			return "0";
		}
		#endregion
	}

	#endregion
}

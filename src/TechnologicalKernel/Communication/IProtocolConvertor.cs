/*
 * Each protocol supplies the conversions for its own buffers. Protocol.GetConvertor creates an
 * instance lazily, CommunicationDataConvertor routes requests and responses to the To methods by
 * format id, and CommunicationManager uses the identification and connection-info members.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace TechnologicalKernel.Communication
{
	/// <summary>
	/// Translates the buffers of one protocol between the internal (PS3) formats and the FDT communication formats.
	/// </summary>
	internal interface IProtocolConvertor
	{
		string GetManagedProtocolId();

		string FromPS3DeviceIdentificationToFdt(string fromPS3DeviceIdentificationToFdt);

		string ToFdtConnectionRequest(XmlReader ps3ComRequest);

		string ToPs3ConnectionResponse(XmlReader fdtComResponse);

		string ToFdtDisconnectionRequest(XmlReader ps3ComRequest);

		string ToPs3DisconnectionResponse(XmlReader fdtComResponse);

		string ToAbortRequest(XmlReader ps3Request);

		string ToFdtTransactionRequest(XmlReader ps3ComRequest);

		string ToPs3TransactionResponse(XmlReader fdtComRequest);

		void AppendConnectionInfo(XmlWriter outputWriter, XmlReader ps3Information);

		void AppendChannelReference(XmlWriter writer);

		bool SupportsProcessChannel();

		/// <summary>
		/// Keys are channel ids and values their parameters. Protocol.GetChannels builds one
		/// Channel per pair, asks GetBasicChannelParameter for each key, and treats null as no
		/// channels.
		/// </summary>
		Dictionary<string, string> GetChannels();

		string ToPs3ConnectionInfo(XmlReader fdtConnectionInfo);

		void PassProtocolSpecificInfoToDtm(XmlReader fdtConnectionInfo);

		string GetBasicChannelParameter(String channelId);
	}
}

/*
 * Converts communication buffers between the internal PS3 formats and the FDT formats by handing
 * them to the convertor of the communication manager's current protocol. ToPS3 converts incoming
 * responses (connect, disconnect, transaction) and the aborted-connection notice. ToFdtDtm
 * converts outgoing requests, including abort. Both parse the first input as XML and switch on the
 * format id. An id without a branch in that direction throws ArgumentException. Except for the
 * aborted-connection notice, a conversion throws InvalidOperationException while no protocol is
 * set.
 */
using System;
using System.Xml;
using CommonTools.IO;
using TechnologicalKernel.DtmCore;

namespace TechnologicalKernel.Communication
{
	/// <summary>
	/// Translates the communication buffers between the internal (PS3) formats and the FDT formats, through the
	/// convertor of the protocol currently used.
	/// </summary>
	internal class CommunicationDataConvertor : FdtDtmDataConvertor
	{
		private readonly CommunicationManager communicationManager;

		public CommunicationDataConvertor(FilesManager filesManager, string systemTag, CommunicationManager communicationManager)
			: base(filesManager, systemTag)
		{
			this.communicationManager = communicationManager;
		}

		protected override string ToPS3(Enum formatId, string[] inputs)
		{
			// This case is checked before the protocol is fetched, so it still converts when no
			// protocol is set; its input is written as an attribute value rather than parsed as
			// XML.
			if ((CommunicationFormatId)formatId == CommunicationFormatId.OnAbortedConnection)
			{
				return WriteElement("OnConnectionAbortedArgs", "communicationReference", inputs[0]);
			}

			IProtocolConvertor convertor = this.GetProtocolConvertor();
			XmlReader fdtBuffer = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(inputs[0], true, true, true);
			switch ((CommunicationFormatId)formatId)
			{
				case CommunicationFormatId.ConnectResponse:
					return convertor.ToPs3ConnectionResponse(fdtBuffer);
				case CommunicationFormatId.DisconnectResponse:
					return convertor.ToPs3DisconnectionResponse(fdtBuffer);
				case CommunicationFormatId.TransactionResponse:
					return convertor.ToPs3TransactionResponse(fdtBuffer);
				default:
					// For example, ToPS3 called with ConnectRequest, which only has a PS3 to FDT
					// direction, ends here.
					throw new ArgumentException("No FDT to PS3 conversion for '" + formatId + "'.");
			}
		}

		protected override string ToFdtDtm(Enum formatId, string[] inputs)
		{
			IProtocolConvertor convertor = this.GetProtocolConvertor();
			XmlReader ps3Buffer = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(inputs[0], true, true, true);
			switch ((CommunicationFormatId)formatId)
			{
				case CommunicationFormatId.ConnectRequest:
					return convertor.ToFdtConnectionRequest(ps3Buffer);
				case CommunicationFormatId.DisconnectRequest:
					return convertor.ToFdtDisconnectionRequest(ps3Buffer);
				case CommunicationFormatId.TransactionRequest:
					return convertor.ToFdtTransactionRequest(ps3Buffer);
				case CommunicationFormatId.AbortRequest:
					return convertor.ToAbortRequest(ps3Buffer);
				default:
					throw new ArgumentException("No PS3 to FDT conversion for '" + formatId + "'.");
			}
		}

		/// <summary>
		/// The protocol is read on every call rather than cached, so conversions follow the
		/// protocol chosen by SetCommunication and fail once ReleaseCommunication clears it.
		/// </summary>
		private IProtocolConvertor GetProtocolConvertor()
		{
			Protocol protocol = this.communicationManager.CurrentProtocol;
			if (protocol == null)
			{
				throw new InvalidOperationException("No protocol is set.");
			}
			return protocol.GetConvertor();
		}
	}
}

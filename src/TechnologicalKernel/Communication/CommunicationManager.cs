using System;
using System.Collections.Generic;
using System.Xml;
using Jigfdt.Fdt100;
using CommonTools.IO;
using TechnologicalKernel.DtmCore;

namespace TechnologicalKernel.Communication
{
	/// <summary>
	/// The manager of the communication through the frame's communication channel: it chooses the protocol the system
	/// device works with, runs its requests (external service ComRequest), follows the online state of the DTM and
	/// handles upload, download, channels and connection parameters.
	/// </summary>
	public class CommunicationManager : FdtDtmInterfaceManager
	{
		private readonly DtmWrapper dtmWrapper;
		private readonly IDtmEvents dtmEvents;
		private readonly CommunicationDataConvertor convertor;
		private Dictionary<string, Protocol> protocols;
		private Protocol currentProtocol;
		private IFdtCommunication fdtCommunication;

		public CommunicationManager(IFdtContainer fdt, string systemTag, FdtDtmVersion fdtVersion, FilesManager filesManagerToUse, DtmWrapper dtmWrapper)
			: base(fdt, systemTag, fdtVersion, filesManagerToUse)
		{
			this.dtmWrapper = dtmWrapper;
			this.dtmEvents = fdt as IDtmEvents;
			this.convertor = new CommunicationDataConvertor(filesManagerToUse, systemTag, this);
			this.fdtDtmDataConvertor = this.convertor;
		}

		/// <summary>The protocol the system device currently works with, or null.</summary>
		internal Protocol CurrentProtocol
		{
			get { return this.currentProtocol; }
		}

		/// <summary>
		/// Creates one instance of each protocol of the Technological kernel, by protocol id.
		/// </summary>
		private Dictionary<string, Protocol> GetProtocols()
		{
			if (this.protocols == null)
			{
				this.protocols = new Dictionary<string, Protocol>();
				foreach (Type type in typeof(Protocol).Assembly.GetTypes())
				{
					if (type.IsSubclassOf(typeof(Protocol)) && !type.IsAbstract)
					{
						Protocol protocol = (Protocol)Activator.CreateInstance(type, this.convertor, this.akMessenger, this.systemTag, this);
						this.protocols[protocol.GetProtocolId()] = protocol;
					}
				}
			}
			return this.protocols;
		}

		#region Frame functions

		/// <summary>
		/// Takes the frame's communication channel and sets the first protocol supported by the system device and the channel
		/// (services GetSupportedProtocols and SetCurrentProtocol).
		/// </summary>
		public bool SetCommunication(IFdtCommunication communication)
		{
			this.fdtCommunication = communication;
			string channelProtocols = communication.GetSupportedProtocols().ToLower();

			string supportedProtocols = this.SendInternalService("GetSupportedProtocols", string.Empty);
			if (string.IsNullOrEmpty(supportedProtocols))
			{
				return false;
			}

			Dictionary<string, Protocol> knownProtocols = this.GetProtocols();
			XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(supportedProtocols, true, true, true);
			while (reader.ReadToFollowing("SupportedProtocol"))
			{
				string protocolId = reader.GetAttribute("id");
				if (protocolId != null && knownProtocols.ContainsKey(protocolId.ToLower()) && channelProtocols.Contains(protocolId.ToLower()))
				{
					string ret = this.SendInternalService("SetCurrentProtocol", WriteElement("SetCurrentProtocolArgs", "protocolId", protocolId));
					if (ReadAttribute(ret, "SetCurrentProtocolRet", "accepted") == "true")
					{
						this.currentProtocol = knownProtocols[protocolId.ToLower()];
						this.currentProtocol.SetComDtm(communication);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Asks the system device to get ready to release the protocol (service PrepareToReleaseCurrentProtocol).
		/// </summary>
		public bool PrepareToReleaseCommunication()
		{
			string ret = this.SendInternalService("PrepareToReleaseCurrentProtocol", string.Empty);
			return string.Equals(ReadAttribute(ret, "PrepareToReleaseCurrentProtocolRet", "ready"), "true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Releases the protocol (service ReleaseCurrentProtocol) and the frame's communication channel.
		/// </summary>
		public bool ReleaseCommunication()
		{
			string ret = this.SendInternalService("ReleaseCurrentProtocol", string.Empty);
			bool released = string.Equals(ReadAttribute(ret, "ReleaseCurrentProtocolRet", "released"), "true", StringComparison.OrdinalIgnoreCase);
			if (released)
			{
				if (this.currentProtocol != null)
				{
					this.currentProtocol.SetComDtm(null);
				}
				this.currentProtocol = null;
				this.fdtCommunication = null;
			}
			return released;
		}

		/// <summary>
		/// Returns the identification of the devices supported through the given protocol in the FDT format (service
		/// GetSupporteddevices, converted by the protocol).
		/// </summary>
		public string GetDeviceIdentificationInformation(string request, string protocolId)
		{
			Protocol protocol;
			if (protocolId == null || !this.GetProtocols().TryGetValue(protocolId.ToLower(), out protocol))
			{
				return string.Empty;
			}
			string ps3Identification = this.SendInternalService("GetSupporteddevices", WriteElement("GetSupportedDevicesArgs", "protocolId", protocolId));
			return protocol.GetConvertor().FromPS3DeviceIdentificationToFdt(ps3Identification);
		}

		/// <summary>
		/// Returns the channels of the current protocol.
		/// </summary>
		public IFdtChannelCollection GetChannels()
		{
			ChannelCollection channels = new ChannelCollection();
			if (this.currentProtocol != null)
			{
				channels.AddRange(this.currentProtocol.GetChannels());
			}
			return channels;
		}

		/// <summary>
		/// Starts the download of the data set to the device (service Download).
		/// </summary>
		public bool DownloadRequest(string invokeId, string parameterPath)
		{
			string ret = this.SendInternalService("Download", WriteElement("DownloadArgs", "invokeId", invokeId, "parameterPath", parameterPath));
			return string.Equals(ReadAttribute(ret, null, "started"), "true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Starts the upload of the data set from the device (service Upload).
		/// </summary>
		public bool UploadRequest(string invokeId, string parameterPath)
		{
			this.dtmWrapper.uploading = true;
			string ret = this.SendInternalService("Upload", WriteElement("UploadArgs", "invokeId", invokeId, "parameterPath", parameterPath));
			bool started = string.Equals(ReadAttribute(ret, null, "started"), "true", StringComparison.OrdinalIgnoreCase);
			if (!started)
			{
				this.dtmWrapper.uploading = false;
			}
			return started;
		}

		/// <summary>
		/// Writes the connection information (service GetUserConnectionInfo) and the channel reference of the current protocol
		/// into the DTM parameters.
		/// </summary>
		public void AppendNeededConnectionInfo(XmlWriter writer, string fdtType)
		{
			if (this.currentProtocol != null && fdtType != null)
			{
				string connectionInfo = this.SendInternalService("GetUserConnectionInfo", string.Empty);
				this.currentProtocol.GetConvertor().AppendConnectionInfo(writer, TechnologicalKernel.Shared.CommonTools.CreateXmlReader(connectionInfo, true, true, true));
				this.currentProtocol.GetConvertor().AppendChannelReference(writer);
			}
		}

		/// <summary>
		/// Hands the connection parameters of the frame's DTM parameters to the current protocol.
		/// </summary>
		public bool SetParameters(string fdtXmlDocument, out bool modified)
		{
			modified = false;
			if (this.currentProtocol == null)
			{
				return false;
			}

			XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(fdtXmlDocument, true, true, true);
			bool res = this.currentProtocol.SetParameters(reader);
			modified = res;
			return res;
		}

		/// <summary>
		/// Compares the instance data with the device (service OnlineCompare).
		/// </summary>
		public string OnlineCompare()
		{
			return this.SendInternalService("OnlineCompare", string.Empty);
		}

		#endregion Frame functions

		#region Protocol callbacks: online state

		internal void OnConnecting()
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.GoOnline, null);
		}

		internal void OnConnectSucceed()
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.OnConnectResponse, null);
		}

		internal void OnConnectFailed(string response)
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.OnConnectFailure, response);
		}

		internal void OnDisconnecting()
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.GoOffline, null);
		}

		internal void OnDisconnectSucceed()
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.OnDisconnectResponse, null);
		}

		internal void OnDisconnectFailed(string response)
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.OnDisconnectFailure, response);
		}

		internal void OnAbortCalled()
		{
			this.dtmWrapper.NotifyOnlineStateChanged(DtmFunctions.OnAbort, null);
		}

		#endregion Protocol callbacks: online state

		#region External services and events

		public override string ExecuteExternalService(string serviceId, string serviceArgs)
		{
			if (serviceId == "ComRequest" && this.currentProtocol != null)
			{
				return this.currentProtocol.ExecuteComRequest(serviceArgs);
			}
			return base.ExecuteExternalService(serviceId, serviceArgs);
		}

		public override void OnEvent(string eventId, string eventArgs)
		{
			switch (eventId)
			{
				case "OnUploadFinished":
					this.dtmWrapper.uploading = false;
					this.dtmEvents.OnUploadFinished(ReadAttribute(eventArgs, null, "invokeId"), string.Equals(ReadAttribute(eventArgs, null, "success"), "true", StringComparison.OrdinalIgnoreCase));
					// The uploaded data set has to be saved by the frame.
					this.dtmWrapper.FunctionAskToSave(DtmFunctions.UploadRequest);
					this.dtmWrapper.FlushOnParameterChanged();
					break;
				case "OnDownloadFinished":
					this.dtmEvents.OnDownloadFinished(ReadAttribute(eventArgs, null, "invokeId"), string.Equals(ReadAttribute(eventArgs, null, "success"), "true", StringComparison.OrdinalIgnoreCase));
					break;
				case "OnReadyToReleaseProtocol":
					// The system device answers PrepareToReleaseCurrentProtocol synchronously: nothing left to tell the frame.
					break;
				case "OnTopologyChanged":
					if (this.currentProtocol != null)
					{
						this.currentProtocol.OnTopologyChanged(eventArgs, this.filesManager.DataFolderAbsolutePath);
					}
					break;
				default:
					base.OnEvent(eventId, eventArgs);
					break;
			}
		}

		#endregion External services and events

		#region Helpers

		private static string WriteElement(string elementName, params string[] attributes)
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(false, buffer);
			writer.WriteStartElement(elementName);
			for (int i = 0; i + 1 < attributes.Length; i += 2)
			{
				if (attributes[i + 1] != null)
				{
					writer.WriteAttributeString(attributes[i], attributes[i + 1]);
				}
			}
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			return buffer.ToString();
		}

		/// <summary>Reads an attribute of the first element of the given name (of the root element when the name is null).</summary>
		private static string ReadAttribute(string xmlBuffer, string elementName, string attributeName)
		{
			if (string.IsNullOrEmpty(xmlBuffer))
			{
				return null;
			}
			XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(xmlBuffer, true, true, true);
			if (elementName == null)
			{
				reader.MoveToContent();
			}
			else if (!reader.ReadToFollowing(elementName))
			{
				return null;
			}
			return reader.GetAttribute(attributeName);
		}

		#endregion Helpers
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Jigfdt.Fdt100;
using CommonTools.IO;
using ArchitectureLayer.Services;
using KernelInterfaces.Techno;

namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The manager of the DTM's core functions: user and device information, language, documentation, data set
	/// modifications, compare, import and export, and the errors raised towards the frame.
	/// </summary>
	public class CoreManager : FdtDtmInterfaceManager
	{
		private const string NO_MODIFICATION = "$none";

		private readonly DtmWrapper dtmWrapper;
		private readonly IDtmEvents dtmEvents;
		private string supportedFdtDtmVersion;
		private string softwareVersion;
		private string lastModification;
		private string systemTagToCompare;

		/// <summary>The DTMs of the process by their system tag, among which InitCompare names the one to compare with.</summary>
		private static readonly Dictionary<string, DtmWrapper> dtms = new Dictionary<string, DtmWrapper>();

		public CoreManager(IFdtContainer fdt, string systemTag, FdtDtmVersion fdtVersion, FilesManager filesManagerToUse, DtmWrapper dtmWrapper)
			: base(fdt, systemTag, fdtVersion, filesManagerToUse)
		{
			this.dtmWrapper = dtmWrapper;
			this.dtmEvents = fdt as IDtmEvents;
			lock (dtms) dtms[systemTag] = dtmWrapper;
		}

		/// <summary>True when the data set changed since the last save, so the frame has to save it before the DTM is released.</summary>
		public bool SaveBeforeRelease { get; set; }

		#region Errors

		/// <summary>
		/// Raises an error of the Technological kernel.
		/// </summary>
		/// <param name="error">The error level or kind.</param>
		/// <param name="errorMessage">The error message.</param>
		public static void _ThrowError(Enum error, string errorMessage)
		{
			throw new ServiceExecutionException(error + ": " + errorMessage);
		}

		/// <summary>
		/// Notifies the frame of an error.
		/// </summary>
		public void NotifyError(ErrorLevel errorLevel, string errorMessage)
		{
			try
			{
				this.dtmEvents.OnErrorMessage(this.systemTag, errorLevel + ": " + errorMessage);
			}
			catch (ExecutionEngineException) { /* Do nothing, application is being closed. */ }
			catch (Exception) { }
		}

		#endregion Errors

		#region Versions

		public void SetSupportedFdtDtmVersion(string version)
		{
			this.supportedFdtDtmVersion = version;
		}

		public void SetSoftwareVersion(string version)
		{
			this.softwareVersion = version;
		}

		#endregion Versions

		#region Core functions

		/// <summary>
		/// Hands the FDT user information (FDTUserInformation) to the system device (service SetUserInfo).
		/// </summary>
		public bool Config(string userInfo)
		{
			List<string> attributes = new List<string>();
			XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(userInfo, true, true, true);
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "FDTUserInformation")
				{
					foreach (string name in new string[] { "userLevel", "userName", "administrator", "oemService", "projectName", "loginTime", "loginLocation" })
					{
						attributes.Add(name);
						attributes.Add(reader.GetAttribute(name));
					}
					break;
				}
			}

			string ret = this.SendInternalService("SetUserInfo", WriteElement("SetUserInfoArgs", attributes.ToArray()));
			return ReadBool(ret, "SetUserInfoRet", "successed");
		}

		/// <summary>
		/// Hands the device type chosen by the frame (its VersionInformation) to the system device (service SetDeviceInfo).
		/// </summary>
		public bool InitNew(string deviceType)
		{
			List<string> attributes = new List<string>();
			XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(deviceType, true, true, true);
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "VersionInformation")
				{
					foreach (string name in new string[] { "name", "vendor", "version", "date", "descriptor" })
					{
						attributes.Add(name);
						attributes.Add(reader.GetAttribute(name));
					}
					break;
				}
			}

			string ret = this.SendInternalService("SetDeviceInfo", WriteElement("SetDeviceInfoArgs", attributes.ToArray()));
			return ReadBool(ret, "SetDeviceInfoRet", "accepted");
		}

		/// <summary>
		/// Sets the language of the DTM (service SetCurrentLanguage).
		/// </summary>
		public bool SetLanguage(int languageId)
		{
			string ret = this.SendInternalService("SetCurrentLanguage", WriteElement("SetCurrentLanguageArgs", "languageId", languageId.ToString(this.defaultCulture)));
			return ReadBool(ret, "SetCurrentLanguageRet", "accepted");
		}

		public bool PrepareToDelete()
		{
			this.SaveBeforeRelease = false;
			return true;
		}

		public void PrepareToRelease()
		{
			this.lastModification = null;
			this.systemTagToCompare = null;
			lock (dtms) if (dtms.ContainsKey(this.systemTag) && dtms[this.systemTag] == this.dtmWrapper) dtms.Remove(this.systemTag);
		}

		#endregion Core functions

		#region Information

		/// <summary>
		/// Returns the DTM information (FDT DTMInformationSchema): the FDT version supported, the software version and
		/// the device information of the system device (service GetDeviceInfo).
		/// </summary>
		public string GetInformation()
		{
			string deviceInfo = this.servicesProvider.ExecuteInternalService("GetDeviceInfo", string.Empty);

			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(true, buffer);
			TechnologicalKernel.Shared.CommonTools.StartBuffer(writer, "FDT", "x-schema:DTMInformationSchema.xml",
				new KeyValuePair<string, string>("fdt", "x-schema:FDTDataTypesSchema.xml"));
			writer.WriteStartElement("DtmInfo");
			if (this.supportedFdtDtmVersion != null)
			{
				writer.WriteAttributeString("fdtVersion", this.supportedFdtDtmVersion);
			}
			if (!string.IsNullOrEmpty(this.softwareVersion))
			{
				writer.WriteRaw(this.softwareVersion);
			}
			if (!string.IsNullOrEmpty(deviceInfo))
			{
				writer.WriteRaw(deviceInfo);
			}
			writer.WriteEndElement();
			TechnologicalKernel.Shared.CommonTools.CloseBuffer(writer);

			return buffer.ToString();
		}

		/// <summary>
		/// Returns the documentation of the DTM (FDT DTMDocumentationSchema) built from the help files of the system device
		/// (service GetHelpInfo).
		/// </summary>
		public string GetDocumentation(string title)
		{
			string helpInfo = this.servicesProvider.ExecuteInternalService("GetHelpInfo", string.Empty);

			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(true, buffer);
			TechnologicalKernel.Shared.CommonTools.StartBuffer(writer, "FDT", "x-schema:DTMDocumentationSchema.xml");
			writer.WriteStartElement("Documentation");
			writer.WriteAttributeString("title", title);
			if (!string.IsNullOrEmpty(helpInfo))
			{
				XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(helpInfo, true, true, true);
				while (reader.ReadToFollowing("File"))
				{
					writer.WriteStartElement("Document");
					writer.WriteAttributeString("path", reader.GetAttribute("path"));
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
			TechnologicalKernel.Shared.CommonTools.CloseBuffer(writer);

			return buffer.ToString();
		}

		/// <summary>
		/// Returns the modifications of the data set since the last upload, or $none.
		/// </summary>
		public string GetLastModification()
		{
			return this.lastModification ?? NO_MODIFICATION;
		}

		/// <summary>
		/// Returns the modification of the given kind, or $none when nothing changed.
		/// </summary>
		public string GetLastModification(TypeOfDatasetChange typeOfChange)
		{
			if (typeOfChange == TypeOfDatasetChange.NoChange)
			{
				return NO_MODIFICATION;
			}

			return WriteElement("Modification", "type", typeOfChange.ToString());
		}

		/// <summary>
		/// Writes the device part of the DTM parameters (FDT DTMParameterSchema) and returns the FDT type of the device.
		/// </summary>
		public string AppendParametersBuffer(XmlWriter writer)
		{
			string deviceInfo = this.servicesProvider.ExecuteInternalService("GetDeviceInfo", string.Empty);
			string fdtType = null;

			if (!string.IsNullOrEmpty(deviceInfo))
			{
				XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(deviceInfo, true, true, true);
				reader.MoveToContent();
				fdtType = reader.GetAttribute("fdtType");
				writer.WriteRaw(deviceInfo);
			}

			return fdtType;
		}

		#endregion Information

		#region Compare

		public bool InitCompare(string toCompareSystemTag)
		{
			this.systemTagToCompare = toCompareSystemTag;
			return true;
		}

		public bool ReleaseCompare()
		{
			this.systemTagToCompare = null;
			return true;
		}

		/// <summary>
		/// Compares the instance data with the one of the DTM given to InitCompare (its GetDataToCompare, compared by CompareData).
		/// </summary>
		public bool Compare()
		{
			DtmWrapper other = null;
			lock (dtms) if (this.systemTagToCompare != null) dtms.TryGetValue(this.systemTagToCompare, out other);
			return other != null && this.dtmWrapper.CompareData(other.GetDataToCompare());
		}

		#endregion Compare

		#region Import/Export

		/// <summary>
		/// Reads the data to import from the stream; the format stays the one given.
		/// </summary>
		public string GetImportFormat(UCOMIStream stream, ref string format)
		{
			MemoryStream data = new MemoryStream();
			byte[] chunk = new byte[4096];
			IntPtr readCount = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				int read;
				do
				{
					stream.Read(chunk, chunk.Length, readCount);
					read = Marshal.ReadInt32(readCount);
					data.Write(chunk, 0, read);
				}
				while (read > 0);
			}
			finally
			{
				Marshal.FreeHGlobal(readCount);
			}

			return Encoding.UTF8.GetString(data.ToArray());
		}

		/// <summary>
		/// Imports data of a custom format (service Import).
		/// </summary>
		public bool Import(string data, string format)
		{
			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(false, buffer);
			writer.WriteStartElement("ImportArg");
			writer.WriteAttributeString("formatId", format);
			writer.WriteRaw(data);
			writer.WriteEndElement();
			writer.Flush();
			writer.Close();

			string ret = this.SendInternalService("Import", buffer.ToString());
			return ReadBool(ret, "ImportRet", "success");
		}

		/// <summary>
		/// Exports the data in a custom format (service Export) into the stream.
		/// </summary>
		public bool Export(UCOMIStream stream, string format)
		{
			string ret = this.SendInternalService("Export", WriteElement("ExportArg", "formatId", format));
			bool res = ReadBool(ret, "ExportRet", "success");
			if (res)
			{
				XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(ret, true, true, true);
				reader.ReadToFollowing("ExportRet");
				byte[] bytes = Encoding.UTF8.GetBytes(reader.ReadInnerXml());
				stream.Write(bytes, bytes.Length, IntPtr.Zero);
			}
			return res;
		}

		#endregion Import/Export

		#region Events

		public override void OnEvent(string eventId, string eventArgs)
		{
			switch (eventId)
			{
				case "KI_ErrorOccured":
					this.NotifyError(ErrorLevel.Error, eventArgs);
					break;
				case "OnProgress":
					// The frame interfaces of this DTM carry no progress notification.
					break;
				case "SaveRequest":
					this.fdtContainer.SaveRequest(this.systemTag);
					break;
				case "OnParameterChanged":
					this.lastModification = string.IsNullOrEmpty(eventArgs) ? null : eventArgs;
					this.dtmWrapper.CallOnParameterChanged();
					break;
				default:
					base.OnEvent(eventId, eventArgs);
					break;
			}
		}

		#endregion Events

		#region Helpers

		private static string WriteElement(string elementName, params string[] attributes)
		{
			StringBuilder buffer = new StringBuilder();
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

		private static bool ReadBool(string xmlBuffer, string elementName, string attributeName)
		{
			bool res = false;
			if (!string.IsNullOrEmpty(xmlBuffer))
			{
				XmlReader reader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(xmlBuffer, true, true, true);
				if (reader.ReadToFollowing(elementName))
				{
					bool.TryParse(reader.GetAttribute(attributeName), out res);
				}
			}
			return res;
		}

		#endregion Helpers
	}
}

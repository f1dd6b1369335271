using System;
using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture;
using RENLAVO.SysDev.Architecture;
using Tools.Xml;
using System.Xml;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Class that represents a GetImportExportFormat : Service 
	/// That allows to get the format of import/export of the system device driver
	/// </summary>
	[DefaultService(true)]
	class GetImportExportFormat : InputService
	{
		#region Fields

		/// <summary>
		/// This constant contains the constant Unknown Format
		/// </summary>
		private const string FORMAT_UNKNOWN = @"FORMAT_UNKNWOWN";

		/// <summary>
		/// This constant contains the constant DEFAULT_IMPORT_EXPORT_FORMAT
		/// </summary>
        private const string DEFAULT_IMPORT_EXPORT_FORMAT = @"DefaultFormat";

		/// <summary>
		/// This constant contains the constant MULTILOADER_FORMAT
		/// </summary>
		private const string MULTILOADER_FORMAT = @"Loader";

        /// <summary>
        /// This constant contains the constant GRAPHICAL_TERMINAL_FORMAT
        /// </summary>
        private const string GRAPHICAL_TERMINAL_FORMAT = @"GraphicalTerminal";

		/// <summary>
		/// This constant contains the constant CONVERSION_FORMAT
		/// </summary>
		private const string CONVERSION_FORMAT = @"Conversion";

		/// <summary>
		/// This constant contains the constant PS2_IMPORT_FORMAT
		/// </summary>
		private const string PS2_IMPORT_FORMAT = @"PS2Import";


		/// <summary>
		/// constant for formatId args.
		/// </summary>
		private const string IMPORT_FORMATID_ARGS = "formatId";


		/// <summary>
		/// constant for formatId args.
		/// </summary>
		private const string EXPORT_FORMATID_ARGS = "formatId";

		/// <summary>
		/// Gets the SystemDevice of the service.
		/// </summary>
		private readonly SystemDeviceBrick systemDevice;
		#endregion Fields

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="GetImportExportFormat"/> class with all required parameters.
		/// </summary>
		/// <param name="serviceOwner">The service owner.</param>
		public GetImportExportFormat(SystemDeviceBrick serviceOwner)
			: base("GetImportExportFormat", serviceOwner)
		{
			this.systemDevice = serviceOwner;
		}

		#endregion Construction

		#region ExecutionControl

		/// <summary>
		/// Allow to decode input parameters
		/// </summary>
		/// <param name="parameters">parameters to decode</param>
		/// <returns></returns>
		protected override object[] DecodeParameters(object[] parameters)
		{

			bool result = false;
			string strFormat = string.Empty;

            if ((parameters.Length > 0) && (parameters[0] is string))
            {
                string buffer = (string)(parameters[0]);

                // Description of type of Import file
                try
                {
                    strFormat = GetImportFormat(buffer);
                    result = true;
                }
                catch (global::System.Xml.XmlException ex)
                {
                    kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Information, ex.Message + "\tBUFFER IMPORT : " + buffer);
                }

                // Display an error message if imported file format is not known
                if (!result)
                {
                    this.systemDevice.functionManager.DisplayMessageDialogBox(new FM.MsgConf(FM.MsgIco.Hazard, FM.MsgStyle.ApplicationModal, FM.MsgBt.Ok, Properties.Resources.MESSAGE_IMPORT_ERROR_TITLE),
                    new List<string>(new string[] { Properties.Resources.MESSAGE_IMPORT_ERROR }));
                }
            }
            return new object[] { result, strFormat };
		}


		/// <summary>
		/// get the Import Format for Multi Loader
		/// </summary>
		/// <param name="buffer">The local buffer</param>
		/// <returns>the format associate to the local buffer</returns>
		/// 
		public static string GetImportFormat(string buffer)
		{
			// get Description of formatId attribute of the xml buffer
			// if formatId not exist try to find the configuration namespace in the root element
			// return the formatID
			string strFormatDescription = FORMAT_UNKNOWN;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(buffer);


			if (xmldoc.DocumentElement != null)
			{
				string strAttributValue = string.Empty;
				XmlNode formatIdAttrib = xmldoc.DocumentElement.Attributes.GetNamedItem(IMPORT_FORMATID_ARGS);

				if (formatIdAttrib != null)
				{
					strAttributValue = formatIdAttrib.Value;
				}
				XmlNode xmlNode2 = xmldoc.DocumentElement.SelectSingleNode("*");
				// Verify if a buffer for MultiLoader , for PS2
				if ((strAttributValue == MULTILOADER_FORMAT) || ((xmlNode2 != null) && xmlNode2.NamespaceURI.StartsWith(@"http://schemas.vendor.example/ML/configuration/")))
				{
					strFormatDescription = MULTILOADER_FORMAT;

				}
				else if (strAttributValue == CONVERSION_FORMAT)
				{
					strFormatDescription = CONVERSION_FORMAT;

				}
				else if (strAttributValue == PS2_IMPORT_FORMAT)
				{
					strFormatDescription = PS2_IMPORT_FORMAT;
				}
                else if (strAttributValue == GRAPHICAL_TERMINAL_FORMAT)
                {
                    strFormatDescription = GRAPHICAL_TERMINAL_FORMAT;
                }
				else
				{
					// verify format is a PS2(TERMINAL) format
					strFormatDescription = DEFAULT_IMPORT_EXPORT_FORMAT;
				}
			}

			return strFormatDescription;
		}



		/// <summary>
		/// Get the Export format for this buffer
		/// </summary>
		/// <param name="buffer">The local buffer</param>
		/// <returns>the format associate to the local buffer</returns>
		/// 
		public static string GetExportFormat(string buffer)
		{
			string strFormatDescription;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
            xmldoc.LoadXml(buffer);

			string strAttributValue = xmldoc.DocumentElement.GetAttribute(EXPORT_FORMATID_ARGS);

			if (!string.IsNullOrEmpty(strAttributValue))
			{
				strFormatDescription = strAttributValue;
			}
			else
			{
				// verify format is a PS2(TERMINAL) format
				strFormatDescription = DEFAULT_IMPORT_EXPORT_FORMAT;

			}
			
			return strFormatDescription;
		}




		/// <summary>
		/// Allow to do an service execution 
		/// </summary>
		/// <param name="parameters">they are parameters used by the service</param>
		/// <returns>Service Results</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			return parameters;
		}

		/// <summary>
		/// Allow to encode results
		/// </summary>
		/// <param name="parameters">parameters to encode</param>
		/// <returns></returns>
		protected override object[] EncodeResult(object[] parameters)
		{
			object[] results = new object[1];
			string attribute = parameters[1].ToString();

			StringBuilder sb = new StringBuilder();
			global::System.Xml.XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(true, true, sb);
			Tools.Xml.Writing.StartBuffer(writer, "ImportFormat");
			writer.WriteAttributeString("success", attribute);
			Tools.Xml.Writing.CloseBuffer(writer);
			
			results[0] = sb.ToString();

			return results;
		}

		#endregion ExecutionControl

	}
}

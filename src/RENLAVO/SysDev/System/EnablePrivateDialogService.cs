using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;

using RENLAVO.SysDev.Architecture;

using Tools.Xml;



namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for  <code>EnablePrivateDialog</code> service.
	/// </summary>
	[DefaultService(true)]
	internal class EnablePrivateDialogService : InputService
	{
		#region Constants
		/// <summary>
		/// Data file containing the schema this service's arguments must validate.
		/// </summary>
		private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\EnablePrivateDialogArgs.xsd";
		
		/// <summary>
		/// XPath selection to enabled.
		/// </summary>
		private const string _XpathEnabledSelect = "./EnablePrivateDialogArgs/@enabled";

		/// <summary>
		/// Culture name used by default to convert string date in DateTime.
		/// </summary>
		private const string DefaultCultureName = "en-US";
		
		/// <summary>
		/// Successed Dialog.
		/// </summary>
		private const string _SuccessAttributeName = "successed";
		private const string _RetElementName = "EnablePrivateDialogRet"; 
		#endregion

		#region Fields
		/// <summary>
		/// SystemDevice.
		/// </summary>
		private SystemDeviceBrick systemDevice;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public EnablePrivateDialogService(SystemDeviceBrick serviceOwner)
			: base("EnablePrivateDialog", serviceOwner)
		{
			systemDevice = serviceOwner;
		}
		#endregion

		#region InputService Members
		/// <summary>
		/// Decode xml parameters.
		/// </summary>
		/// <param name="parameters">Input Xml Parameters.</param>
		/// <returns>Decoded Parameters.</returns>
		protected override object[] DecodeParameters(object[] parameters)
		{

			/// LOAD FILE
			XmlDocument xmlDoc = new XmlDocument();
			string xmlString = (string)parameters[0];
			xmlDoc.LoadXml(xmlString);

			object[] decodedParameters = null;

			#region XML VALIDATION
			/// XML VALIDATION
			if ((systemDevice != null) &&
				(!(this.systemDevice.Kernel.FilesManager.DataFolderZipped)))
			{
				xmlDoc.Schemas.Add(null, this.systemDevice.Kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
				xmlDoc.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
			}
			#endregion
			/// PARSING

			XmlAttribute attribute = xmlDoc.SelectSingleNode(_XpathEnabledSelect) as XmlAttribute;
			CultureInfo culture = new CultureInfo(DefaultCultureName);

			if (attribute != null)
			{
				decodedParameters = new object[1] {Convert.ToBoolean(attribute.Value, culture)
				                                  };
			}
			return decodedParameters;
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			return new object[1]
			{
			       true
			};
		}

		/// <summary>
		/// Encode result of service execution (services output parameters).
		/// </summary>
		/// <param name="parameters">Decoded result to encode.</param>
		/// <returns>Encoded results.</returns>
		protected override object[] EncodeResult(object[] parameters)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement Ret = xmlDoc.CreateElement(_RetElementName);
			Ret.SetAttribute(_SuccessAttributeName, Convert.ToString(parameters[0], CultureInfo.InvariantCulture).ToLower());
			xmlDoc.AppendChild(Ret);

			return new object[1] { xmlDoc.InnerXml };
		}
		#endregion
	}
}

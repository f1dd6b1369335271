using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using RENLAVO.FM;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;


using ParametersManager.Valorizations.Parameters;


namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for <code>SetDeviceInfo</code> service. <br></br>
	/// </summary>
	[DefaultService(true)]
	internal class SetDeviceInfoService : InputService
	{
		#region Constants

		/// <summary>
		/// Data file containing the schema this service's arguments must validate.
		/// </summary>
		private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\SetDeviceInfoArgs.xsd";

		/// <summary>
		/// Xpath to the root
		/// </summary>
		private const string _XpathRootSelect = "./SetDeviceInfoArgs";
		/// <summary>
		/// Xpath for the source
		/// </summary>
		private const string _SetDeviceInfoArgsNameAttribute = "./SetDeviceInfoArgs/@name";
		/// <summary>
		/// Xpath for the vendor
		/// </summary>
		private const string _SetDeviceInfoArgsVendorAttribute = "./SetDeviceInfoArgs/@vendor";
		/// <summary>
		/// Xpath for the version
		/// </summary>
		private const string _SetDeviceInfoArgsVersionAttribute = "./SetDeviceInfoArgs/@version";
		/// <summary>
		/// Xpath for the date
		/// </summary>
		private const string _SetDeviceInfoArgsDateAttribute = "./SetDeviceInfoArgs/@date";
		/// <summary>
		/// Xpath for the descriptor
		/// </summary>
		private const string _SetDeviceInfoArgsDescriptorAttribute = "./SetDeviceInfoArgs/@descriptor";

		/// <summary>
		/// Root element for the ret xmlfragment
		/// </summary>
		private const string _SetDeviceInfoRetNodeName = "SetDeviceInfoRet";
		private const string _AcceptedAttributeName = "accepted";

		#endregion

		#region Fields

		private SystemDeviceBrick systemDevice;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SetDeviceInfoService(SystemDeviceBrick serviceOwner)
			: base("SetDeviceInfo", serviceOwner)
		{
			systemDevice = serviceOwner;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Decode xml parameters.
		/// </summary>
		/// <param name="parameters">Input Xml Parameters.</param>
		/// <returns>Decoded Parameters.</returns>
		protected override object[] DecodeParameters(object[] parameters)
		{
			XmlDocument xmlDoc = new XmlDocument();
			string xmlString = (string)parameters[0];
			xmlDoc.LoadXml(xmlString);
			 
			object[] returned = new object[5]; 

			#region XML VALIDATION
			/// XML VALIDATION
			if ((systemDevice != null) && (!(this.systemDevice.Kernel.FilesManager.DataFolderZipped)))
			{
				xmlDoc.Schemas.Add(null, this.systemDevice.Kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
				xmlDoc.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
			}
			#endregion

			XmlAttribute attribute = xmlDoc.SelectSingleNode(_SetDeviceInfoArgsNameAttribute) as XmlAttribute;

			if (attribute != null)
			{
				returned[0] = attribute.Value;

				XmlAttribute vendorAttribute = xmlDoc.SelectSingleNode(_SetDeviceInfoArgsVendorAttribute) as XmlAttribute;
				if (vendorAttribute != null)
				{
					returned[1] = vendorAttribute.Value;
				}
				else
				{
					returned[1] = null;
				}
				XmlAttribute versionAttribute = xmlDoc.SelectSingleNode(_SetDeviceInfoArgsVersionAttribute) as XmlAttribute;
				if (versionAttribute != null)
				{
					returned[2] = versionAttribute.Value;
				}
				else
				{
					returned[2] = null;
				}
				XmlAttribute dateAttribute = xmlDoc.SelectSingleNode(_SetDeviceInfoArgsDateAttribute) as XmlAttribute;
				if (dateAttribute != null)
				{
					returned[3] = dateAttribute.Value;
				}
				else
				{
					returned[3] = null;
				}
				XmlAttribute descriptorAttribute = xmlDoc.SelectSingleNode(_SetDeviceInfoArgsDescriptorAttribute) as XmlAttribute;
				if (descriptorAttribute != null)
				{
					returned[4] = descriptorAttribute.Value;
				}
				else
				{
					returned[4] = null;
				}
			}
			else
			{
				returned = null;
			}
			return returned;
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			bool accepted = true;
			
			return new object[] { accepted };
		}

		/// <summary>
		/// Encode result of service execution (services output parameters).
		/// </summary>
		/// <param name="parameters">Decoded result to encode.</param>
		/// <returns>Encoded results.</returns>
		protected override object[] EncodeResult(object[] parameters)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlNode declaration = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, null, null);
			xmlDoc.AppendChild(declaration);
			XmlElement root = xmlDoc.CreateElement(_SetDeviceInfoRetNodeName);
			root.SetAttribute(_AcceptedAttributeName, Convert.ToString(parameters[0], CultureInfo.InvariantCulture).ToLower());
			xmlDoc.AppendChild(root);

			return new object[] { xmlDoc.InnerXml};
		}

		#endregion
	}

}

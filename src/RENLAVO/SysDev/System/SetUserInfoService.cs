/*
 * Handles the SetUserInfo service. Its decode step loads the XML arguments and validates them
 * against a schema when the data folder is not zipped. It then writes the values straight into
 * attributes of two parameters, UserInformation and ProjectInformation, held by the system
 * device's extra-data parameters manager. Because the writes happen during decoding,
 * DecodeParameters returns an empty array. ExecuteService reports true regardless of what was
 * decoded, and EncodeResult turns that value into a SetUserInfoRet XML string.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;


using RENLAVO.FM;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;


using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;


namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for <code>SetUserInfo</code> service. <br></br>
	/// </summary>
	[DefaultService(true)]
	internal class SetUserInfoService : InputService
	{
		#region Constants

		/// <summary>
		/// Data file containing the schema this service's arguments must validate.
		/// </summary>
		private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\SetUserInfoArgs.xsd";

		/// <summary>
		/// Xpath for the LoginTime
		/// </summary>
		private const string _SetUserInfoArgsLoginTimeAttribute = "./SetUserInfoArgs/@loginTime";
		/// <summary>
		/// Xpath for the adminstartor
		/// </summary>
		private const string _SetUserInfoArgsAdministratorAttribute = "./SetUserInfoArgs/@administrator";
		/// <summary>
		/// Xpath for the projectName
		/// </summary>
		private const string _SetUserInfoArgsProjectNameAttribute = "./SetUserInfoArgs/@projectName";
		/// <summary>
		/// Xpath for the userName
		/// </summary>
		private const string _SetUserInfoArgsUserNameAttribute = "./SetUserInfoArgs/@userName";
		/// <summary>
		/// Xpath for userLevel
		/// </summary>
		private const string _SetUserInfoArgsUserLevelAttribute = "./SetUserInfoArgs/@userLevel";
		/// <summary>
		/// Xpath for oemService
		/// </summary>
		private const string _SetUserInfoArgsOemServiceAttribute = "./SetUserInfoArgs/@oemService";
		/// <summary>
		/// Xpath for LoginLocation
		/// </summary>
		private const string _SetUserInfoArgsLoginLocationAttribute = "./SetUserInfoArgs/@loginLocation";

		/// <summary>
		/// Root element for the ret xmlfragment
		/// </summary>
		private const string _SetUserInfoRetNodeName = "SetUserInfoRet";
		/// <summary>
		/// Callers reading the reply must use this exact attribute spelling.
		/// </summary>
		private const string _SuccessAttributeName = "successed";
		
		#endregion

		#region Fields

		/// <summary>
		/// Set once by the constructor and used in DecodeParameters to reach the extra-data
		/// parameters manager.
		/// </summary>
		private SystemDeviceBrick systemDevice;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SetUserInfoService(DeviceBrick serviceOwner)
			: base("SetUserInfo", serviceOwner)
		{
			// The explicit cast throws InvalidCastException at construction if the owner is not a
			// SystemDeviceBrick.
			systemDevice = (SystemDeviceBrick)serviceOwner;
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
			/// PARAMETERS
			ParametersManager.Valorizations.Parameters.IParameter userInfoParameter = systemDevice.extraDataParametersManager.GetElement("MDL#Environment|CFG#ProjectInformation|PRM#UserInformation") as IParameter;
			// Both paths must resolve to IParameter elements, since the GetAttribute calls below
			// dereference them unconditionally. These lookups run before the XML is even parsed.
			ParametersManager.Valorizations.Parameters.IParameter projectInfoParameter = systemDevice.extraDataParametersManager.GetElement("MDL#Environment|CFG#ProjectInformation|PRM#ProjectInformation") as IParameter;
			// Attribute handles are fetched up front; the decoding block below writes into them
			// through ChangeFromString.
			IAttribute userLevelAttribute = userInfoParameter.GetAttribute("UserLevel");
			IAttribute userNameAttribute = userInfoParameter.GetAttribute("UserName"); 
			IAttribute administartorAttribute = userInfoParameter.GetAttribute("IsAdministrator"); 
			IAttribute oemServiceAttribute = userInfoParameter.GetAttribute("HasOEMRights");
			IAttribute loginLocationAttribute = projectInfoParameter.GetAttribute("LoginLocation");
			IAttribute loginTimeAttribute = projectInfoParameter.GetAttribute("LoginTime");
			IAttribute projectNameAttribute = projectInfoParameter.GetAttribute("ProjectName");

			XmlDocument xmlDoc = new XmlDocument();
			string xmlString = (string)parameters[0];
			// parameters[0] must be a string holding well-formed XML, or the cast or LoadXml
			// throws before any attribute is changed.
			xmlDoc.LoadXml(xmlString);

			/// SCHEMA VALIDATION
			if ((systemDevice != null) && (!(this.kernel.FilesManager.DataFolderZipped)))
			{
				// Schema failures are routed to _OnSchemaValidationFailed rather than stopping
				// this method directly; when the data folder is zipped, this check is skipped
				// entirely.
				xmlDoc.Schemas.Add(null, this.kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
				xmlDoc.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
			}

			// projectName, userName and userLevel are required together; if any one is absent, no
			// attribute is written at all.
			XmlAttribute projectNameAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsProjectNameAttribute) as XmlAttribute;
			XmlAttribute userNameAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsUserNameAttribute) as XmlAttribute;
			XmlAttribute userLevelAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsUserLevelAttribute) as XmlAttribute;

			/// DECODING
			if ((projectNameAttr != null) && (userNameAttr != null) && (userLevelAttr != null))
			{
				// Optional attributes are applied only when present, so an omitted one keeps its
				// previously stored value.
				XmlAttribute loginTimeAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsLoginTimeAttribute) as XmlAttribute;
				if (loginTimeAttr != null)
				{
					// Passing this identifies the service as the source of the change; turning the
					// string into the attribute's value is left to the attribute.
					loginTimeAttribute.ChangeFromString(this, loginTimeAttr.Value);
				}
 
				XmlAttribute administratorAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsAdministratorAttribute) as XmlAttribute;
				if (administratorAttr != null)
				{
					administartorAttribute.ChangeFromString(this, administratorAttr.Value);
				}

				// The required values are written after loginTime and administrator and before
				// oemService and loginLocation.
				projectNameAttribute.ChangeFromString(this, projectNameAttr.Value);
				userNameAttribute.ChangeFromString(this, userNameAttr.Value);
				userLevelAttribute.ChangeFromString(this, userLevelAttr.Value);

				XmlAttribute oemServiceAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsOemServiceAttribute) as XmlAttribute;
				if (oemServiceAttr != null)
				{
					oemServiceAttribute.ChangeFromString(this, oemServiceAttr.Value);
				}

				XmlAttribute loginLocationAttr = xmlDoc.SelectSingleNode(_SetUserInfoArgsLoginLocationAttribute) as XmlAttribute;
				if (loginLocationAttr != null)
				{
					loginLocationAttribute.ChangeFromString(this, loginLocationAttr.Value);
				}
			}

			// The empty array is returned whether or not any attribute was updated.
			return new object[0];
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			// The result does not reflect whether decoding changed anything or whether the
			// required attributes were present.
			bool success = true;
			return new object[] { success };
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
			XmlElement root = xmlDoc.CreateElement(_SetUserInfoRetNodeName);
			// Convert.ToString(true, InvariantCulture) yields "True", which ToLower turns into
			// "true", the form written to the attribute.
			root.SetAttribute(_SuccessAttributeName, Convert.ToString(parameters[0], CultureInfo.InvariantCulture).ToLower());
			xmlDoc.AppendChild(root);

			// InnerXml includes the declaration appended first, so the string begins with it and
			// is followed by the SetUserInfoRet element.
			return new object[] { xmlDoc.InnerXml};
		}

		#endregion
	}

}

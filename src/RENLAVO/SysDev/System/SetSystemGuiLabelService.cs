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
	/// Provide local service implementation for <code>SetSystemGuiLabel</code> service. <br></br>
	/// </summary>
	[DefaultService(true)]
	internal class SetSystemGuiLabelService : InputService
	{
		#region Constants

		/// <summary>
		/// Data file containing the schema this service's arguments must validate.
		/// </summary>
		private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\SetSystemGuiLabelArgs.xsd";

		/// <summary>
		/// Xpath for the label
		/// </summary>
		private const string _XpathLabelSelect = "./SetSystemGuiLabelArgs/@label";

		/// <summary>
		/// Root element for the ret xmlfragment
		/// </summary>
		private const string _SetSystelGuiLabelRetNodeName = "SetSystemGuiLabelRet";
		private const string _SuccessAttributeName = "success";

		#endregion

		#region Fields

		private SystemDeviceBrick systemDevice;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SetSystemGuiLabelService(SystemDeviceBrick serviceOwner)
			: base("SetSystemGuiLabel", serviceOwner)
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

			object[] returned = null;

			#region XML VALIDATION
			/// XML VALIDATION
			if ((systemDevice != null) && (!(this.systemDevice.Kernel.FilesManager.DataFolderZipped)))
			{
				xmlDoc.Schemas.Add(null, this.systemDevice.Kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
				xmlDoc.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
			}
			#endregion

			XmlAttribute attribute = xmlDoc.SelectSingleNode(_XpathLabelSelect) as XmlAttribute;

			if (attribute != null)
			{
				returned = new object[1] { attribute.Value};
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
			XmlElement root = xmlDoc.CreateElement(_SetSystelGuiLabelRetNodeName);
			root.SetAttribute(_SuccessAttributeName, Convert.ToString(parameters[0], CultureInfo.InvariantCulture).ToLower());
			xmlDoc.AppendChild(root);

			return new object[] { xmlDoc.InnerXml};
		}

		#endregion
	}

}

using System.Text;

using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using RENLAVO.FM;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;

using ParametersManager.Valorizations.Parameters;

using Tools.Xml;
using System.Xml;

namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for <code>SetCurrentLanguage</code> service. <br></br>
	/// </summary>
	[DefaultService(true)]
	internal class SetCurrentLanguageService : InputService
	{
		#region Fields

		private SystemDeviceBrick systemDevice;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SetCurrentLanguageService(SystemDeviceBrick serviceOwner)
			: base("SetCurrentLanguage", serviceOwner)
		{
			this.systemDevice = serviceOwner;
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
			// Read the string
			XmlReader reader = Reading.CreateXmlReader((string)parameters[0], true, true, true);
			reader.ReadToFollowing("SetCurrentLanguageArgs");
			int languageId = int.Parse(reader.GetAttribute("languageId"));
			object[] returned = new object[] { languageId };

			// Finish !
			reader.Close();
			return returned;
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			this.systemDevice.languagesManager.SetCurrentLanguage((int)parameters[0]);
			return new object[] { };
		}

		/// <summary>
		/// Encode result of service execution (services output parameters).
		/// </summary>
		/// <param name="parameters">Decoded result to encode.</param>
		/// <returns>Encoded results.</returns>
		protected override object[] EncodeResult(object[] parameters)
		{
			StringBuilder returned = new StringBuilder();
			XmlWriter writer = Writing.CreateXmlWriter(true, true, returned);
			Writing.StartBuffer(writer, "SetCurrentLanguageRet", null);

			writer.WriteAttributeString("accepted", true.ToString());

			Writing.CloseBuffer(writer);
			return new object[] { returned.ToString()};
		}

		#endregion
	}
}

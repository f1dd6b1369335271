using System;
using System.Globalization;
using System.Xml;

using RENLAVO.SysDev.Architecture;

using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;



namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for <code>ReleaseCurrentProtocol</code> service. <br></br>
	/// </summary>
	[DefaultService(true)]
	internal class ReleaseCurrentProtocolService : InputService
	{
		#region Constants
		/// <summary>
		/// Released node value.
		/// </summary>
		private const string _ReleaseCurrentProtocolRetNodeName = "ReleaseCurrentProtocolRet";

		/// <summary>
		/// Released attribute name value.
		/// </summary>
		private const string _ReleasedAttributeName = "released";
		#endregion

		#region Fields
		
		/// <summary>
		/// The system device.
		/// </summary>
		private SystemDeviceBrick systemDevice;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public ReleaseCurrentProtocolService(SystemDeviceBrick serviceOwner)
			: base("ReleaseCurrentProtocol", serviceOwner)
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
			return new object[] { };
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			bool success = systemDevice.SetWorkingProtocol(null);
			return new object[] { success};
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
			XmlElement root = xmlDoc.CreateElement(_ReleaseCurrentProtocolRetNodeName);
			root.SetAttribute(_ReleasedAttributeName, Convert.ToString(parameters[0], CultureInfo.InvariantCulture));
			xmlDoc.AppendChild(root);

			return new object[] { xmlDoc.InnerXml};
		}

		#endregion
	}
}

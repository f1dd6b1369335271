using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Xml;

using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;


using RENLAVO.FM;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;

using ParametersManager.Architecture;
using ParametersManager.Valorizations.Parameters;

using Tools.Xml;


namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for <code>PrepareToReleaseCurrentProtocol</code> service. <br></br>
	/// </summary>
	[DefaultService(true)]
	internal class PrepareToReleaseCurrentProtocolService
		: InputService, IAsynchronousServiceLauncher
	{
		#region Constants
		/// <summary>
		/// Name for Ready attribute.
		/// </summary>
		private const string _ReadyAttributeName = "ready";

		/// <summary>
		/// Node de donnees pour le service PrepareToReleaseCurrentProtocolRet
		/// </summary>
		private const string _PrepareToReleaseCurrentProtocolRet = "PrepareToReleaseCurrentProtocolRet";
		#endregion

		#region Fields
		/// <summary>
		/// The system device.
		/// </summary>
		private SystemDeviceBrick systemDevice;

		private ManualResetEvent startDisconnectRequest = new ManualResetEvent(false);
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public PrepareToReleaseCurrentProtocolService(SystemDeviceBrick serviceOwner)
			: base("PrepareToReleaseCurrentProtocol", serviceOwner)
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
			return new object[0];
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			systemDevice.protocolsManager.SetPrepareToReleaseCommunicationCallInProgress(true);
			ManualResetEvent processFinished = new ManualResetEvent(false);
			bool success = systemDevice.ExecuteAsynchronousDeviceService("PrepareToReleaseCurrentProtocolAsync", this, new ManualResetEvent[] { processFinished });
			processFinished.WaitOne();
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
			XmlElement returnNode = xmlDoc.CreateElement(_PrepareToReleaseCurrentProtocolRet);
			CultureInfo cultureInfo = new CultureInfo("en-US");
			returnNode.SetAttribute(_ReadyAttributeName, Convert.ToString(parameters[0], cultureInfo));
			xmlDoc.AppendChild(returnNode);

			return new object[] { xmlDoc.InnerXml };
		}
		#endregion

		#region IAsynchronousServiceLauncher Members
		/// <summary>
		/// Call back method called by the asynchronous device service to notify the launcher service it has finished
		/// its execution.
		/// <param name="serviceId">Identifier of the called asynchronous service.</param>
		/// <param name="owner">Service owner of the called asynchronous service.</param>
		/// <param name="result">Execution result of the called asynchronous device service.</param>
		/// </summary>
		public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
		{
			bool ready = (bool)result[0];

			StringBuilder finishedNodeData = new StringBuilder();
			XmlWriter finishedEventWriter = Writing.CreateXmlWriter(true, true, finishedNodeData);
			Writing.StartBuffer(finishedEventWriter, "PrepareToReleaseCurrentProtocolFinished", null);

			finishedEventWriter.WriteAttributeString("success", ready.ToString());

			Writing.CloseBuffer(finishedEventWriter);

			if (ready)
			{
				systemDevice.Kernel.ServicesManager.NotifyEvent("OnReadyToReleaseProtocol", finishedNodeData.ToString());
			}

			systemDevice.protocolsManager.SetPrepareToReleaseCommunicationCallInProgress(false);
		}
		#endregion
	}
}

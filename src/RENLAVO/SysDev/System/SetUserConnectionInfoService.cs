using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using RENLAVO.SysDev.Architecture;
using RENLAVO.ProtMgr.Architecture;




namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Provide local service implementation for <code>SetUserConnectionInfo</code> service. <br></br>
	/// </summary>
	internal class SetUserConnectionInfoService : InputService
	{

		#region Fields
		private bool modified;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SetUserConnectionInfoService(DeviceBrick serviceOwner)
			: base("SetUserConnectionInfo", serviceOwner)
		{
		}
		
		#region InputService Members

		/// <summary>
		/// Decode xml parameters.
		/// </summary>
		/// <param name="parameters">Input Xml Parameters.</param>
		/// <returns>Decoded Parameters.</returns>
		protected override object[] DecodeParameters(object[] parameters)
		{
			this.modified = false;
			return parameters;
		}

		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="parameters">Decoded parameters.</param>
		/// <returns>Computed data.</returns>
		protected override object[] ExecuteService(object[] parameters)
		{
			string UserConnectionInfo = (string)parameters[0];

			this.modified =  serviceOwner.ProtocolsManager.SetUserConnectionInfo(UserConnectionInfo);
			return new object[] { this.modified.ToString()};
		}

		/// <summary>
		/// Encode result of service execution (services output parameters).
		/// </summary>
		/// <param name="parameters">Decoded result to encode.</param>
		/// <returns>Encoded results.</returns>
		protected override object[] EncodeResult(object[] parameters)
		{
			return new object[] { this.modified.ToString()};
		}

		#endregion
	}
}

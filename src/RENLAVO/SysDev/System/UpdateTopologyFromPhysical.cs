using System.Collections.Generic;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using GUIManager.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;
using ParametersManager.Architecture;


namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// The update topology from physical .
	/// </summary>
	public abstract class UpdateTopologyFromPhysical : SynchronousService
	{
		#region Constants
		/// <summary>
		/// Identification .
		/// </summary>
		protected const string SERVICE_ID = "UpdateTopologyFromPhysical";
		#endregion

		#region Fields
		/// <summary>
		/// The system device.
		/// </summary>
		protected readonly SystemDeviceBrick systemDevice;

		/// <summary>
		/// The parameters manager.
		/// </summary>
		protected readonly IParametersManagerPort parametersManager;

		/// <summary>
		/// The protocols manager.
		/// </summary>
		protected readonly IProtocolsManagerPort protocolsManager;
		
		/// <summary>
		/// A boolean value true if the topologies are the same, false otherwise.
		/// </summary>
		private bool topologyMatch = false;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Identifier of the service owner.</param>
		protected UpdateTopologyFromPhysical(string serviceId, IServiceOwner serviceOwner)
			: base(serviceId, serviceOwner)
		{
			this.systemDevice = (SystemDeviceBrick)serviceOwner;
			this.protocolsManager = this.systemDevice.protocolsManager;
			this.parametersManager = this.systemDevice.ParametersManager;
		} 
		#endregion
		#region Properties

		/// <summary>
		/// True iff the topologies matched - i.e. there was no physical device
		/// plugged to be updated.
		/// </summary>
		public bool IsTopologyMatch
		{
			get { return this.topologyMatch; }
		}

		#endregion
		#region Methods
		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="arguments">Service arguments.</param>
		/// <returns>Service return values.</returns>
		protected override object[] DoExecute(params object[] arguments)
		{
			// first, process the arguments of the service
			if (arguments != null && arguments.Length >= 1)
			{
				object[] serviceArguments = (object[])arguments[0];
				if (serviceArguments != null && serviceArguments.Length >= 1)
				{
					this.topologyMatch = (bool)serviceArguments[0];
				}
			}

			// if the topologies did not match, we must prepare the system device for a topology update
			if (!this.topologyMatch)
			{
				// the topologies did not match, we have to update the topology
				this.PrepareBeforeUpdateTopology();
			}

			// first, update the physical members according to the physical device
			bool updateSucceeded = this.UpdateTopologyData(arguments);

			object[] results;
			
			// if the topologies did not match, we should now instanciate the topology, thus reflecting the update;
			if (!this.topologyMatch)
			{
				if (!updateSucceeded)
				{
					systemDevice.functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.WAR, MsgStyle.DefaultButton1, MsgBt.OKOnly, Resources.MESSAGE_IDENTIFICATION_TITLE), new List<string>() { Resources.MESSAGE_IDENTIFICATION_ERROR });

					results = new object[] { false };
				}
				else
				{
					results = this.ApplyTopology();
				}
			}
			else
			{
				results = new object[] { true };
			}

			return results;
		}

		/// <summary>
		/// Prepare to Update Topology.
		/// </summary>
		/// <returns>True if success, false otherwise.</returns>
		protected virtual bool PrepareBeforeUpdateTopology()
		{
			// // before communicating with the physical, we should setup the device to allow editing parameters		
			if (!this.systemDevice.TopologyCreated)
			{
				// we should create the topology to allow parameters edition 
				this.systemDevice.PrepareForEditTopology(true);
			}
			else
			{
				// simply lock the system device parameters manager
				this.systemDevice.PrepareForEditTopology(false);
			}

			return true;
		}

		/// <summary>
		/// Apply topology of update topology from physical.
		/// </summary>
		/// <returns>Success of the application.</returns>
		protected virtual object[] ApplyTopology()
		{
			// update the topology of this system device
			this.systemDevice.ApplyTopology(true);

			object[] results;

			if (this.systemDevice.SubDevices.Count == 0)
			{
				systemDevice.functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.WAR, MsgStyle.DefaultButton1, MsgBt.OKOnly, Resources.MESSAGE_IDENTIFICATION_TITLE), new List<string>() { Resources.MESSAGE_TOPOLOGY_IS_NOT_CONSTISTENT });

				results = new object[] { false };
			}
			else
			{
				results = new object[] { true };
			}
			return results;
		}
		#endregion

		#region Abstract Methods
		/// <summary>
		/// Update topology data according to the physical.
		/// </summary>
		/// <param name="updateTopoArguments"></param>
		/// <returns>the success of the update.</returns>
		public abstract bool UpdateTopologyData(object[] updateTopoArguments);
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;

using GUIManager.Architecture;
using RENLAVO.FM;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;

using ExtGUILibrary;


using ParametersManager.Architecture;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;

using Tools;
using Tools.Xml;


namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// The topology service.
	/// </summary>
	public class TopologyService : SynchronousService
	{
		#region Constants
		/// <summary>
		/// Identifier of the service.
		/// </summary>
		public const string SERVICE_ID = "TopologyService";		
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Identifier of the service owner.</param>
		public TopologyService(IServiceOwner serviceOwner)
			: base(TopologyService.SERVICE_ID, serviceOwner)
		{
			
		}
		#endregion

		#region Methods
		/// <summary>
		/// Execute the service.
		/// </summary>
		/// <param name="arguments">Arguments Array. Unused (may be null).</param>
		/// <returns>Service return values.</returns>
		protected override object[] DoExecute(params object[] arguments)
		{
			TopologyServiceType operation = TopologyServiceType.None;

			if (typeof(TopologyServiceType).IsInstanceOfType(arguments[0]))
			{
				operation = (TopologyServiceType)arguments[0];
			}

			switch (operation)
			{
				case TopologyServiceType.None:
					return new object[0];
				case TopologyServiceType.BeforeTopologyUpdate:
					Dictionary<string, string> UnloadedDevices = arguments[1] as Dictionary<string, string>;
					Dictionary<string, string> LoadedDevices = arguments[2] as Dictionary<string, string>;
					this.BeforeTopologyUpdate(UnloadedDevices, LoadedDevices);
					return new object[0];
				case TopologyServiceType.AfterTopologyUpdate:
					Dictionary<string, string> unloadedDevices = arguments[1] as Dictionary<string, string>;
					Dictionary<string, string> loadedDevices = arguments[2] as Dictionary<string, string>;
					this.AfterTopologyUpdate(unloadedDevices, loadedDevices);
					return new object[0];
				default:
					return new object[0];
			}
		}

		/// <summary>
		/// Before the update with individuals from physical device.
		/// </summary>
		protected virtual void BeforeTopologyUpdate(Dictionary<string, string> devicesToBeUnloaded, Dictionary<string, string> devicesToBeLoaded)
		{ 
			
		}

		/// <summary>
		/// After the update uith individuals from physical device.
		/// </summary>
		protected virtual void AfterTopologyUpdate(Dictionary<string, string> unloadedDevices, Dictionary<string, string> loadedDevices)
		{ 
			
		}
		#endregion
	}
}

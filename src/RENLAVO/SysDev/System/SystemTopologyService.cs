using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;


namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// The system topology service.
	/// </summary>
	[DefaultService(true)]
	internal class SystemTopologyService : TopologyService
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SystemTopologyService(RENLAVO.SysDev.Architecture.IDeviceBrick serviceOwner)
			: base(serviceOwner)
		{
		} 
		#endregion
	}
}

using System.Xml.Schema;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;


using RENLAVO.FM;
using GUIManager.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;

using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;

using Tools.Xml;

namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// The parameters manager services of the system device.
	/// </summary>
	[DefaultService(true)]
	public class SystemParametersManagerServices : ParametersManagerServices
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceOwner">Service Owner.</param>
		public SystemParametersManagerServices(IServiceOwner serviceOwner) : base(serviceOwner)
		{
		}
		#endregion
	}
}

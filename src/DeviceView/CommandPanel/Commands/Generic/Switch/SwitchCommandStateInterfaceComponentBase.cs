using ArchitectureLayer.Architecture;

using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;

namespace DeviceView.CommandPanel.Commands.Generic.Switch
{
	/// <summary>
	/// Defines a base class for state interface commands.
	/// </summary>
	public class SwitchCommandStateInterfaceComponentBase : CommandBooleanStateInterfaceComponentBase
	{
		public SwitchCommandStateInterfaceComponentBase(string rootXmlNodeName, IKernel kernel)
			: base(kernel)
		{
			ConfigurationRootNodeName = rootXmlNodeName;
		}
	}
}

using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Data object of type "Label" which can be handled by a command panel component.
  /// </summary>
  public class LabelDataComponentDefault : StringDataComponentDefault
  {

    //constants
    private const string _RootXmlNodeName = "LabelDataComponentBaseConfiguration";

    //implementation of the class
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="kernel">Reference on the Kernel</param>
    public LabelDataComponentDefault(IKernel kernel)
      : base(kernel)
    {
      RootXmlReaderProvider.NodeName = _RootXmlNodeName;

      UpdateAttributeFromValueAllowed = false;
      ValueChangedServiceAllowed = false;
      UpdateValueCommandDataAllowed = false;
    }
  }
}

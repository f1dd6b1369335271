using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Data object of type "Integer" which can be handled by a command panel component.
  /// </summary>
  public class IntegerDataComponentDefault : ValueDataComponentBase<int>
  {
    //constants
    private const string _FunctionNameConvertValueFromString = "ConvertValueFromString";
    private const string _ErrorMsgCanNotConvertValueToType = "{0}-{1} : can not convert the value \"{2}\" to the type \"{3}\".";
    private const string _RootXmlNodeName = "IntegerDataComponentBaseConfiguration";

    private const int _DefaultValue = 0;

    //implementation of the class
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="kernel">Reference on the Kernel</param>
    public IntegerDataComponentDefault(IKernel kernel)
      : base(kernel)
    {
      RootXmlReaderProvider.NodeName = _RootXmlNodeName;
    }

    /// <summary>
    /// Check if the two values are equals.
    /// </summary>
    /// <param name="value1">First value to check.</param>
    /// <param name="value2">Second value to check.</param>
    /// <returns>True if the values are equals, false otherwise.</returns>
    public override bool ValuesAreEquals(int value1, int value2)
    {
      return value1 == value2;
    }

    /// <summary>
    /// Convert the sting of the value into the value of the type of the data component.
    /// </summary>
    /// <param name="valueString">String of the value.</param>
    /// <returns>Value of this data component type.</returns>
    public override int ConvertValueFromString(string valueString)
    {
      int value = _DefaultValue;

      if (!string.IsNullOrEmpty(valueString))
      {
        int.TryParse(valueString, out value);
      }

      return value;
    }
  }
}

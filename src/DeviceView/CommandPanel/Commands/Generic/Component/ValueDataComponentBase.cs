using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Base object of the data structure of a value which can be handled by a command panel component.
  /// </summary>
  /// <remarks>
  /// This object gives all the default functionality for the value handling based on the hypothesis that the component manages values and attributes with the same type.
  /// </remarks>
  public abstract class ValueDataComponentBase<DataType> : DataComponentBase<DataType>
  {
    //implementation of the class
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="kernel">Reference on the Kernel</param>
    public ValueDataComponentBase(IKernel kernel)
      : base(kernel)
    {
      //nothing else
    }

    /// <summary>
    /// Checks if the value must be refreshed on each change.
    /// </summary>
    /// <param name="value">Value received and internally stored.</param>
    /// <returns>Value to internally store, maybe different from the value passed</returns>
    protected override DataType ExternalCopyValue(DataType value)
    {
      return value;
    }

    /// <summary>
    /// Checks the value that the user want set.
    /// </summary>
    /// <param name="value">Value received.</param>
    /// <param name="internalValue">Value that is internally stored.</param>
    /// <returns>Value to set, maybe different from the value passed.</returns>
    protected override DataType InternalCopyValue(DataType value, DataType internalValue)
    {
      return value;
    }
  }
}

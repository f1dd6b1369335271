using ParametersManager.Services;
using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Attributes;
using ArchitectureLayer.Services;
using System;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Data object of type "String" which can be handled by a command panel component.
  /// </summary>
  public class StringDataComponentDefault : ValueDataComponentBase<string>
  {
    //constants
    private const string _ParametersManagerServicesServiceId = "ParametersManagerServices";
    private const int _GetDisplayModeValueOfAttributeResultValueIndex = 0;

    //constants
    private const string _RootXmlNodeName = "StringDataComponentBaseConfiguration";

    //implementation of the class
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="kernel">Reference on the Kernel</param>
    public StringDataComponentDefault(IKernel kernel)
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
    public override bool ValuesAreEquals(string value1, string value2)
    {
      bool equals = false;

      if (value1 != null)
      {
        equals = value1.Equals(value2);
      }
      else
      {
        equals = string.IsNullOrEmpty(value2);
      }

      return equals;
    }

    /// <summary>
    /// Convert the sting of the value into the value of the type of the data component.
    /// </summary>
    /// <param name="valueString">String of the value.</param>
    /// <returns>Value of this data component type.</returns>
    public override string ConvertValueFromString(string valueString)
    {
      return valueString;
    }

    /// <summary>
    /// Convert the attribute value to the value of the type of the data component.
    /// </summary>
    /// <param name="attributeValue">Attribute value to convert.</param>
    /// <returns>Value of this data component type.</returns>
    protected override string ConvertValueFromAttributeValue(object attributeValue)
    {
      return attributeValue.ToString();
    }

    /// <summary>
    /// Convert the value to the type of the attribute value.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <returns>Value of the type of the attribute value.</returns>
    protected override object ConvertValueToAttributeValue(string value)
    {
      return value;
    }

    /// <summary>
    /// Gets from the attribute the value of the component using the ParametersManager's services.
    /// </summary>
    /// <param name="attribute">Attribute of the reading.</param>
    /// <returns>Value of the attribute.</returns>
    protected override object GetAttributeValue(IAttribute attribute)
    {
      object valueObject = null;

      IServicesManager servicesManager = Kernel.ServicesManager;
      if (servicesManager != null)
      {
        object[] readServiceParameters = new object[]
          {
            PMServicesType.GetValueOfAttribute,
            attribute,
          };
        object[] readServiceResult;
        try
        {
          readServiceResult = servicesManager.ExecuteInternalService(_ParametersManagerServicesServiceId, readServiceParameters);
        }
        catch (Exception)
        {
          readServiceResult = null;
        }
        if ((readServiceResult != null)
            && (readServiceResult.Length > 0))
        {
          valueObject = readServiceResult[_GetDisplayModeValueOfAttributeResultValueIndex];
        }
      }

      return valueObject;
    }

    /// <summary>
    /// Sets in the attribute the value of the component using the ParametersManager's services.
    /// </summary>
    /// <param name="sender">Object that originates the event.</param>
    /// <param name="attribute">Attribute of the writing.</param>
    /// <param name="value">Value to write in the attribute</param>
    protected override void SetAttributeValue(object sender, IAttribute attribute, object value)
    {
      IServicesManager servicesManager = Kernel.ServicesManager;
      if (servicesManager != null)
      {
        object[] writeServiceParameters
          = new object[]
          {
            PMServicesType.SetValueOfAttribute,
            attribute,
            value.ToString(),
          };
        try
        {
          servicesManager.ExecuteInternalService(_ParametersManagerServicesServiceId, writeServiceParameters);
        }
        catch (Exception)
        {
          throw;
        }
      }
    }
  }
}

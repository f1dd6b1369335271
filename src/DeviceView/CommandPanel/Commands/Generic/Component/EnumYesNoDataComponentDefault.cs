using System;
using System.Globalization;
using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
  /// <summary>
  /// Data object of type "Enum Yes/No" which can be handled by a command panel component.
  /// </summary>
  public class EnumYesNoDataComponentDefault : BoolDataComponentDefault
  {
    //constants
    private const string _FunctionNameConvertValueFromAttributeValue = "ConvertValueFromAttributeValue";
    private const string _ErrorMsgCanNotEvaluateAttributeValue
      = "{0}-{1} : can not evaluate the \"{2}\" attribute value \"{3}\" to the type \"Enum Yes/No\".";
    private const string _YesValue = "YES";
    private const string _NoValue = "NO";

    //implementation of the class
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="kernel">Reference on the Kernel</param>
    public EnumYesNoDataComponentDefault(IKernel kernel)
      : base(kernel)
    {
      //nothing else
    }

    /// <summary>
    /// Convert the sting of the value into the value of the type of the data component.
    /// </summary>
    /// <param name="valueString">String of the value.</param>
    /// <returns>Value of this data component type.</returns>
    public override bool ConvertValueFromString(string valueString)
    {
      bool value = false;

      if (!string.IsNullOrEmpty(valueString))
      {
        if (valueString.ToUpper().Equals(_YesValue))
        {
          value = true;
        }
        else if (!valueString.ToUpper().Equals(_NoValue))
        {
          //not valid value
        }
      }

      return value;
    }

    /// <summary>
    /// Convert the attribute value to the value of the type of the data component.
    /// </summary>
    /// <param name="attributeValue">Attribute value to convert.</param>
    /// <returns>Value of this data component type.</returns>
    protected override bool ConvertValueFromAttributeValue(object attributeValue)
    {
      bool value = false;

      try
      {
        if ((uint)attributeValue == 1)
        {
          value = true;
        }
        if (ReverseAttributeValue)
        {
          value = !value;
        }
      }
      catch (System.InvalidCastException)
      {
        string informationMsg = string.Format(
          CultureInfo.InvariantCulture,
          _ErrorMsgCanNotEvaluateAttributeValue,
          GetType().FullName,
          _FunctionNameConvertValueFromAttributeValue,
          ValueAttributeFullPath,
          attributeValue);
      }

      return value;
    }

    /// <summary>
    /// Convert the value to the type of the attribute value.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <returns>Value of the type of the attribute value.</returns>
    protected override object ConvertValueToAttributeValue(bool value)
    {
      string attributeValue = _NoValue;
      if (ReverseAttributeValue)
      {
        value = !value;
      }

      if (value)
      {
        attributeValue = _YesValue;
      }

      return attributeValue;
    }
  }
}

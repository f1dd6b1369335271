/*
 * Declares the abstract base for enumerated attributes. Each subclass must list the displayed
 * values and map between stored codes and displayed values. Construction is passed unchanged to
 * the base attribute.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Valorizations.Attributes.Enum
{
  public abstract class AbstractEnumAttribute : Attribute, IEnumerableAttribute
  {
    #region IEnumerableAttribute Members

    public abstract IEnumerable<string> GetPossibleDisplayedValues();

    public abstract string GetDisplayedValueFromCode(string code);

    public abstract string GetCodeValueFromDisplayedValue(string displayedValue);

    #endregion

    public AbstractEnumAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue) :
      base(myDataType, myId, asConstant, myInitialValue)
    {
    }
  }
}

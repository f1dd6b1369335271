/*
 * Defines an enumerated attribute holding Int16 values. On first request it builds a persisted
 * copy of itself with range checking off. Incoming objects are converted to Int16 through a 32-bit
 * conversion.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Enum
{
  /// <summary>
  /// Implementation of an Int16 discrete attribute.
  /// </summary>
  public sealed class Int16EnumAttribute : EnumAttribute<Int16>
  {
    public Int16EnumAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue)
      : base(myDataType, myId, asConstant, myInitialValue)
    {
    }

    public override IAttribute PersistedValue
    {
      get
      {
        if (this.persistedValue == null)
        {
          this.persistedValue = new Int16EnumAttribute(this.DataType, this.Id, this.IsConstant(), this.InitialValue);
          ((Attribute)this.persistedValue).m_RangeCheckRequired = false;
        }
        return base.PersistedValue;
      }
    }

    protected override Int16 ConvertFromObject(object value)
    {
      // A null value converts to 0. A fractional number is first rounded to the nearest even
      // integer, so 2.5 becomes 2.
      return ((Int16)Convert.ToInt32(value, CultureInfo.InvariantCulture));
    }
  }
}

/*
 * Defines an enumerated attribute holding UInt32 values. On first request it builds a persisted
 * copy of itself with range checking off, and it converts incoming objects through an unsigned
 * 64-bit conversion.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Enum
{
  /// <summary>
  /// Implementation of an UInt32 discrete attribute.
  /// </summary>
  public sealed class UInt32EnumAttribute : EnumAttribute<UInt32>
  {
    public UInt32EnumAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue)
      : base(myDataType, myId, asConstant, myInitialValue)
    {
    }

    public override IAttribute PersistedValue
    {
      get
      {
        // On first read, a copy with the same data type, id, constant flag and initial value is
        // stored. Only that copy has range checking turned off.
        if (this.persistedValue == null)
        {
          this.persistedValue = new UInt32EnumAttribute(this.DataType, this.Id, this.IsConstant(), this.InitialValue);
          ((Attribute)this.persistedValue).m_RangeCheckRequired = false;
        }
        return base.PersistedValue;
      }
    }

    protected override UInt32 ConvertFromObject(object value)
    {
      // A negative input throws OverflowException before the cast.
      return ((UInt32)Convert.ToUInt64(value, CultureInfo.InvariantCulture));
    }
  }
}

/*
 * Defines an enumerated attribute holding UInt16 values. On first request it builds a persisted
 * copy of itself with range checking off. Incoming objects are converted to UInt16 through an
 * unsigned 32-bit conversion.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Enum
{
  /// <summary>
  /// Implementation of an UInt16 discrete attribute.
  /// </summary>
  public sealed class UInt16EnumAttribute : EnumAttribute<UInt16>
  {
    public UInt16EnumAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue)
      : base(myDataType, myId, asConstant, myInitialValue)
    {
    }

    public override IAttribute PersistedValue
    {
      get
      {
        if (this.persistedValue == null)
        {
          this.persistedValue = new UInt16EnumAttribute(this.DataType, this.Id, this.IsConstant(), this.InitialValue);
          ((Attribute)this.persistedValue).m_RangeCheckRequired = false;
        }
        return base.PersistedValue;
      }
    }

    protected override UInt16 ConvertFromObject(object value)
    {
      // Convert.ToUInt32 throws OverflowException for a negative input such as -1, and returns 0
      // for null.
      return ((UInt16)Convert.ToUInt32(value, CultureInfo.InvariantCulture));
    }
  }
}

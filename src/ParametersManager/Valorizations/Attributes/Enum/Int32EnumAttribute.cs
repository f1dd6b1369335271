/*
 * Defines an enumerated attribute holding Int32 values. It keeps a lazily created persisted copy
 * that skips range checking, and it converts incoming objects through a 64-bit integer.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using System.Globalization;

namespace ParametersManager.Valorizations.Attributes.Enum
{
	/// <summary>
	/// Implementation of an Int32 discrete attribute.
	/// </summary>
	public sealed class Int32EnumAttribute : EnumAttribute<Int32>
	{
		public Int32EnumAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue) : base(myDataType, myId, asConstant, myInitialValue)
		{
		}

		public override IAttribute PersistedValue
		{
			get
			{
				// The copy repeats this attribute's data type, id, constant flag and initial
				// value. It is built only while the field is still null.
				if (this.persistedValue == null)
				{
					this.persistedValue = new Int32EnumAttribute(this.DataType, this.Id, this.IsConstant(), this.InitialValue);
					((Attribute)this.persistedValue).m_RangeCheckRequired = false;
				}
				return base.PersistedValue;
			}
		}

    protected override Int32 ConvertFromObject(object value)
    {
      return ((Int32)Convert.ToInt64(value, CultureInfo.InvariantCulture));
    }
	}
}

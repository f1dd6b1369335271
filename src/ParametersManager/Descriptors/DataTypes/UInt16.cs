/*
 * Defines the UInt16 data type with default "0" and a range text built from the ushort limits,
 * plus a factory that hands out one shared UInt16Type instance. Parsing uses ushort.TryParse, so
 * text outside 0..65535 fails CanParse and parses to 0.
 */
using System;
using System.Globalization;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class UInt16TypeConstants
	{
		public const string _Name = "UInt16";

		/// <summary>
		/// Formats as "+[0;65535]" in the invariant culture. It must stay above _DefaultRange,
		/// because static initializers run in textual order and the UInt16Type constructor called
		/// there reads _Range.
		/// </summary>
		public static readonly string _Range = string.Format("+[{0};{1}]", ushort.MinValue.ToString(CultureInfo.InvariantCulture), ushort.MaxValue.ToString(CultureInfo.InvariantCulture));
		/// <summary>
		/// Wraps its own UInt16Type, separate from the instance shared by UInt16TypeFactory.
		/// </summary>
		public static readonly Range _DefaultRange = new Range(new UInt16Type());
	}

	public sealed class UInt16Type
		: DataType
	{
		public UInt16Type()
			: base(UInt16TypeConstants._Name, "0", UInt16TypeConstants._Range)
		{
		}

		public override string GetRange()
		{
			return UInt16TypeConstants._Range;
		}

		public override Range GetDefaultRange()
		{
			return UInt16TypeConstants._DefaultRange;
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new UInt16Attribute(this, attributeId, asConstant, initialValue);
		}

		public override bool CanParse(string value)
		{
			ushort uIntValue;
			return ushort.TryParse(value, out uIntValue);
		}

		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			// Both bounds must implement IComparable, or the cast throws InvalidCastException.
			return new UInt16Range((IComparable)minValue, (IComparable)maxValue);
		}

		public override object ParseStringValue(string valueToParse)
		{
			ushort result;
			// "300" gives 300, while "65536" or "abc" give 0 because TryParse fails and leaves
			// result at zero.
			ushort.TryParse(valueToParse, out result);
			return result;
		}
}




	internal sealed class UInt16TypeFactory
		: StaticDataTypeFactory
	{
		public UInt16TypeFactory()
			: base(_UInt16Type)
		{
		}

		/// <summary>
		/// Created once per process, and every consumer of UInt16TypeFactory receives this same
		/// instance.
		/// </summary>
		internal static readonly UInt16Type _UInt16Type = new UInt16Type();
	}

}

/*
 * Defines the UInt32 data type with default "0" and a range text built from the uint limits, plus
 * a factory that hands out one shared UInt32Type instance. Parsing uses uint.TryParse, so text
 * outside 0..4294967295 fails CanParse and parses to 0.
 */
using System;
using System.Globalization;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class UInt32TypeConstants
	{
		public const string _Name = "UInt32";

		/// <summary>
		/// Formats as "+[0;4294967295]" in the invariant culture. It must stay above _DefaultRange,
		/// because static initializers run in textual order and the UInt32Type constructor called
		/// there reads _Range.
		/// </summary>
		public static readonly string _Range = string.Format("+[{0};{1}]", uint.MinValue.ToString(CultureInfo.InvariantCulture), uint.MaxValue.ToString(CultureInfo.InvariantCulture));
		/// <summary>
		/// Wraps its own UInt32Type, separate from the instance shared by UInt32TypeFactory.
		/// </summary>
		public static readonly Range _DefaultRange = new Range(new UInt32Type());
	}

	public sealed class UInt32Type
		: DataType
	{
		public UInt32Type()
			: base(UInt32TypeConstants._Name, "0", UInt32TypeConstants._Range)
		{
		}

		public override string GetRange()
		{
			return UInt32TypeConstants._Range;
		}

		public override Range GetDefaultRange()
		{
			return UInt32TypeConstants._DefaultRange;
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new UInt32Attribute(this, attributeId, asConstant, initialValue);
		}

		public override bool CanParse(string value)
		{
			uint uIntValue;
			return uint.TryParse(value, out uIntValue);
		}

		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			// Both bounds must implement IComparable, or the cast throws InvalidCastException.
			return new UInt32Range((IComparable)minValue, (IComparable)maxValue);
		}

		public override object ParseStringValue(string valueToParse)
		{
			uint result;
			// "10" gives 10, while "-5" or "4294967296" give 0 because TryParse fails and leaves
			// result at zero.
			uint.TryParse(valueToParse, out result);
			return result;
		}
}




	internal sealed class UInt32TypeFactory
		: StaticDataTypeFactory
	{
		public UInt32TypeFactory()
			: base(_UInt32Type)
		{
		}

		/// <summary>
		/// Created once per process, and every consumer of UInt32TypeFactory receives this same
		/// instance.
		/// </summary>
		internal static readonly UInt32Type _UInt32Type = new UInt32Type();
	}

}

/*
 * Defines the 32-bit unsigned register type. It parses with uint.TryParse and reuses the UInt32
 * range string, default range and UInt32Range for bounds. Bit and field layout come from the
 * shared template's Initialize.
 */
using System;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	internal class RegisterUInt32Type
		: RegisterDataTypeTemplate<uint>
	{
		public RegisterUInt32Type(string myId)
			: base(myId, UInt32TypeConstants._Range)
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
			return new RegisterUInt32Attribute(this, attributeId, asConstant, initialValue);
		}

		/// <summary>
		/// "4294967295" parses, while "4294967296" and "-1" fail, so CanParse returns false for
		/// them.
		/// </summary>
		public override bool TryParse(string inValue, out uint outValue)
		{
			return uint.TryParse(inValue, out outValue);
		}

		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			// Both bounds must implement IComparable, or the cast throws InvalidCastException.
			return new UInt32Range((IComparable)minValue, (IComparable)maxValue);
		}

		public override object ParseStringValue(string valueToParse)
		{
			// Gives 0 when the text does not parse.
			uint result;
			uint.TryParse(valueToParse, out result);
			return result;
		}

	}
}

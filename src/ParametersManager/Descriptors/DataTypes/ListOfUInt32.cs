/*
 * Describes the list-of-UInt32 data type. It reuses the UInt32 range string and default range, and
 * it delegates list-text validation to ListOfUInt32Attribute. Range creation and ParseStringValue
 * work on single UInt32 elements.
 */
using System;
using System.Collections.Generic;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class ListOfUInt32TypeConstants
	{
		public const string _ListTypeId = "List<UInt32>";
		/// <summary>
		/// Shares the element type's range, so each list item is bounded like a lone UInt32.
		/// </summary>
		public static readonly string _ListRange = UInt32TypeConstants._Range;
		public static readonly Range _ListDefaultRange = UInt32TypeConstants._DefaultRange;
	}

	public sealed class ListOfUInt32Type
		: GenericListType
	{
		public ListOfUInt32Type()
			: base(ListOfUInt32TypeConstants._ListTypeId, string.Empty, ListOfUInt32TypeConstants._ListRange)
		{
		}

		public override string GetRange()
		{
			return ListOfUInt32TypeConstants._ListRange;
		}

		public override Range GetDefaultRange()
		{
			return ListOfUInt32TypeConstants._ListDefaultRange;
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new ListOfUInt32Attribute(this, attributeId, asConstant, initialValue);
		}

		public override bool CanParse(string value)
		{
			return ListOfUInt32Attribute._CanParse(value);
		}

		/// <summary>
		/// Both bounds must implement IComparable, or the cast throws InvalidCastException.
		/// </summary>
		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			return new UInt32Range((IComparable)minValue, (IComparable)maxValue);
		}

		/// <summary>
		/// Parses one element: "7" gives 7, while "-1" or "4294967296" give 0 because TryParse
		/// fails and leaves result at zero.
		/// </summary>
		public override object ParseStringValue(string valueToParse)
		{
			uint result;
			uint.TryParse(valueToParse, out result);
			return result;
		}
	}
}

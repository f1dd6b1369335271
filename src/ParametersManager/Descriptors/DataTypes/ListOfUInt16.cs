/*
 * Describes the list-of-UInt16 data type. It reuses the UInt16 range string and default range, and
 * it delegates list-text validation to ListOfUInt16Attribute. Range creation and ParseStringValue
 * work on single UInt16 elements.
 */
using System;
using System.Collections.Generic;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class ListOfUInt16TypeConstants
	{
		public const string _ListTypeId = "List<UInt16>";
		/// <summary>
		/// Shares the element type's range, so each list item is bounded like a lone UInt16.
		/// </summary>
		public static readonly string _ListRange = UInt16TypeConstants._Range;
		public static readonly Range _ListDefaultRange = UInt16TypeConstants._DefaultRange;
	}

	public sealed class ListOfUInt16Type
		: GenericListType
	{
		public ListOfUInt16Type()
			: base(ListOfUInt16TypeConstants._ListTypeId, string.Empty, ListOfUInt16TypeConstants._ListRange)
		{
		}

		public override string GetRange()
		{
			return ListOfUInt16TypeConstants._ListRange;
		}

		public override Range GetDefaultRange()
		{
			return ListOfUInt16TypeConstants._ListDefaultRange;
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new ListOfUInt16Attribute(this, attributeId, asConstant, initialValue);
		}

		public override bool CanParse(string value)
		{
			return ListOfUInt16Attribute._CanParse(value);
		}

		/// <summary>
		/// Both bounds must implement IComparable, or the cast throws InvalidCastException.
		/// </summary>
		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			return new UInt16Range((IComparable)minValue, (IComparable)maxValue);
		}

		/// <summary>
		/// Parses one element: "65535" gives 65535, while "70000" or "-1" give 0 because TryParse
		/// fails and leaves result at zero.
		/// </summary>
		public override object ParseStringValue(string valueToParse)
		{
			ushort result;
			ushort.TryParse(valueToParse, out result);
			return result;
		}
	}
}

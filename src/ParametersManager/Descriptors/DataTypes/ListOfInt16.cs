/*
 * Describes the list-of-Int16 data type. It reuses the Int16 range string and default range, and
 * it delegates list-text validation to ListOfInt16Attribute. Range creation and ParseStringValue
 * work on single Int16 elements.
 */
using System;
using System.Collections.Generic;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class ListOfInt16TypeConstants
	{
		public const string _ListTypeId = "List<Int16>";
		/// <summary>
		/// Shares the element type's range, so each list item is bounded like a lone Int16.
		/// </summary>
		public static readonly string _ListRange = Int16TypeConstants._Range;
		public static readonly Range _ListDefaultRange = Int16TypeConstants._DefaultRange;
	}

	public sealed class ListOfInt16Type
		: GenericListType
	{
		public ListOfInt16Type()
			: base(ListOfInt16TypeConstants._ListTypeId, string.Empty, ListOfInt16TypeConstants._ListRange)
		{
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new ListOfInt16Attribute(this, attributeId, asConstant, initialValue);
		}

		public override string GetRange()
		{
			return ListOfInt16TypeConstants._ListRange;
		}

		public override Range GetDefaultRange()
		{
			return ListOfInt16TypeConstants._ListDefaultRange;
		}

		public override bool CanParse(string value)
		{
			return ListOfInt16Attribute._CanParse(value);
		}

		/// <summary>
		/// Both bounds must implement IComparable, or the cast throws InvalidCastException.
		/// </summary>
		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			return new Int16Range((IComparable)minValue, (IComparable)maxValue);
		}

		/// <summary>
		/// Parses one element: "123" gives 123, while "40000" (above 32767) or "abc" give 0 because
		/// TryParse fails and leaves result at zero.
		/// </summary>
		public override object ParseStringValue(string valueToParse)
		{
			short result;
			short.TryParse(valueToParse, out result);
			return result;
		}
	}
}

/*
 * Describes the list-of-Int32 data type. It reuses the Int32 range string and default range, and
 * it delegates list-text validation to ListOfInt32Attribute. Range creation and ParseStringValue
 * work on single Int32 elements.
 */
using System;
using System.Collections.Generic;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class ListOfInt32TypeConstants
	{
		public const string _ListTypeId = "List<Int32>";
		/// <summary>
		/// Shares the element type's range, so each list item is bounded like a lone Int32.
		/// </summary>
		public static readonly string _ListRange = Int32TypeConstants._Range;
		public static readonly Range _ListDefaultRange = Int32TypeConstants._DefaultRange;
	}

	public sealed class ListOfInt32Type
		: GenericListType
	{
		public ListOfInt32Type()
			: base(ListOfInt32TypeConstants._ListTypeId, string.Empty, ListOfInt32TypeConstants._ListRange)
		{
		}

		public override string GetRange()
		{
			return ListOfInt32TypeConstants._ListRange;
		}

		public override Range GetDefaultRange()
		{
			return ListOfInt32TypeConstants._ListDefaultRange;
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new ListOfInt32Attribute(this, attributeId, asConstant, initialValue);
		}

		public override bool CanParse(string value)
		{
			return ListOfInt32Attribute._CanParse(value);
		}

		/// <summary>
		/// Both bounds must implement IComparable, or the cast throws InvalidCastException.
		/// </summary>
		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			return new Int32Range((IComparable)minValue, (IComparable)maxValue);
		}

		/// <summary>
		/// Parses one element: "42" gives 42, while "3000000000" (above 2147483647) or "x" give 0
		/// because TryParse fails and leaves result at zero.
		/// </summary>
		public override object ParseStringValue(string valueToParse)
		{
			int result;
			int.TryParse(valueToParse, out result);
			return result;
		}
	}
}

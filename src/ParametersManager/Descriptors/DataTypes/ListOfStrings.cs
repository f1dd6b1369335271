/*
 * Describes the list-of-strings data type. Its range text is the literal "+{.*}", its default
 * range is the string type's, and validation is delegated to ListOfStringsAttribute. Element
 * parsing hands back the input unchanged.
 */
using System;
using System.Collections.Generic;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public class ListOfStringsTypeConstants
	{
		public const string _ListTypeId = "List<String>";
	}


	/// <summary>
	/// Has no CreateValueRange override, so asking it for a value range throws the
	/// NotImplementedException from DataType.
	/// </summary>
	public sealed class ListOfStringsType
		: GenericListType
	{
		public ListOfStringsType()
			: base(ListOfStringsTypeConstants._ListTypeId, string.Empty, "+{.*}")
		{
		}

		public override string GetRange()
		{
			// Same literal as the one passed to the base constructor.
			return "+{.*}";
		}

		public override Range GetDefaultRange()
		{
			return StringTypeConstants._DefaultRange;
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			return new ListOfStringsAttribute(this, attributeId, asConstant, initialValue);
		}

		public override bool CanParse(string value)
		{
			return ListOfStringsAttribute._CanParse(value);
		}

		public override object ParseStringValue(string valueToParse)
		{
			// Any text, including an empty string, is returned as is.
			return valueToParse;
		}

	}


}

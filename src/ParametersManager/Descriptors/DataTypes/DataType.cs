/*
 * Abstract base for parameter data types. It holds a default value string under lock(this) and
 * compares types by Id. Range text, parse checks and attribute creation are left to subclasses.
 * Value-range creation and string parsing throw NotImplementedException, and the default range is
 * null, unless a subclass overrides them.
 */
using System;

using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.Attributes;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	public abstract class DataType
		: Descriptor, IDataType
	{
		protected DataType(string myId)
			: base(myId)
		{
		}

		protected DataType(string myId, string myDefaultValue, string myRange)
			: base(myId)
		{
			lock (this)
			{
				this.defaultValue = myDefaultValue;
			}
		}

		public string GetDefaultValue()
		{
			lock (this)
			{
				return defaultValue;
			}
		}

		public abstract string GetRange();

		/// <summary>
		/// Does nothing by default; register types override it to read their bits and fields from
		/// an XML element.
		/// </summary>
		public virtual void Initialize(System.Xml.XmlElement dataTypeElement)
		{
			lock (this)
			{
			}
		}

		/// <summary>
		/// Compares Ids with ordinal, case-sensitive equality, so "UInt16" supports "UInt16" but
		/// not "uint16"; targetType must not be null.
		/// </summary>
		public virtual bool SupportsType(IDataType targetType)
		{
			lock (this)
			{
				return this.Id.Equals(targetType.Id);
			}
		}

		public abstract Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue);

		public void SetDefaultValue(string defaultValue)
		{
			lock (this)
			{
				this.defaultValue = defaultValue;
			}
		}

		public abstract bool CanParse(string value);

		public virtual NumericRange CreateValueRange(object minValue, object maxValue)
		{
			throw new NotImplementedException("Range has no default implementation.");
		}

		public virtual Range GetDefaultRange()
		{
			return null;
		}

		public virtual object ParseStringValue(string valueToParse)
		{
			throw new NotImplementedException("Parse has no default implementation.");
		}

		/// <summary>
		/// An instance built with the one-argument constructor keeps this string.Empty default
		/// until SetDefaultValue is called.
		/// </summary>
		private string defaultValue = string.Empty;
	}

}

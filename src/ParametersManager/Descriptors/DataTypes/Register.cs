/*
 * Provides the generic base for register data types and the 16-bit register type built on it. A
 * register's layout of named bits and multi-bit fields is read from an XML element. Initialize
 * fills the bit and field lists first and then sets the default value. CanParse defers to the
 * subclass TryParse for the underlying integer type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	/// <summary>
	/// XML element and attribute names read by RegisterDataTypeTemplate.Initialize.
	/// </summary>
	public class RegisterDataTypeTemplateConstants
	{
		public const string _XMLELEMENT_BIT_NAME = "Bit";
		public const string _XMLELEMENT_FIELD_NAME = "Field";
		public const string _XML_ID_ATTRIBUTE_NAME = "id";
		public const string _XML_BITID_ATTRIBUTE_NAME = "bitId";
		public const string _XML_POSITION_ATTRIBUTE_NAME = "position";
		public const string _XML_DEFAULT_VALUE_ATTRIBUTE_NAME = "defaultValue";
	}

	public abstract class RegisterDataTypeTemplate<BaseType>
		: GenericRegisterType
	{
		protected RegisterDataTypeTemplate(string myId, string baseRange)
			: base(myId)
		{
		}

		public override void Initialize(XmlElement dataTypeElement)
		{
			lock (this)
			{
				// GetAttribute returns an empty string for a missing attribute, so a register
				// without defaultValue ends up with an empty default.
				string defaultValue = dataTypeElement.GetAttribute(RegisterDataTypeTemplateConstants._XML_DEFAULT_VALUE_ATTRIBUTE_NAME);
				// Entries are appended and the lists are never cleared here, so calling Initialize
				// twice duplicates every bit and field.
				foreach (object child in dataTypeElement.ChildNodes)
				{
					XmlElement childElement = child as XmlElement;
					string elementName = childElement.Name;
					// Child elements with any other name fall through the switch and are ignored.
					switch (elementName)
					{
						case RegisterDataTypeTemplateConstants._XMLELEMENT_BIT_NAME:
							string id = childElement.GetAttribute(RegisterDataTypeTemplateConstants._XML_ID_ATTRIBUTE_NAME);
							string position = childElement.GetAttribute(RegisterDataTypeTemplateConstants._XML_POSITION_ATTRIBUTE_NAME);
							Bit bit = new Bit();
							bit._id = id;
							// int.Parse throws FormatException when position is missing or not an
							// integer; bits and fields read before that child stay in the lists.
							bit._registerPosition = int.Parse(position);
							bitsList.Add(bit);
							break;
						case RegisterDataTypeTemplateConstants._XMLELEMENT_FIELD_NAME:
							string fieldId = childElement.GetAttribute(RegisterDataTypeTemplateConstants._XML_ID_ATTRIBUTE_NAME);
							Field field = new Field();
							field._bitsIdList = new List<string>();
							field._id = fieldId;
							// Every child of a Field adds its bitId in document order, whatever
							// the child's element name. For example, <Field id="mode"><B
							// bitId="b0"/><B bitId="b1"/></Field> yields a field "mode" with bit
							// ids ["b0","b1"].
							foreach (object bitChild in childElement.ChildNodes)
							{
								XmlElement bitChildElement = bitChild as XmlElement;
								string bitId = bitChildElement.GetAttribute(RegisterDataTypeTemplateConstants._XML_BITID_ATTRIBUTE_NAME);
								field._bitsIdList.Add(bitId);
							}

							fieldsList.Add(field);
							break;
					}
				}

				// Applied after the loop, so an exception while reading children leaves the
				// previous default in place.
				this.SetDefaultValue(defaultValue);
			}
		}

		/// <summary>
		/// The parsed value is discarded; only whether TryParse succeeds matters.
		/// </summary>
		public override bool CanParse(string value)
		{
			lock (this)
			{
				BaseType c;
				return TryParse(value, out c);
			}
		}

		public abstract bool TryParse(string inValue, out BaseType outValue);

		/// <summary>
		/// Returns the live list rather than a copy.
		/// </summary>
		public List<Bit> BitsList
		{
			get
			{
				lock (this)
				{
					return this.bitsList;
				}
			}
		}

		public List<Field> FieldsList
		{
			get
			{
				lock (this)
				{
					return this.fieldsList;
				}
			}
		}

		protected readonly List<Bit> bitsList = new List<Bit>();
		protected readonly List<Field> fieldsList = new List<Field>();
	}


	/// <summary>
	/// Register type over a 16-bit unsigned value; its range text and default range are those of
	/// UInt16.
	/// </summary>
	internal class RegisterUInt16Type
		: RegisterDataTypeTemplate<ushort>
	{
		public RegisterUInt16Type(string myId)
			: base(myId, UInt16TypeConstants._Range)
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
			return new RegisterUInt16Attribute(this, attributeId, asConstant, initialValue);
		}

		/// <summary>
		/// "65535" parses, while "65536" and "-1" do not, so CanParse rejects them.
		/// </summary>
		public override bool TryParse(string inValue, out ushort outValue)
		{
			return ushort.TryParse(inValue, out outValue);
		}

		public override NumericRange CreateValueRange(object minValue, object maxValue)
		{
			return new UInt16Range((IComparable)minValue, (IComparable)maxValue);
		}

		/// <summary>
		/// Gives 0 when the text does not parse.
		/// </summary>
		public override object ParseStringValue(string valueToParse)
		{
			ushort result;
			ushort.TryParse(valueToParse, out result);
			return result;
		}

	}
}

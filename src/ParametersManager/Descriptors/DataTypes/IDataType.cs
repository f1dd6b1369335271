/*
 * Describes a data type: its default value and range, numeric range creation, parsing and checking
 * of string values, compatibility with another type, and setup from XML.
 */
using ParametersManager.Valorizations.Attributes.Ranges;

namespace ParametersManager.Descriptors.DataTypes
{
    public interface IDataType : IIdentifiable
    {
        string GetDefaultValue();

        string GetRange();

        Range GetDefaultRange();

        NumericRange CreateValueRange(object minValue, object maxValue);

        bool CanParse(string value);

        object ParseStringValue(string valueToParse);

        bool SupportsType(IDataType targetType);

        void Initialize(System.Xml.XmlElement dataTypeElement);
    }
}

/*
 * Holds the lowercase hexadecimal composite format, the same pattern UInt16Attribute uses when
 * formatting its values as hex.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes
{
    public class UInt16AttributeConstants
    {
        public const string StringHexadecimalFormat = "{0:x}";
    }
}

/*
 * Holds a shared composite format string that renders an integer in lowercase hexadecimal, for
 * example 255 as "ff".
 */
using ParametersManager.Descriptors.Properties;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;
using Tools;

namespace ParametersManager.Valorizations.Attributes
{
    public class Int32AttributeConstants
    {
        public const string StringHexadecimalFormat = "{0:x}";
    }
}

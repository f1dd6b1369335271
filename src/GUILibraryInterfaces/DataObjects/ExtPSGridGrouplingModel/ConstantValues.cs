/*
 * Gathers shared constants. These include the separators and three-letter type codes used to build
 * element paths, small index and size numbers, and a default culture name. It also holds composite
 * format strings for debug messages, each with three placeholders, plus the function, parameter
 * and XML attribute names those messages or readers refer to.
 */
namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    public static class ConstantValues
    {
        /// <summary>
        /// Zero, the element count of a dictionary with no entries.
        /// </summary>
        public const int
            DictionaryEmptyCount = 0;

        /// <summary>
        /// Each separator is a one-character string. Each element type code is exactly three
        /// uppercase letters, so codes have a fixed width.
        /// </summary>
        public const string
            ParametersManagerElementNameSeparator = "_",
            ElementPathNodeSeparator = "|",
            ElementPathTypeSeparator = "#",

            ElementTypeDevice = "DEV",
            ElementTypeDomain = "DMN",
            ElementTypeParametersManager = "PMM",
            ElementTypeAttribute = "ATB",
            ElementTypeConfiguration = "CFG",
            ElementTypeGroup = "GRP",
            ElementTypeModel = "MDL",
            ElementTypeParameter = "PRM",
            ElementTypeProperty = "PPT",
            ElementTypeDataType = "TYP"
            ;

        /// <summary>
        /// The value 16 is the radix that Convert.ToInt32(string, int) accepts for hexadecimal
        /// text; for example, "FF" with base 16 gives 255.
        /// </summary>
        public const int
            IntegerZeroValue = 0,
            IntegerTwoValue = 2,
            StringStartIndex = 0,
            StringCharacterSize = 1,
            IntegerHexadecimalBaseValue = 16;

        /// <summary>
        /// A culture name in the form CultureInfo accepts, giving one fixed culture for formatting
        /// or parsing.
        /// </summary>
        public const string
            DefaultCultureName = "en-US";

        /// <summary>
        /// Zero-based first index and zero count for lists.
        /// </summary>
        public const int
            ListFirstIndex = 0,
            ListEmptyCount = 0;

        /// <summary>
        /// Arrays in C# are zero-based, so the first index is zero.
        /// </summary>
        public const int
            ArrayFirstIndex = 0;

        /// <summary>
        /// A byte written in hexadecimal takes two characters, for example 255 becomes "FF", which
        /// is why HexadecimalCharSize is 2.
        /// </summary>
        public const int
            StringIndexUnit = 1,
            HexadecimalCharSize = 2;

        // Debug's messages
        public const string
            _DebugErrorMsgBadMethodParameter = "{0}-{1} : bad method parameter \"{2}\" value.",
            _DebugErrorMsgInvalidFormat = "{0}-{1} : value \"{2}\" has an invalid format for a list.";

        // Function's names
        public const string
            _FunctionNameListTemplateAttribute = "ListTemplateAttribute",
            _FunctionNameChangeValueFromString = "ChangeValueFromString",
            _FunctionNameFrom = "From";

        // Parameters names
        public const string
            _ParameterNameValue = "value",
            _ParameterNameType = "type",
            _ParameterMyId = "myId";

        // XML Descriptors
        public const string
            ValueAttributeName = "Value",
            PUBLIC_LINK_PATH_ATT = "publicLinkPath";

    }
}

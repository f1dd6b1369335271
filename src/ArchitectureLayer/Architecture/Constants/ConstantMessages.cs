/*
 * Placeholder tokens %1 to %9 for exception message templates, meant to be swapped in with
 * string.Replace; XmlUtils writes the same %1 and %2 tokens as literals instead.
 */
namespace ArchitectureLayer.Architecture.Constants
{
    /// <summary>
    /// Constantes utilisées pour les messages d'exception
    /// </summary>
    internal class ConstantMessages
    {
        public const string _MESSAGE_ARG1 = "%1";
        public const string _MESSAGE_ARG2 = "%2";
        public const string _MESSAGE_ARG3 = "%3";
        public const string _MESSAGE_ARG4 = "%4";
        public const string _MESSAGE_ARG5 = "%5";
        public const string _MESSAGE_ARG6 = "%6";
        public const string _MESSAGE_ARG7 = "%7";
        public const string _MESSAGE_ARG8 = "%8";
        public const string _MESSAGE_ARG9 = "%9";
    }
}

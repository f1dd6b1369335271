/*
 * Holds one string constant, "#", named as a full-identifier separator.
 */
namespace ArchitectureLayer.Architecture.Constants
{
    internal class Strings
    {
        public const string _FULLIDENTIFIER_SEPARATOR = "#";
    }
}

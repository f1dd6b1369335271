/*
 * Named integer constants for lengths, counts, first index, the not-found index -1 and a zero
 * comparison result; five of the six share the value 0.
 */
namespace ArchitectureLayer.Architecture.Constants
{
    internal class Numerics
    {
        public const int _LENGTH_ZERO = 0;
        public const int _INDEX_NOTFOUND = -1;
        public const int _FIRST_ELEMENT = 0;
        public const int _NO_ELEMENTS = 0;
        public const int _AT_LEAST_ONE_ELEMENT = 1;
        public const int _EQUALS_RESULT = 0;
    }
}

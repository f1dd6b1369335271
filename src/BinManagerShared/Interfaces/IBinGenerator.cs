/*
 * Declares one operation that produces a binary and reports success as a bool.
 */
namespace BinManagerShared.Interfaces
{
    interface IBinGenerator
    {
        bool GenerateBinary();
    }
}

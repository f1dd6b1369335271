/*
 * Names the optional header section and nothing more; it declares no fields and no Decode
 * override.
 */
namespace BinManagerShared.BinarySections
{
    public class Mx80OptionalHeaderSection : Mx80BinarySection
    {
        public Mx80OptionalHeaderSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_OPHEADER";
        }
    }
}

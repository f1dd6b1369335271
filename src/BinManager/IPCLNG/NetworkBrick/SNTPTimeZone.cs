/*
 * Time zone as an unsigned index plus a signed 16-bit offset, which can be negative.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SNTPTimeZone
    {
        public uint index;
        public short offset;
    }
}

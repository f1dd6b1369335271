/*
 * VLAN setting of a QOS entry, holding only a 16-bit type.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class QOSVlan
    {
        public ushort type;
    }
}

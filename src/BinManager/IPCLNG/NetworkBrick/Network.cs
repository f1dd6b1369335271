/*
 * One network on an interface: a routable flag, a 16-bit VLAN ID and a network ID byte.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Network
    {
        public bool isRoutable;
        public ushort vlanID;
        public byte networkID;
    }
}

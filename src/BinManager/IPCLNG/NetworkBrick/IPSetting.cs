/*
 * One IP table entry: address, mask and fallback strings and a network ID byte.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPSetting
    {
        public string ipAddress, subnetMask, fallbackAddress, fallbackAddressMask;
        public byte netID;
    }
}

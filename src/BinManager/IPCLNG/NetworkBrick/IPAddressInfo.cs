/*
 * Wraps one IP address string for an IPAddressList.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPAddressInfo
    {
        public string ipAddress;
    }
}

/*
 * One address server client: identifier type and value, IP, mask and gateway strings, and an
 * enabled flag.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Client
    {
        public byte clientIdentifierType;
        public string clientIdentifier, ipAddress, subnetMask, gatewayAddress;
        public bool enabled;
    }
}

/*
 * One DNS client service: an id byte, a DNS enable flag, and primary and secondary domain names.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Service
    {
        public byte id;
        public bool enableDNS;
        public string primaryDomainName, secDomainName;
    }
}

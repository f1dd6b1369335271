/*
 * DNS client section: the Section header plus its service list container, created at construction.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class DNSClient : Section
    {
        public DNSClientServices Services = new DNSClientServices();
    }
}

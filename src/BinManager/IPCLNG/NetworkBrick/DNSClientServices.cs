/*
 * Holds the DNS client's Service list; Count reads the list's length each time it is read, so it
 * never goes stale.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class DNSClientServices
    {
        public List<Service> Service = new List<Service>();
        public int Count { get { return Service.Count; } }
    }
}

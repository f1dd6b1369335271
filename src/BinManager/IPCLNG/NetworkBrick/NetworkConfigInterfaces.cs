/*
 * Holds the gateway address string and the configured interfaces, each with its own Network list;
 * the interface list starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class NetworkConfigInterfaces
    {
        public string gatewayIP;
        public List<NetworkConfigInterfacesInterface> Interface = new List<NetworkConfigInterfacesInterface>();
    }
}

/*
 * Network configuration section: the Section header plus the gateway and the interface list.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class NetworkConfig : Section
    {
        public NetworkConfigInterfaces Interfaces = new NetworkConfigInterfaces();
    }
}

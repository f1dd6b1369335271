/*
 * The VLAN section's list of NetworksNetwork entries; it starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class Networks
    {
        public List<NetworksNetwork> Network = new List<NetworksNetwork>();
    }
}

/*
 * One named interface of the network configuration and the networks it carries, in a list that
 * starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class NetworkConfigInterfacesInterface
    {
        public string interfaceName;
        public List<Network> Network = new List<Network>();
    }
}

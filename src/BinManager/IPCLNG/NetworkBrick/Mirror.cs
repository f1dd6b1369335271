/*
 * Port mirror selection flags of the service port: internal, eth1 to eth3, and backplane.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Mirror
    {
        public bool internalPort, eth1, eth2, eth3, backplanePort;
    }
}

/*
 * Wraps one logical port number byte for a VLAN network's port list.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class LogicalPort
    {
        public byte portNumber;
    }
}

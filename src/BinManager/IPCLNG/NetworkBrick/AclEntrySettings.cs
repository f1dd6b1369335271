/*
 * Address and mask strings plus subnet and enabled flags for one access rule.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class AclEntrySettings
    {
        public string ipAddress, subnetMask;
        public bool addressIsSubnet, entryEnabled;
    }
}

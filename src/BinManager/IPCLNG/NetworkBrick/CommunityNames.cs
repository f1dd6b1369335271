/*
 * The set, get and trap community name strings of the SNMP settings.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class CommunityNames
    {
        public string setCommunityName, getCommunityName, trapCommunityName;
    }
}

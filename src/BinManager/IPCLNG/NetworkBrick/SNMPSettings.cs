/*
 * SNMP settings: two manager address strings, community names, agent fields and an authentication
 * failure trap flag; the nested objects are created at construction.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SNMPSettings
    {
        public string ipAddressManager1, ipAddressManager2;
        public CommunityNames CommunityNames = new CommunityNames();
        public AgentSettings AgentSettings = new AgentSettings();
        public bool authenticationFailureTrap;
    }
}

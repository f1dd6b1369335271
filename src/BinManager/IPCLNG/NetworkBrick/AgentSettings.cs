/*
 * Agent fields of the SNMP settings: location and contact strings and an OID modification flag.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class AgentSettings
    {
        public string sysLocation, sysContact;
        public bool allowOIDModification;
    }
}

/*
 * Thirteen boolean flags, one per service or feature, all false until they are set.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SecuritySettings
    {
        public bool achillessLevel2, firmwareUpgrade, ftp, port502Server, accessToCPUVia502, eipServer, tftp, accessControlList, snmp, ntpServer, webServer, ipsec, dhcp_bootp;
    }
}

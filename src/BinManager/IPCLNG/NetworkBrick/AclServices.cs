/*
 * Per-service boolean flags of one access rule, all false until they are set.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class AclServices
    {
        public bool firmwareUpgrade, ftp, port502Server, accessToCPUVia502, eipServer, tftp, snmpServer, ntpServer, webServer, dhcp_bootp;
    }
}

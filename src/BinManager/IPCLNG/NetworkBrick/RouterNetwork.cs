/*
 * A gateway plus two address pairs, A/B and C/D, each pair sharing one mask string.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class RouterNetwork
    {
        public string gateway, ipAddressA, ipAddressB, subnetMaskAB, ipAddressC, ipAddressD, subnetMaskCD;
    }
}

/*
 * General network settings: frame and configuration type bytes, device name, and addresses and
 * masks held as text.
 */
namespace BinManager.IPCLNG.GeneralNetwork
{
    public class GeneralNetworkSettings
    {
        public byte ethernetFrameType, configurationType;
        public string deviceName, ipAddressA, ipAddressB, subnetMaskAB, gatewayAddress, ipAddressC, ipAddressD, subnetMaskCD;
    }
}

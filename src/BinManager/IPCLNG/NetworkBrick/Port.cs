/*
 * One switch port: enable, speed, duplex and MDIX flags, plus physical and logical port number
 * bytes.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Port
    {
        public bool enable, speed10mbps, speed100mbps, speed1gbps, autoSpeedDuplex, fullDuplex, autoDuplex, mdix, autoMDIX;
        public byte physicalPortNumber, logicalPortNumber;
    }
}

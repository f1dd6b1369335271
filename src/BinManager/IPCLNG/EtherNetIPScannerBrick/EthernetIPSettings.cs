/*
 * Global EtherNet/IP values: a build number, open and request timeouts, and a connected RPI.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class EthernetIPSettings
    {
        public ushort eipCTBuild;
        public uint fwIOOpenTimeout;
        public ushort emReqTimeout;
        public uint fwEMOpenTimeout, emConnectedRPI;
    }
}

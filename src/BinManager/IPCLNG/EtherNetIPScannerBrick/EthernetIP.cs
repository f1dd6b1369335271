/*
 * Section grouping EtherNet/IP settings, device list, local slave assemblies and dynamic CIP
 * objects; all four parts are created with the section, so none start null.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class EthernetIP : Section
    {
        public EthernetIPSettings EthernetIPSettings = new EthernetIPSettings();
        public EthernetIPDevices EthernetIPDevices = new EthernetIPDevices();
        public LocalSlaveList LocalSlaveList = new LocalSlaveList();
        public DynamicCIPObjects DynamicCIPObjects = new DynamicCIPObjects();
    }
}

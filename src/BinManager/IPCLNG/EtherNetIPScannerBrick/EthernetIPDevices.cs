/*
 * Wraps the EtherNet/IP device list; Count reports how many devices it holds.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class EthernetIPDevices
    {
        public List<EIPDevice> EIPDevice = new List<EIPDevice>();
        public int Count { get { return EIPDevice.Count; } }
    }
}

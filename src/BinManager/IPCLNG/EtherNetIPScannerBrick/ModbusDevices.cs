/*
 * Wraps the list of Modbus TCP devices, which starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ModbusDevices
    {
        public List<ModbusDevice> ModbusDevice = new List<ModbusDevice>();
    }
}

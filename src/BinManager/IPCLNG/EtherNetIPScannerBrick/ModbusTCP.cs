/*
 * Section pairing Modbus TCP settings with its device list; both are created with the section.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ModbusTCP : Section
    {
        public ModbusTCPSettings ModbusTCPSettings = new ModbusTCPSettings();
        public ModbusDevices ModbusDevices = new ModbusDevices();
    }
}

/*
 * One Modbus TCP device: its number, address text and its list of scan lines, initially empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ModbusDevice
    {
        public ushort deviceNumber;
        public string ipAddress;
        public List<ModbusScanLine> ModbusScanLine = new List<ModbusScanLine>();
    }
}

/*
 * Holds the Modbus TCP input and output offsets as unsigned 32-bit values.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ModbusTCPSettings
    {
        public uint inputOffset, outputOffset;
    }
}

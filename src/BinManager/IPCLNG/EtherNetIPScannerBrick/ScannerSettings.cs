/*
 * Scanner-wide flags, Modbus and EtherNet/IP connection counts, and input/output object IDs.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ScannerSettings
    {
        public ushort ioEnableDisableFlags, modbusConnectionCount, eipConnectionCount, inputObjectID, outputObjectID;
    }
}

/*
 * One Modbus scan line: connection and object IDs, unit and function, read and write addresses
 * with byte-sized lengths (0–255), retries, health timeout and repetition rate.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ModbusScanLine
    {
        public uint connectionID;
        public ushort inputObjectID, outputObjectID;
        public byte unitID, inputFallbackMode;
        public ushort functionCode, connectionRetries, readAddress, writeAddress;
        public byte readLength, writeLength;
        public ushort healthTimeOut, repetitiveRate;
    }
}

/*
 * Describes one EtherNet/IP device: addresses, serial, signature and counter kept as text,
 * originator-to-target and target-to-originator RPI and connection values, and its own connection
 * list.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class EIPDevice
    {
        public ushort deviceNumber;
        public string ipAddress, signature, ccotfCounter;
        public ushort hsbyState, vendorId;
        public string originatorSerialNum;
        public uint rpiOT, netOTConnId;
        public ushort netOTConnParam;
        public uint rpiTO, netTOConnId;
        public ushort netTOConnParam;
        public byte connTimeOutX, transClassTrigger;
        public string path;
        public ConnectionList ConnectionList = new ConnectionList();
    }
}

/*
 * Parameters for one transfer direction: connection flags, size and RPI; both nested parts are
 * created up front.
 */
namespace BinManager.IPCLNG.EthernetIPModels
{
    public class TransferParameters
    {
        public ConnectionParameters ConnectionParameters = new ConnectionParameters();
        public ConnectionSize Size = new ConnectionSize();
        public uint rpi;
    }
}

/*
 * One configured service: an id, a useAnyIP byte and its own IP address list.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class ServiceConfigServicesService
    {
        public byte id, useAnyIP;
        public IPAddressList IPAddressList = new IPAddressList();
    }
}

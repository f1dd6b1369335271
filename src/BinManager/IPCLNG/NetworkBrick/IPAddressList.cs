/*
 * List of IPAddressInfo entries owned by one configured service; it starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPAddressList
    {
        public List<IPAddressInfo> IPAddressInfo = new List<IPAddressInfo>();
    }
}

/*
 * Holds the address server's Client entries in a list that starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class AddressServerClients
    {
        public List<Client> Client = new List<Client>();
    }
}

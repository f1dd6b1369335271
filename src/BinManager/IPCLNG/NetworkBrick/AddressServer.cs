/*
 * Address server section: the Section header, settings holding the enableFDR flag, and a client
 * list, both created with the section.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class AddressServer : Section
    {
        public AddressServerSettings AddressServerSettings = new AddressServerSettings();
        public AddressServerClients AddressServerClients = new AddressServerClients();
    }
}

/*
 * Access control list section: the Section header plus its entries container, created at
 * construction.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class AccessControlList : Section
    {
        public ACLEntries ACLEntries = new ACLEntries();
    }
}

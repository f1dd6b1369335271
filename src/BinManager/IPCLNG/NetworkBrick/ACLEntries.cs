/*
 * Holds the AclEntry items of an AccessControlList in a list that starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class ACLEntries
    {
        public List<AclEntry> AclEntry = new List<AclEntry>();
    }
}

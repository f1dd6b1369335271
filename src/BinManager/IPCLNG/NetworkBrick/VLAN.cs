/*
 * VLAN section: the Section header plus its Networks list container.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class VLAN : Section
    {
        public Networks Networks = new Networks();
    }
}

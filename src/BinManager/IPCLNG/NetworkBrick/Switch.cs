/*
 * Switch section: the Section header plus a list of Port entries that starts empty.
 */
using System.Collections.Generic;
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class Switch : Section
    {
        public List<Port> Ports = new List<Port>();
    }
}

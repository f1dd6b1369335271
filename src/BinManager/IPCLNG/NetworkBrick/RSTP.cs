/*
 * RSTP section: the Section header plus a list of RSTPInstance entries that starts empty.
 */
using System.Collections.Generic;
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class RSTP : Section
    {
        public List<RSTPInstance> RSTPInstances = new List<RSTPInstance>();
    }
}

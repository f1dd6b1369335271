/*
 * Holds RSTP ports; Count reads the list's current length instead of keeping a stored number.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class RSTPPorts
    {
        public List<RSTPPort> RSTPPort = new List<RSTPPort>();
        public int Count { get { return RSTPPort.Count; } }
    }
}

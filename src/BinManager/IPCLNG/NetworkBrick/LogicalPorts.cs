/*
 * List of LogicalPort entries for one VLAN network; it starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class LogicalPorts
    {
        public List<LogicalPort> LogicalPort = new List<LogicalPort>();
    }
}

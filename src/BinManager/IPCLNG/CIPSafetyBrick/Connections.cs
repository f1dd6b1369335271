/*
 * Wraps the list of CIP Safety connections, which starts as an empty list.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.CIPSafetyBrick
{
    public class Connections
    {
        public List<ConnectionsConnection> Connection = new List<ConnectionsConnection>();
    }
}

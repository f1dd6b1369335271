/*
 * Wraps a scanner connection list; Count just reports the list's current size.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ConnectionList
    {
        public List<Connection> Connection = new List<Connection>();
        public int Count { get { return Connection.Count; } }
    }
}

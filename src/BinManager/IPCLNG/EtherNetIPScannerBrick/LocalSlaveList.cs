/*
 * Wraps the list of local slave assemblies, which starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class LocalSlaveList
    {
        public List<LocalSlaveAssembly> Assembly = new List<LocalSlaveAssembly>();
    }
}

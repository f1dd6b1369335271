/*
 * Section holding groups of object entries; the list of groups starts empty.
 */
using System.Collections.Generic;
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ObjectList : Section
    {
        public List<Objects> Objects = new List<Objects>();
    }
}

/*
 * Wraps the list of dynamic CIP objects, which starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class DynamicCIPObjects
    {
        public List<CIPObject> CIPObject = new List<CIPObject>();
    }
}

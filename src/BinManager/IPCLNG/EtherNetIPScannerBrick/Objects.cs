/*
 * One typed group of object items, with a maximum count field and the items themselves.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class Objects
    {
        public byte type;
        public ushort maxObjects;
        public List<ObjectItem> Object = new List<ObjectItem>();
    }
}

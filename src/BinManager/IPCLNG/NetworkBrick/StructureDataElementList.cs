/*
 * List of StructureDataElement entries held by a SysLog EventList; it starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class StructureDataElementList
    {
        public List<StructureDataElement> StructureDataElement = new List<StructureDataElement>();
    }
}

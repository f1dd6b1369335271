/*
 * A SysLog section's events together with its structured data elements; both lists start empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class EventList
    {
        public List<Event> Event = new List<Event>();
        public StructureDataElementList StructureDataElementList = new StructureDataElementList();
    }
}

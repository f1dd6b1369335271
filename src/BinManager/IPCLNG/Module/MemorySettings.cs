/*
 * Holds a module's MemoryMap entries in a list that starts empty, so callers can add to it without
 * a null check.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.Module
{
    public class MemorySettings
    {
        public List<MemoryMap> MemoryMap = new List<MemoryMap>();
    }
}

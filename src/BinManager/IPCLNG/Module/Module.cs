/*
 * Module section: the Section header fields plus module and memory settings, both created at
 * construction so neither starts null.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.Module
{
    public class Module : Section
    {
        public ModuleSettings ModuleSettings = new ModuleSettings();
        public MemorySettings MemorySettings = new MemorySettings();
    }
}

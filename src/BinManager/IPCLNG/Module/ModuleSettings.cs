/*
 * Module-level settings: a 16-bit CPU stop mode code and an explicit-reset flag.
 */
namespace BinManager.IPCLNG.Module
{
    public class ModuleSettings
    {
        public ushort cpuStopMode;
        public bool allowExplicitReset;
    }
}

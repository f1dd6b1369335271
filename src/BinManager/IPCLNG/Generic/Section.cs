/*
 * Common header fields (id, name, version, enabled flag) that section classes such as Module,
 * Switch and VLAN inherit.
 */
namespace BinManager.IPCLNG.Generic
{
    public class Section
    {
        public byte id;
        public string name;
        public double version;
        public bool enabled;
    }
}

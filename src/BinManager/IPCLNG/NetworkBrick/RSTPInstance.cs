/*
 * One RSTP instance: a 16-bit id, an enabled flag, bridge settings and a port list, both created
 * with the instance.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class RSTPInstance
    {
        public ushort id;
        public bool enabled;
        public RSTPSettings RSTPSettings = new RSTPSettings();
        public RSTPPorts RSTPPorts = new RSTPPorts();
    }
}

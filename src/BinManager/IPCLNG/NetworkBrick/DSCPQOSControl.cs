/*
 * DSCP control of one QOS setting: valid and enabled flags and a source byte.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class DSCPQOSControl
    {
        public bool valid, enabled;
        public byte source;
    }
}

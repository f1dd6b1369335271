/*
 * 802.1Q tag control of a QOS entry: valid and enabled flags.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Tag8021Q
    {
        public bool valid, enabled;
    }
}

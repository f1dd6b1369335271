/*
 * Three layer 2 enable flags, for rstp, prp and HSR network, all false by default.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Layer2Settings
    {
        public bool rstpEnabled, prpEnabled, hsrNetworkEnabled;
    }
}

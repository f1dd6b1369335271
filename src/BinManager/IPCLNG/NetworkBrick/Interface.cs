/*
 * One FDR client interface: a name, a network ID, FDR mode bytes, and a 16-bit sync interval.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Interface
    {
        public string interfaceName;
        public byte netID, fdrLevel, fdrMode, fdrSyncMode, fdrSyncDirection, fdrPrmFileSource;
        public ushort fdrSyncInterval;
    }
}

/*
 * Holds one dynamic CIP object identifier as an unsigned 32-bit number.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class CIPObject
    {
        public uint objectID;
    }
}

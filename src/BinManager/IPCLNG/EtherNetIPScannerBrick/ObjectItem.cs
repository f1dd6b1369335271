/*
 * One object entry: its ID and assembly size, both 16-bit unsigned.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class ObjectItem
    {
        public ushort id, assemblySize;
    }
}

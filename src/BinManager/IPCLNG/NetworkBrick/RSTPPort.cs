/*
 * One RSTP port: index and logical port number, with a 32-bit path cost and identifier priority.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class RSTPPort
    {
        public ushort index, logicalPortNumber;
        public uint pathCost, identifierPriority;
    }
}

/*
 * Wraps one 16-bit size value used for a transfer direction.
 */
namespace BinManager.IPCLNG.EthernetIPModels
{
    public class ConnectionSize
    {
        public ushort constant;
    }
}

/*
 * Two byte limits, maximum connections and maximum transactions, so each can be at most 255.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class ModbusServerSettings
    {
        public byte maxConnections, maxTransactions;
    }
}

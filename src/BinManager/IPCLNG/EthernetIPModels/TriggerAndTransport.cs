/*
 * Trigger and transport byte flags; the @ prefix lets a field use the keyword class as its name.
 */
namespace BinManager.IPCLNG.EthernetIPModels
{
    public class TriggerAndTransport
    {
        public byte @class, triggerCyclic, triggerChangeOfState, triggerApplication, server;
    }
}

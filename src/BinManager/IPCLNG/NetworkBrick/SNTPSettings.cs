/*
 * Primary and secondary server strings, a polling period byte and a CPU time update flag.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SNTPSettings
    {
        public string primaryServer, secondaryServer;
        public byte pollingPeriod;
        public bool updateCPUTime;
    }
}

/*
 * IPSec settings: key and vector strings, an iteration count byte and two flags.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPSecSettings
    {
        public string preSharedKey, initVector;
        public byte iterationNumber;
        public bool dh2048, confidentiality;
    }
}

/*
 * IPSec section: the Section header plus its settings, created at construction.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPSec : Section
    {
        public IPSecSettings IPSecSettings = new IPSecSettings();
    }
}

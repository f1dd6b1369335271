/*
 * Holds an IP table's IPSetting entries in a list that starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPSettings
    {
        public List<IPSetting> IPSetting = new List<IPSetting>();
    }
}

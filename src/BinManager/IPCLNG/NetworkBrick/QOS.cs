/*
 * QOS section: the Section header plus a list of QOSSetting entries that starts empty.
 */
using System.Collections.Generic;
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class QOS : Section
    {
        public List<QOSSetting> QOSSettings = new List<QOSSetting>();
    }
}

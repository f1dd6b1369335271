/*
 * SNMP section: the Section header plus its manager, community and agent settings.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class SNMP : Section
    {
        public SNMPSettings SNMPSettings = new SNMPSettings();
    }
}

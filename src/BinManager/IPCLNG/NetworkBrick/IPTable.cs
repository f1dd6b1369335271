/*
 * IP table section: the Section header plus its IPSettings list container.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class IPTable : Section
    {
        public IPSettings IPSettings = new IPSettings();
    }
}

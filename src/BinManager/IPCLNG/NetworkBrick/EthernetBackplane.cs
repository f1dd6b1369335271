/*
 * Ethernet backplane section: the Section header plus backplane settings created at construction.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class EthernetBackplane : Section
    {
        public BackplaneSettings BackplaneSettings = new BackplaneSettings();
    }
}

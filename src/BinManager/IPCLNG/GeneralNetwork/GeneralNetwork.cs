/*
 * Section carrying the general network settings, created with each instance.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.GeneralNetwork
{
    public class GeneralNetwork : Section
    {
        public GeneralNetworkSettings GeneralNetworkSettings = new GeneralNetworkSettings();
    }
}

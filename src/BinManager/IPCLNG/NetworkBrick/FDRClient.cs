/*
 * FDR client section: the Section header, settings holding a device name, and an interface list,
 * both created with the section.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class FDRClient : Section
    {
        public FDRClientSettings FDRClientSettings = new FDRClientSettings();
        public FDRClientInterfaces Interfaces = new FDRClientInterfaces();
    }
}

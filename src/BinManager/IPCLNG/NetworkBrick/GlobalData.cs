/*
 * Global data section: the Section header plus settings holding a location string.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class GlobalData : Section
    {
        public GlobalDataSettings GlobalDataSettings = new GlobalDataSettings();
    }
}

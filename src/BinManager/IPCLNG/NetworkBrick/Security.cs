/*
 * Security section: the Section header plus settings holding per-service security flags.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class Security : Section
    {
        public SecuritySettings SecuritySettings = new SecuritySettings();
    }
}

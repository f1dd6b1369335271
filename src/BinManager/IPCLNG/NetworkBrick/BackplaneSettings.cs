/*
 * Backplane settings: a configured slot count and the Slot list; configuredSlots is stored
 * separately from the list's length.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class BackplaneSettings
    {
        public ushort configuredSlots;
        public List<Slot> Slot = new List<Slot>();
    }
}

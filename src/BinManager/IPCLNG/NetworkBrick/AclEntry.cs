/*
 * One access rule, pairing its address settings with its per-service flags; both are created with
 * the entry.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class AclEntry
    {
        public AclEntrySettings AclEntrySettings = new AclEntrySettings();
        public AclServices AclServices = new AclServices();
    }
}

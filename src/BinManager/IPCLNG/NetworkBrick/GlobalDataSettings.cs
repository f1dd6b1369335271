/*
 * Global data settings, holding only a location string.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class GlobalDataSettings
    {
        public string location;
    }
}

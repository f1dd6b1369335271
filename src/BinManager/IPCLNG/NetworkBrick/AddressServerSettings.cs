/*
 * Address server settings, holding only the enableFDR flag.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class AddressServerSettings
    {
        public bool enableFDR;
    }
}

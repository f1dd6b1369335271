/*
 * Port mode and port number bytes plus a Mirror of flags, created with the settings.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class ServicePortSettings
    {
        public byte portMode, servicePortNumber;
        public Mirror Mirror = new Mirror();
    }
}

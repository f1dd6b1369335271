/*
 * FDR client settings, holding only the device name string.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class FDRClientSettings
    {
        public string deviceName;
    }
}

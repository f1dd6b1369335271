/*
 * Six unsigned 16-bit address fields that make up one entry of the MemorySettings list.
 */
namespace BinManager.IPCLNG.Module
{
    public class MemoryMap
    {
        public ushort addressStatus, addressControl, addressIn, addressOut, reservedIn, reservedOut;
    }
}

/*
 * Holds one byte, mapToSdDataElement, for an event's SdElement list.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SdElement
    {
        public byte mapToSdDataElement;
    }
}

/*
 * One backplane slot's chassis ID and system description TLV strings.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Slot
    {
        public string chassisIDTLV, systemDescriptionTLV;
    }
}

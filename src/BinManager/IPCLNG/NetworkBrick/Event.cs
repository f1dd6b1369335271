/*
 * One SysLog event: type, services and message strings, severity and facility bytes, and an
 * SdElement list that starts empty.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Event
    {
        public string eventType, sysLogServices;
        public byte eventSeverity, eventFacility;
        public string szMessageContent;
        public SdElementList SdElementList = new SdElementList();
    }
}

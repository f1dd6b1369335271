/*
 * SysLog server address, version, transport and 16-bit port; time stamp, storage size and storage
 * policy; security, host name and event origin codes; a catalogue path and a squelch level.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SysLogSettings
    {
        public string iPAddressOfSysLogServer;
        public byte versionNumber, sysLogTransport;
        public ushort portNumber;
        public byte swTimeStampConfig;
        public uint logStorageSize, eventLogStoragePolicy;
        public byte swSecuritySetting, hostNameConf, eventTypeOrigin;
        public string cataloguePath;
        public byte squelchLevel;
    }
}

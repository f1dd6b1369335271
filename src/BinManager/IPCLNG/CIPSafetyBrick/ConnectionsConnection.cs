/*
 * Holds the fields of one CIP Safety connection as public fixed-width integers; a new instance has
 * every field at zero, byte fields limit values to 0–255 and ushort fields to 0–65535.
 */
namespace BinManager.IPCLNG.CIPSafetyBrick
{
    public class ConnectionsConnection
    {
        public ushort id;
        public uint configCRC, softTime;
        public ushort softDate, timeCorrectionParams;
        public uint timeCorrectionEPI, tunidNodeId, tunidTime;
        public ushort tunidDate, pingIntEPIMUltiplier, timeCoordMsgMinMultiplier, netTimeExpMultiplier;
        public byte timeOutMultiplier, maxConsumerNo, idAllocation, formatType;
        public ushort maxFaultNumber;
        public byte supportType1;
        public uint connectionCRC;
    }
}

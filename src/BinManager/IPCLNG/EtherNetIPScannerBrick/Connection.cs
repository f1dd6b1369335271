/*
 * Describes one EtherNet/IP scanner connection: identifiers, revision and timing bytes, trigger
 * and transport options, separate originator-to-target and target-to-originator transfer
 * parameters, path and name text, and two configuration values.
 */
using BinManager.IPCLNG.Generic;
using BinManager.IPCLNG.EthernetIPModels;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class Connection
    {
        public ushort connectionID;
        public byte dscpValue, attachedTask, cipPriority, redundantAdapStatus, cpuStateBehavior, inputFallbackMode, scannerIPAddress;
        public ushort inputObjectID, outputObjectID, vendorId, productType, productCode;
        public byte majorRevision, minorRevision, timeOutMultiplier;
        /// <summary>
        /// These nested objects are created with the connection, so a new instance can be filled
        /// field by field without null checks.
        /// </summary>
        public TriggerAndTransport TriggerAndTransport = new TriggerAndTransport();
        public TransferParameters Originator2TargetParameters = new TransferParameters();
        public TransferParameters Target2OriginatorParameters = new TransferParameters();
        public string ePath, connectionNameString;
        public Value<string> Config1 = new Value<string>();
        public Value<string> Config2 = new Value<string>();
    }
}

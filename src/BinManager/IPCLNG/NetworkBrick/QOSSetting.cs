/*
 * One QOS entry for a network ID: DSCP and 802.1Q tag controls, a VLAN type, and priority and
 * queue pairs for two PTP classes and for CIP, Modbus and NTP traffic.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class QOSSetting
    {
        public bool enabled;
        public byte networkId;
        public DSCPQOSControl DSCPQOSControl = new DSCPQOSControl();
        public Tag8021Q Tag8021Q = new Tag8021Q();
        public QOSVlan Vlan = new QOSVlan();
        public PTPPriority PTPEvent = new PTPPriority();
        public PTPPriority PTPGeneral = new PTPPriority();
        /// <summary>
        /// Each traffic class gets its own TrafficPriority instance, so changing one class's values
        /// never alters another's.
        /// </summary>
        public TrafficPriority CIPUrgent = new TrafficPriority();
        public TrafficPriority CIPScheduled = new TrafficPriority();
        public TrafficPriority CIPHigh = new TrafficPriority();
        public TrafficPriority CIPLow = new TrafficPriority();
        public TrafficPriority CIPExplicit = new TrafficPriority();
        public TrafficPriority ModbusIO = new TrafficPriority();
        public TrafficPriority ModbusExplicit = new TrafficPriority();
        public TrafficPriority NTP = new TrafficPriority();
    }
}

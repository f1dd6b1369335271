/*
 * Bridge parameters of one RSTP instance, each boxed in its own Value object; version, forward
 * delay, max age and hold count are 16-bit, while identifier priority and hello time are 32-bit.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class RSTPSettings
    {
        public Value<ushort> BridgeForceVersion = new Value<ushort>();
        public Value<ushort> BridgeForwardDelay = new Value<ushort>();
        public Value<ushort> BridgeMaxAge = new Value<ushort>();
        public Value<ushort> BridgeTransmitHoldCount = new Value<ushort>();
        public Value<uint> BridgeIdentifierPriority = new Value<uint>();
        public Value<uint> BridgeHelloTime = new Value<uint>();
    }
}

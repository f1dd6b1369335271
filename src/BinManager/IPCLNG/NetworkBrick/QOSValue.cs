/*
 * A byte value inherited from Value<byte>, plus a flag that marks it valid.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class QOSValue : Value<byte>
    {
        public bool valid;
    }
}

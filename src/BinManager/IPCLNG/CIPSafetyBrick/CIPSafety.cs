/*
 * Section holding the CIP Safety connections, created empty with each instance.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.CIPSafetyBrick
{
    public class CIPSafety : Section
    {
        public Connections Connections = new Connections();
    }
}

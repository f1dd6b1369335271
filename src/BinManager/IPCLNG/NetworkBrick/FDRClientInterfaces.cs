/*
 * Holds the FDR client's Interface entries in a list that starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class FDRClientInterfaces
    {
        public List<Interface> Interface = new List<Interface>();
    }
}

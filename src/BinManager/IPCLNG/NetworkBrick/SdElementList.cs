/*
 * List of SdElement entries for one SysLog event; it starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class SdElementList
    {
        public List<SdElement> SdElement = new List<SdElement>();
    }
}

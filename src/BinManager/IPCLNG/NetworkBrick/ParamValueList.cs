/*
 * List of ParamValue pairs for one structured data element; it starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class ParamValueList
    {
        public List<ParamValue> ParamValue = new List<ParamValue>();
    }
}

/*
 * One structured data element: its sdId string and its list of name and value pairs.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class StructureDataElement
    {
        public string sdId;
        public ParamValueList ParamValueList = new ParamValueList();
    }
}

/*
 * One name and value string pair of a structured data element.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class ParamValue
    {
        public string paramName, paramValue;
    }
}

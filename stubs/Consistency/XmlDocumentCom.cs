// Stand-in for Consistency.XmlDocumentCom of the PS3 consistency checker (COM): the components data document.
namespace Consistency
{
    public class XmlDocumentCom : System.Xml.XmlDocument
    {
    }
}

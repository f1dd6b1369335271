// Stand-in for Consistency.ErrorList of the PS3 consistency checker (COM): the errors found, dumped as
// <Errors><Error code="…"><Argument value="…"/>…</Error>…</Errors>. The stand-in checker finds none.
using System.Xml;

namespace Consistency
{
    public class ErrorList
    {
        public bool hasErrors
        {
            get { return false; }
        }

        public void DumpToXml(XmlDocument document)
        {
            document.AppendChild(document.CreateElement("Errors"));
        }
    }
}

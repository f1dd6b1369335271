// Stand-in for Consistency.ConsistencyChecker of the PS3 consistency checker (COM). Its rules on the components
// data are not in the repository, so the stand-in reports no error.
namespace Consistency
{
    public class ConsistencyChecker
    {
        public ErrorList CheckConsistency(XmlDocumentCom document)
        {
            return new ErrorList();
        }
    }
}

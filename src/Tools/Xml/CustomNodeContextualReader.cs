/*
 * Reader base that also carries a caller-supplied context, fixed at construction and exposed
 * read-only to subclasses through Context.
 */
namespace Tools.Xml
{
    public class CustomNodeContextualReader<ContextType> : CustomNodeReader
    {
        protected const string _FunctionNameCustomNodeContextualReader = "CustomNodeContextualReader";

        protected const string _ParameterNameMyLoadingContext = "myLoadingContext";

        private readonly ContextType context;

        /// <summary>
        /// ContextType is unconstrained, so the context may be any type, including null.
        /// </summary>
        protected CustomNodeContextualReader(string myName, ContextType myReaderContext)
            : base(myName)
        {
            context = myReaderContext;
        }

        protected ContextType Context { get { return context; } }
    }
}

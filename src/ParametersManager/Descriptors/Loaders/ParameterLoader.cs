using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the parameter xml node structure.
    /// </summary>
    internal sealed class ParameterLoader : ParameterBaseLoader
    {
        // Constants
        /// <summary>
        /// Parameter loader name.
        /// </summary>
        public const String _LOADER_NAME = "Parameter";
        /// <summary>
        /// Parameter xml node.
        /// </summary>
        private const string _XML_PARAMETER_NODE_NAME = "Parameter";

        // Methods
        /// <summary>
        /// Creates a new parameter loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public ParameterLoader(Loader.ILoadingContext myLoadingContext)
            : base(ParameterLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = ParameterLoader._XML_PARAMETER_NODE_NAME;
            }
        }
    }
}

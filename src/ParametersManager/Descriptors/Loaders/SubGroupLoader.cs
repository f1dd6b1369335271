using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the subGroup xml node structure.
    /// </summary>
    internal sealed class SubGroupLoader : Loader
    {
        // Constants
        /// <summary>
        /// Subgroup reference loader name.
        /// </summary>
        public const String _LOADER_NAME = "SubGroup";
        /// <summary>
        /// Group identifier attribute name for the subGroup xml node.
        /// </summary>
        private const String _XML_SUB_GROUP_ID_ATTRIBUTE_NAME = "groupId";
        /// <summary>
        /// Subgroup xml node.
        /// </summary>
        private const string _XML_SUB_GROUP_NODE_NAME = "SubGroup";

        // Methods
        /// <summary>
        /// Creates a new configuration subgroup loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public SubGroupLoader(Loader.ILoadingContext myLoadingContext)
            : base(SubGroupLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = SubGroupLoader._XML_SUB_GROUP_NODE_NAME;
                ItemXmlAttributeName = SubGroupLoader._XML_SUB_GROUP_ID_ATTRIBUTE_NAME;
            }
        }
    }
}

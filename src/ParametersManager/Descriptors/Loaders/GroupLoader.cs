namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Group descriptor loader
    /// </summary>
    internal sealed class GroupLoader : GroupBaseLoader
    {
        #region Defines

        /// <summary>
        /// String constant naming a specific loader.
        /// </summary>
        public const string _LOADER_NAME = "Group";

        /// <summary>
        /// String constant naming a group xml node.
        /// </summary>
        private const string _XML_GROUP_NODE_NAME = "Group";

        #endregion Defines

        #region Constructor

        /// <summary>
        /// Constructs the group loader and its associated children loader.
        /// </summary>
        /// <param name="myLoadingContext">The loading context.</param>
        public GroupLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_GROUP_NODE_NAME;
            }
        }

        #endregion Constructor
    }
}

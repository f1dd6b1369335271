using ParametersManager.Valorizations;

namespace ParametersManager.Descriptors.RemoteAccess
{
    /// <summary>The External link data is the parameters necessary to <see cref="ParameterLink"/>.
    /// </summary>
    /// <remarks>The external link is an external access to a specific value, related to a parameter descriptor.</remarks>
    internal sealed class ExternalLinkDataPublic : ExternalLinkData
    {
        #region Instance variables

        /// <summary>
        /// Published path relative to the domain root.
        /// Used to displayed link in the <see cref="Kernel.Integrated.Plugins.ProcessesManagers.ExplorersManager.Explorer"/>.
        /// </summary>
        private readonly string publishedPath;
        /// <summary>
        /// See <see cref="PublishedFullPath"/>.
        /// </summary>
        private readonly string publishedFullPath;
        #endregion
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="ExternalLinkDataPublic"/> class.
        /// </summary>
        /// <param name="myDomainId">The domain id.</param>
        /// <param name="myPublishedPath">My published path.</param>
        public ExternalLinkDataPublic(string myDomainId, string myPublishedPath)
            : base(ExternalLinkData.LinkType.Public)
        {
            lock(this){
                this.publishedPath          = myPublishedPath;
                string domainNode           = ElementPath._CreateNode("DMN", myDomainId);
                this.publishedFullPath      = ElementPath._ConcatenatePaths(domainNode, this.publishedPath);
            }
        }        
        #endregion

        #region Instance accessors

        /// <summary>Gets the path from the PackUi to the published value.
        /// Used to display previously published descriptors in UIS browsers.
        /// </summary>
        public string PublishedPath
        {
            get {
                lock(this){
                    return this.publishedPath;
                }
            }
        }

        /// <summary>
        /// The full path of the published parameter, including the domain id.
        /// </summary>
        public string PublishedFullPath
        {
            get
            {
                lock (this)
                {
                    return this.publishedFullPath;
                }
            }
        }
        #endregion
    }
}

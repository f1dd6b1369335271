using System;
using ParametersManager.Valorizations;


namespace ParametersManager.Descriptors.RemoteAccess
{
    /// <summary>The External link data is the parameters needed to link the descriptor to a remote value.
    /// </summary>
    /// <remarks>
    /// The external link is an external access to a specific value, related to a parameter descriptor.<br/>
    /// There are 3 type of links : None, Public (spied via DESCRIPTION) and Remote (updated via DESCRIPTION_REMOTE).<br/>
    /// Eg. if the external link type is <see cref="ExternalLinkData.LinkType.Remote"/>, it is updated via a PUT command, using a <see cref="ExternalLinkDataRemote"/>
    /// </remarks>
    public sealed class ExternalLinkDataRemote : ExternalLinkData
    {
        #region Instance variables

        /// <summary>
        /// The remote domain id of the remote.
        /// </summary>
        private readonly string domainId;

        /// <summary>
        /// The remote path for the parameter update.
        /// </summary>
        private readonly string remotePath;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalLinkDataRemote"/> class.
        /// </summary>
        /// <param name="myFullRemotePath">The full remote path, including the domain id (to separate the path from the remote host address)</param>
        public ExternalLinkDataRemote(string myFullRemotePath)
            : base(ExternalLinkData.LinkType.Remote)
        {
            lock(this){
                if(ElementPath._GetFirstElementType(myFullRemotePath).Equals("DMN"))
                {
                    this.domainId     = ElementPath._GetFirstElementId(myFullRemotePath);
                    this.remotePath   = ElementPath._RemoveFirstNode(myFullRemotePath);
                }
            }
        }        
        #endregion

        #region Instance accessors

        /// <summary>
        /// Gets the remote path.
        /// </summary>
        /// <remarks>The path is part workplace id + path to the remote parameter.</remarks>
        public string RemotePath
        {
            get
            {
                lock (this)
                {
                    return this.remotePath;
                }
            }
        }
        /// <summary>
        /// Gets the remote domain id.
        /// </summary>
        /// <remarks>The remote domain id is necessary to identify the parameter, in the parameter collection returned to the remote host.</remarks>
        public string DomainId
        {
            get
            {
                lock (this)
                {
                    return this.domainId;
                }
            }
        }
        #endregion

        #region Debug Error Strings

        /// <summary>Error msg : "{0}-{1} : argument \"{2}\" must not be null.</summary>
        private const string _DebugErrorMsgNullArgumentNotAllowed = "{0}-{1} : argument \"{2}\" must not be null.";

        /// <summary>Error msg : "{0}-{1} : no domain id found in the path \"{2}\".</summary>
        private const string _DebugErrorMsgInvalidPathNoDomainFound = "{0}-{1} : no domain id found in the path \"{2}\".";

        /// <summary>Test key name : "ExternalLinkDataRemote".</summary>
        private const string _FunctionNameExternalLinkDataRemote = "ExternalLinkDataRemote";

        /// <summary>The argument name : "myFullRemotePath".</summary>
        private const string _ParameterNameMyFullRemotePath = "myFullRemotePath";
        #endregion
    }
}

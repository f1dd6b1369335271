namespace ParametersManager.Descriptors.RemoteAccess
{
    /// <summary>The external link data are the parameters needed by
    /// <see cref="IDataHolder"/>.
    /// </summary>
    /// <remarks>
    /// It enables to link a previously defined <see cref="IParameterDescriptor"/> with an external system (file on the disk, the network...).<br/>
    /// This class is abstract and can be derived in order to add access type to data.
    /// </remarks>
    /// <example>The <see cref="IParameterDescriptorsManager"/> is initialized with a list of <see cref="IParameterDescriptor"/> that defined all <see cref="IAttributes"/> and their default values.
    /// <code>
    /// IParameterDescriptorsManager parameterDescriptors   = new IParameterDescriptorsManager();
    ///
    /// parameterDescriptors.Initialize(xmlFile);
    /// </code>
    /// At a certain point of the execution of the process, it may be interesting to link one of the descriptors with a domain in order to override its values and access to the data from remote plateform.
    /// <code>
    /// ExternalLinkDataRemote linkData = new ExternalLinkDataRemote(fullRemotePath);
    ///
    /// parameterDescriptors["MyDescriptor"].SetAttributeExternalLinkData("", linkData)
    /// </code>
    /// Thus, the parameter with its overriden attributes can be retrieved a via a remote access manager (ex. The getParameters GET request...)
    /// </example>
    public abstract class ExternalLinkData
    {
        #region Enum and constants

        /// <summary>Describes the link type.</summary>
        public enum LinkType
        {
            /// <summary>Descriptor is not an external link.</summary>
            None,

            /// <summary>The external link enables to spy a parameter descriptor local parameter value or default value.</summary>
            Public,

            // <summary>The external link enables to get, set, save, and load a parameter descriptor local parameter value or default value.</summary>
            Remote
        }
        #endregion

        #region Instance variables

        /// <summary>
        /// The link type.
        /// </summary>
        private readonly LinkType linkType;        
        #endregion

        #region Constructors
        /// <summary>Parameters the constructor.
        /// Initializes a new instance of the <see cref="ExternalLinkData"/> class.</summary>
        /// <param name="myLinkType">The link type.</param>
        protected ExternalLinkData(LinkType myLinkType)
        {
            lock(this){
                this.linkType       = myLinkType;
            }
        } 
        #endregion

        #region Instance accessors

        /// <summary>Gets the type of the link.</summary>
        /// <value>The type of the link.</value>
        public LinkType Type{
            get{
                lock(this){
                    return this.linkType;
                }
            }
        }         
        #endregion
        #region Static methods

        /// <summary>Gets the external link type via its string value.</summary>
        /// <param name="linkTypeString">A link type as a string.</param>
        /// <returns>A <see cref="LinkType"/>.</returns>
        public static LinkType _GetLinkTypeFromString(string linkTypeString)
        {
            LinkType return_value   = LinkType.None;

            if(linkTypeString != null){
                try{
                    return_value  = (LinkType) System.Enum.Parse(typeof(LinkType), linkTypeString);
                } catch(System.ArgumentException){
                    return_value  = LinkType.None;
                }
            }
            return return_value;
        }

        /// <summary>Error msg : "{0}-{1} : argument \"{2}\" must not be \"{3}\".</summary>
        protected const string                      _DebugErrorMsgLinkTypeNotAllowed    = "{0}-{1} : argument \"{2}\" must not be \"{3}\".";

        /// <summary>Test key name : "ExternalLinkData".</summary>
        protected const string                      _FunctionNameExternalLinkData       = "ExternalLinkData";

        /// <summary>The argument name : "myLinkType".</summary>
        protected const string                      _ParameterNameMyLinkType            = "myLinkType";

        #endregion
    }
}

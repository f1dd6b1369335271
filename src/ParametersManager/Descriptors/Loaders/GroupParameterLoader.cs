using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Parameter descriptor loader
    /// </summary>
    internal sealed class GroupParameterLoader : Loader
    {
		#region Defines

		/// <summary>
		/// String constant naming a specific loader.
		/// </summary>
		public const string _LOADER_NAME = "GroupParameter";

		/// <summary>
		/// String constant naming a parameter full path xml attribute.
		/// </summary> 
		private const string _XML_PARAMETER_FULL_PATH_ATTRIBUTE_NAME = "fullPath";

		/// <summary>
		/// String constant naming a parameter id xml atrtribute.
		/// </summary>
		private const string _XML_PARAMETER_ID_ATTRIBUTE_NAME = "localId";

		/// <summary>
		/// String constant naming a parameter xml node.
		/// </summary>
		private const string _XML_PARAMETER_NODE_NAME = "Parameter";

		#endregion Defines

		#region Constructor

		/// <summary>
		/// Constructs the parameter loader.
		/// </summary>
		/// <param name="myLoadingContext">The loading context.</param>
		public GroupParameterLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_PARAMETER_NODE_NAME;
                ItemXmlAttributeName = _XML_PARAMETER_ID_ATTRIBUTE_NAME;
            }
        }

		#endregion Constructor

		#region Public methods

		/// <summary>
		/// Reads the parameter full path.
		/// </summary>
		/// <param name="xmlReader">The xml reader.</param>
		/// <returns>The parameter full path.</returns>
		public string ReadFullPath(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_PARAMETER_FULL_PATH_ATTRIBUTE_NAME, xmlReader);
            }
        }

        #endregion Public methods
    }
}
